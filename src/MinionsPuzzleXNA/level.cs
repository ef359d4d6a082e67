/*
 * Runs one board of a sliding-minion puzzle on a tile grid. A mouse drag picks a minion tile and a
 * heading, FindPath walks from it until a stone, another minion, a portal or the border, and
 * IsPathFreeToMove decides whether that walk counts as a move. An accepted move lifts the minion
 * off the map and hands the path to a MoveableMinion. When that mover finishes,
 * _moveableMinion_OnFinish either kicks the minion it ran into, sends it out of the partner
 * portal, or puts it back on the map, then tests for a solved board or a dead end. The direction
 * field is shared by ref between the drag handler, FindPath and the finish handler, so a shift
 * tile met while path finding changes the heading used afterwards, and each public delegate is
 * called only when it is set.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using PhantomEngine2D.Map2D;
using MinionsPuzzleLevelLib;
using MinionsPuzzleXNA.Screens;

namespace MinionsPuzzleXNA
{
    /// <summary>
    /// Adds drag input, path finding and chained moves on top of the map and active objects kept by
    /// LevelBase; only one mover is tracked at a time.
    /// </summary>
    class level : LevelBase
    {
        /// <summary>
        /// Parameterless callback types, one per game event; the public fields below hold the
        /// handlers that outside code assigns.
        /// </summary>
        public delegate void NoMoreMoves();

        public delegate void Solved();

        public delegate void HeroStartedMove();

        public delegate void ThrouthPortalMove();

        public delegate void ThouthRotateMove();

        public delegate void ThouthShiftMove();

        public delegate void AtStoneStop();

        public delegate void HeroCollision();

        /// <summary>
        /// The level calls each of these only if it is set. OnThouthRotateMove fires when a stopped
        /// minion faces a ShiftRight tile, OnThouthShiftMove when it faces a RotateRight tile, and
        /// OnAtStoneStop when it faces a stone.
        /// </summary>
        public NoMoreMoves OnNoMoreMoves;
        public HeroStartedMove OnHeroStartedMove;
        public HeroCollision OnHeroCollision;
        public ThrouthPortalMove OnThrouthPortalMove;
        public ThouthRotateMove OnThouthRotateMove;
        public ThouthShiftMove OnThouthShiftMove;
        public AtStoneStop OnAtStoneStop;
        public Solved OnSolved;

        /// <summary>
        /// Tile positions of the move now playing, start first; the finish handler reads its last
        /// entries to choose the next step, so it has to stay the path handed to the current mover.
        /// </summary>
        List<Vector2> path;

        /// <summary>
        /// The only animated minion; while it is non-null, releases of the mouse are ignored and
        /// the no-moves check is skipped.
        /// </summary>
        private MoveableMinion _moveableMinion;

        /// <summary>
        /// Group id of the minion being animated, used to pick its texture and to add it back to
        /// the map with the same id; a kick replaces it with the kicked minion's group.
        /// </summary>
        private int _moveableMinionId;

        /// <summary>
        /// Optional; when set it is moved to the tile where a minion comes to rest and its
        /// animation is restarted there.
        /// </summary>
        public stopableanim dustcloud = null;

        /// <summary>
        /// Hint animation built by AddHand; set to null on the first mouse press, after which it is
        /// neither updated nor drawn.
        /// </summary>
        private Hand hand;
        /// <summary>
        /// Set to true when a drag starts a move and to false when a kick starts one.
        /// </summary>
        private bool minionStartedByUser;

        enum MinionMoveDirection
        {
            left,
            right,
            up,
            down
        };

        /// <summary>
        /// Result of GetToDoAfterMinionFinished: nothing more, push the minion in front, or leave
        /// through the partner portal.
        /// </summary>
        enum ToDoAfterMinionFinished
        {
            None,
            KickMinion,
            Portal
        }

        //Actual moving dircection
        private MinionMoveDirection direction = MinionMoveDirection.up;

        /// <summary>
        /// Screen point where the mouse was pressed; the drag angle is measured from it, and the
        /// minion picked is the one under this point, not under the release point.
        /// </summary>
        private Vector2 startmousepos = Vector2.Zero;

        /// <summary>
        /// Places the hint only when at least two minions exist: the pressing frames sit on the
        /// first minion and the lifting frames halfway towards the second, both offset by a third
        /// of the tile width and half its height. For minions at (100,200) and (220,200) sized
        /// 60x60, the down frames start at (120,230) and the up frames at (180,230).
        /// </summary>
        public void AddHand(Texture2D[] up, Texture2D[] down)
        {
            // Minions are taken in ActiveObjectList order, so first and second follow that list.
            List<IActiveObject> minions = this.ActiveObjectList.Where(activeObject => activeObject.Id == (int)ObjectNumber.MinionGroup1 |
                  activeObject.Id == (int)ObjectNumber.MinionGroup2 |
                  activeObject.Id == (int)ObjectNumber.MinionGroup3).ToList();
            if (minions.Count > 1)
            {
                hand = new Hand((int)(minions[0].Pos.X + minions[0].Size.X / 3), (int)(minions[0].Pos.Y + minions[0].Size.Y / 2), down, (int)minions[0].Size.X, (int)minions[0].Size.Y);
                Vector2 pos = (minions[1].Pos - minions[0].Pos) / 2 + minions[0].Pos;
                hand.AddUpAnimation((int)(pos.X + minions[0].Size.X / 3), (int)(pos.Y + minions[0].Size.Y / 2), up);
            }
        }

        public level(int XCount, int YCount, Texture2D BGTex, Texture2D BgTileTex, Rectangle rect) :
            base(XCount, YCount, BGTex, BgTileTex, rect)
        {
        }
        /// <summary>
        /// Gets the next tile position in the given direction
        /// </summary>
        /// <param name="startpos">Beginn of minion</param>
        /// <param name="direction"></param>
        /// <returns>the neighbouring tile position, (-1,-1) for an unknown direction</returns>
        private Vector2 getNextPos(Vector2 startpos, MinionMoveDirection direction)
        {

            // Y grows downward on the grid, so up subtracts one from Y. The (-1,-1) fallback lies
            // off the field, so PosIsOnField rejects it.
            switch (direction)
            {
                case (MinionMoveDirection.down):
                    return new Vector2(startpos.X, startpos.Y + 1);
                case (MinionMoveDirection.up):
                    return new Vector2(startpos.X, startpos.Y - 1);
                case (MinionMoveDirection.right):
                    return new Vector2(startpos.X + 1, startpos.Y);
                case (MinionMoveDirection.left):
                    return new Vector2(startpos.X - 1, startpos.Y);
            }
            return new Vector2(-1);
        }
        /// <summary>
        /// Checks if given pos is on the field
        /// </summary>
        /// <param name="pos"></param>
        /// <returns></returns>
        private bool PosIsOnField(Vector2 pos)
        {
            bool is_on_field = true;
            // Valid columns are 0 to MapSize.X-1 and rows 0 to MapSize.Y-1; on an 8-column map X =
            // 8 is already off the field.
            if (pos.X < 0 | pos.X >= this.MapSize.X)
            {
                is_on_field = false;
            }
            if (pos.Y < 0 | pos.Y >= this.MapSize.Y)
            {
                is_on_field = false;
            }
            return is_on_field;
        }
        /// <summary>
        /// Recurively finds every path
        /// </summary>
        /// <param name="path"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        private List<Vector2> FindPath(ref List<Vector2> path, ref MinionMoveDirection direction)
        {
            // The path list grows in place through ref and the same list is returned; the return
            // values of the recursive calls are not used. A portal ends the walk only once the
            // path holds more than one position, so a walk that starts on a portal, as in
            // CanOutOfPortal, leaves it instead of stopping at once.
            if (path.Count > 1)
            {
                Vector2 lastpos = path[path.Count() - 1];
                if (PosIsOnField(lastpos))
                {
                    int TileNumber = this.map2d[(int)lastpos.X, (int)lastpos.Y];
                    switch (TileNumber)
                    {
                        case ((int)ObjectNumber.portalGroup1):
                            {
                                return path;
                            }
                        case ((int)ObjectNumber.portalGroup2):
                            {
                                return path;
                            }
                        case ((int)ObjectNumber.portalGroup3):
                            {
                                return path;
                            }
                    }
                }
            }
            // Looks one tile ahead: off the field, a stone or a minion ends the walk without
            // adding that tile, so the path ends on the last tile that could be entered.
            Vector2 nextpos = getNextPos(path[path.Count() - 1], direction);
            if (PosIsOnField(nextpos))
            {
                int TileNumber = this.map2d[(int)nextpos.X, (int)nextpos.Y];
                switch (TileNumber)
                {
                    case ((int)ObjectNumber.Stone):
                        {
                            return path;
                        }
                    case ((int)ObjectNumber.MinionGroup1):
                        {
                            return path;
                        }
                    case ((int)ObjectNumber.MinionGroup2):
                        {
                            return path;
                        }
                    case ((int)ObjectNumber.MinionGroup3):
                        {
                            return path;
                        }
                    // A rotate tile leaves the heading unchanged: the path enters it, steps one
                    // tile to the left of the heading and then carries on in the old direction.
                    // Moving up from (3,5) onto a rotate tile at (3,4) adds (3,4) and (2,4), and
                    // the walk continues up from (2,4). If that side step would leave the field,
                    // the walk ends on the rotate tile.
                    case ((int)ObjectNumber.RotateLeft):
                        {
                            MinionMoveDirection setdirection = MinionMoveDirection.up;
                            if (direction == MinionMoveDirection.up)
                            {
                                setdirection = MinionMoveDirection.left;
                            }
                            else if (direction == MinionMoveDirection.left)
                            {
                                setdirection = MinionMoveDirection.down;
                            }
                            else if (direction == MinionMoveDirection.down)
                            {
                                setdirection = MinionMoveDirection.right;
                            }
                            else if (direction == MinionMoveDirection.right)
                            {
                                setdirection = MinionMoveDirection.up;
                            }
                            path.Add(nextpos);
                            Vector2 nextnextpos = getNextPos(path[path.Count() - 1], setdirection);
                            if (!PosIsOnField(nextnextpos))
                            {
                                return path;
                            }
                            path.Add(nextnextpos);
                            this.FindPath(ref path, ref direction);
                            break;
                        }
                    // Mirror of the RotateLeft case, stepping to the right of the heading: moving
                    // up from (3,5) onto a tile at (3,4) adds (3,4) and (4,4) before continuing
                    // up.
                    case ((int)ObjectNumber.RotateRight):
                        {
                            MinionMoveDirection setdirection = MinionMoveDirection.up;
                            if (direction == MinionMoveDirection.up)
                            {
                                setdirection = MinionMoveDirection.right;
                            }
                            else if (direction == MinionMoveDirection.left)
                            {
                                setdirection = MinionMoveDirection.up;
                            }
                            else if (direction == MinionMoveDirection.down)
                            {
                                setdirection = MinionMoveDirection.left;
                            }
                            else if (direction == MinionMoveDirection.right)
                            {
                                setdirection = MinionMoveDirection.down;
                            }
                            path.Add(nextpos);
                            Vector2 nextnextpos = getNextPos(path[path.Count() - 1], setdirection);
                            if (!PosIsOnField(nextnextpos))
                            {
                                return path;
                            }
                            path.Add(nextnextpos);
                            this.FindPath(ref path, ref direction);
                            break;
                        }
                    // A shift tile turns the heading itself, counter-clockwise here (up becomes
                    // left), and the turn persists for the rest of the walk and for the caller
                    // through ref. The recursive call then looks ahead from the shift tile in the
                    // new direction.
                    case ((int)ObjectNumber.ShiftLeft):
                        {
                            MinionMoveDirection origDirection = direction;
                            if (direction == MinionMoveDirection.up)
                            {
                                direction = MinionMoveDirection.left;
                            }
                            else if (direction == MinionMoveDirection.left)
                            {
                                direction = MinionMoveDirection.down;
                            }
                            else if (direction == MinionMoveDirection.down)
                            {
                                direction = MinionMoveDirection.right;
                            }
                            else if (direction == MinionMoveDirection.right)
                            {
                                direction = MinionMoveDirection.up;
                            }
                            // If the turned heading leads straight off the field, the path stops
                            // before the shift tile and does not enter it, on the old heading.
                            Vector2 nextnextpos = getNextPos(nextpos, direction);
                            if (!PosIsOnField(nextnextpos))
                            {
                                direction = origDirection;
                                return path;
                            }
                            path.Add(nextpos);
                            this.FindPath(ref path, ref direction);
                            break;
                        }
                    // Clockwise counterpart of ShiftLeft: up becomes right and right becomes down.
                    // As there, the old heading is put back when the turned step would leave the
                    // field at once.
                    case ((int)ObjectNumber.ShiftRight):
                        {
                            MinionMoveDirection origDirection = direction;
                            if (direction == MinionMoveDirection.up)
                            {
                                direction = MinionMoveDirection.right;
                            }
                            else if (direction == MinionMoveDirection.left)
                            {
                                direction = MinionMoveDirection.up;
                            }
                            else if (direction == MinionMoveDirection.down)
                            {
                                direction = MinionMoveDirection.left;
                            }
                            else if (direction == MinionMoveDirection.right)
                            {
                                direction = MinionMoveDirection.down;
                            }
                            Vector2 nextnextpos = getNextPos(nextpos, direction);
                            if (!PosIsOnField(nextnextpos))
                            {
                                direction = origDirection;
                                return path;
                            }
                            path.Add(nextpos);
                            this.FindPath(ref path, ref direction);
                            break;
                        }
                    // Entering a portal adds its tile, and the recursive call stops at its first
                    // check because the path now holds more than one position.
                    case ((int)ObjectNumber.portalGroup1):
                        {
                            path.Add(nextpos);
                            this.FindPath(ref path, ref direction);
                        }
                        break;
                    case ((int)ObjectNumber.portalGroup2):
                        {
                            path.Add(nextpos);
                            this.FindPath(ref path, ref direction);
                            break;
                        }
                    case ((int)ObjectNumber.portalGroup3):
                        {
                            path.Add(nextpos);
                            this.FindPath(ref path, ref direction);
                        }
                        break;
                    // Any other tile number, including empty ground, is walked over.
                    default:
                        {
                            path.Add(nextpos);
                            this.FindPath(ref path, ref direction);
                            break;
                        }
                }
            }
            // Worked case: a minion at (2,5) heading up over empty tiles towards a stone at (2,1)
            // yields (2,5),(2,4),(2,3),(2,2).
            return path;
        }
        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            // A press only records the start point and dismisses the hint; the move itself is
            // decided on release.
            if (PhantomEngine2D.InputManagers.InputManager.IsMouseDown)
            {
                Point p = PhantomEngine2D.InputManagers.InputManager.MousePosition;
                startmousepos = new Vector2(p.X, p.Y);
                hand = null;
            }
            // Releases are ignored while a minion is still animating.
            if (PhantomEngine2D.InputManagers.InputManager.IsMouseUp && _moveableMinion == null)
            {
                Point p = PhantomEngine2D.InputManagers.InputManager.MousePosition;
                Vector2 mousepos = new Vector2(p.X, p.Y);

                // Reset on every release; after FindPath it holds the final heading of the walk,
                // which the finish handler uses to find the tile in front of the stopped minion.
                direction = MinionMoveDirection.up;

                // The angle runs from the press point to the release point with 0 at twelve
                // o'clock, and 90-degree sectors map it to a heading: 100 gives right, 180 down,
                // 300 left, and 320 or 20 stay up, the default for anything outside the three
                // tested ranges.
                double angle = PhantomEngine2D.Helpers.Math_Helper.GetAngleInDegrees_360_withZeroAt12Oclock(startmousepos, mousepos);


                if (angle >= 45 && angle <= 135)
                {
                    direction = MinionMoveDirection.right;
                }
                else if (angle > 135 && angle < 225)
                {
                    direction = MinionMoveDirection.down;
                }
                else if (angle >= 225 && angle < 315)
                {
                    direction = MinionMoveDirection.left;
                }

                //Get the tile n which the mouse was pressed down
                Vector2 TileNumberUnderMouse = this.GetTileNumberUnderMouse(startmousepos);

                //If mouse x and y are on the map
                if (this.PosIsOnField(TileNumberUnderMouse))
                {
                    //get the number in the level array
                    int TileNumber = this.map2d[(int)TileNumberUnderMouse.X, (int)TileNumberUnderMouse.Y];

                    // Since && binds more loosely than |, this reads as no minion moving and the
                    // tile belonging to any minion group.
                    if (_moveableMinion == null && (TileNumber == (int)ObjectNumber.MinionGroup1) |
                        TileNumber == (int)ObjectNumber.MinionGroup2 |
                        TileNumber == (int)ObjectNumber.MinionGroup3)
                    {
                        //Now we have the actual tile which should be moved,so get the path
                        List<Vector2> startPath = new List<Vector2> { TileNumberUnderMouse };
                        // FindPath may change direction through ref when the walk crosses a shift
                        // tile.
                        this.path = this.FindPath(ref startPath, ref direction);

                        //Check whether the path is free to move
                        if (this.path.Count > 1 && IsPathFreeToMove(this.path, this.direction))
                        {
                            if (this.OnHeroStartedMove != null)
                            {
                                this.OnHeroStartedMove();
                            }

                            // last one just for indication that minion was moved by the user
                            this._moveableMinionId = TileNumber;
                            // The minion's tile is deleted next, and the finish handler adds it
                            // back with AddObject at the end of the path.
                            this.minionStartedByUser = true;
                            //Now let the minion move
                            this.DeleteObject((int)TileNumberUnderMouse.X, (int)TileNumberUnderMouse.Y);
                            this.startMoveableMinion(TileNumber, this.path);
                        }
                    }
                }
            }
            // Only the mover, the dust cloud and the hand need updating here; the board itself is
            // updated by base.Update.
            if (_moveableMinion != null)
            {
                _moveableMinion.Update(gameTime);
            }
            if (dustcloud != null)
            {
                dustcloud.Update(gameTime);
            }
            if (hand != null)
            {
                hand.Update(gameTime);
            }
        }
        /// <summary>
        /// Check whether the path is free to move
        /// </summary>
        private bool IsPathFreeToMove(List<Vector2> path, MinionMoveDirection direct)
        {
            //If I made no move at all
            if (path.Count < 2)
            {
                return false;
            }
            int TileNumber;
            // The end tile is read without a bounds check; FindPath appends a position only after
            // PosIsOnField has accepted it.
            Vector2 finalPos = path[path.Count - 1];
            TileNumber = this.map2d[(int)finalPos.X, (int)finalPos.Y];
            // if last tile is a portal and there are enough step to fly out ahead
            if (TileNumber == (int)ObjectNumber.portalGroup1 ||
                 TileNumber == (int)ObjectNumber.portalGroup2 ||
                 TileNumber == (int)ObjectNumber.portalGroup3)
            {
                // A way out of a portal that leads back into its own pair would go round for ever.
                if (this.map2d[(int)path[0].X, (int)path[0].Y] == TileNumber)
                {
                    return false;
                }
                // probe wether hero can ever fly out of this specific portal
                if (CanOutOfPortal(path, direct))
                {
                    return true;
                }
                //if there is just one lonely hero in the portal because player touched it by hand only step back possible
                if (path.Count == 2)
                {
                    return false;
                }
                // With more than two positions a portal end is accepted even when its exit is
                // blocked; the finish handler then backs the minion out one tile. This method and
                // CanOutOfPortal call each other, each time on a fresh walk out of a partner
                // portal.
                return true;
            }
            //Now get the next tile
            Vector2 nextTileNumber = getNextPos(finalPos, direct);
            if (this.PosIsOnField(nextTileNumber))
            {
                TileNumber = this.map2d[(int)nextTileNumber.X, (int)nextTileNumber.Y];
            }
            else
            {
                return false;//because border of level
            }
            // A non-portal end counts only when the tile past it holds a positive tile number; for
            // the (2,5)..(2,2) walk above, the tile read is the stone at (2,1). Ends facing the
            // border were already rejected above, so a drag cannot push a minion off the field.
            if ((TileNumber > 0) && (path.Count > 1))//more than one step
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// returns false when the move has more than one step and the hero can not fly out of the portal again
        /// </summary>
        /// <param name="path"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        private bool checkForPortalNearToTreatAsStone(List<Vector2> path, MinionMoveDirection direction)
        {
            //if move has more than one step and hero can not fly out again
            if (path.Count > 2 && !this.CanOutOfPortal(path, direction))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// checks out if final position is a portal and if there are enough steps for hero to fly out the same portal it has entered in again
        /// </summary>
        /// <param name="path"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        private bool CanOutOfPortal(List<Vector2> path, MinionMoveDirection direction)
        {
            Vector2 lastMinionInPath = path[path.Count() - 1];
            int TileNumber = this.map2d[(int)lastMinionInPath.X, (int)lastMinionInPath.Y];
            if (TileNumber == (int)ObjectNumber.portalGroup1 ||
                 TileNumber == (int)ObjectNumber.portalGroup2 ||
                 TileNumber == (int)ObjectNumber.portalGroup3)
            {
                // Portals of one group share an Id; the partner is the first of them not standing
                // on the entered tile, so with more than two portals in a group only that one
                // partner is tried.
                List<IActiveObject> portals = this.ActiveObjectList.Where(activeObject => activeObject.Id == TileNumber).ToList();
                var secondPortal = portals.Where(portal => portal.X_On_Map != lastMinionInPath.X || portal.Y_On_Map != lastMinionInPath.Y)
                    .Select(portal => new { portal.Id, portal.X_On_Map, portal.Y_On_Map }).FirstOrDefault();
                if (secondPortal != null)
                {
                    // The exit walk starts on the partner tile with a copy of the heading, so the
                    // caller's direction stays as it was, and reassigning the path parameter
                    // leaves the caller's list untouched.
                    List<Vector2> portalPath = new List<Vector2> { new Vector2(secondPortal.X_On_Map, secondPortal.Y_On_Map) };
                    MinionMoveDirection portalDirection = direction;
                    path = this.FindPath(ref portalPath, ref portalDirection);
                    // A walk of one position means nothing past the partner portal could be
                    // entered.
                    if (path.Count == 1)
                    {
                        return false;
                    }
                    if (IsPathFreeToMove(path, portalDirection))
                    {
                        return true;
                    }
                }
            }
            // Also reached when the end tile is no portal or the portal has no partner.
            return false;
        }

        private bool checkForNoMoves()
        {
            // noMove becomes true as soon as one direction of one minion passes IsPathFreeToMove,
            // which stops all further probing; the method returns its negation, so true means no
            // move is left.
            bool noMove = false;
            List<IActiveObject> minions = this.ActiveObjectList.Where(activeObject => activeObject.Id == (int)ObjectNumber.MinionGroup1 |
                 activeObject.Id == (int)ObjectNumber.MinionGroup2 |
                 activeObject.Id == (int)ObjectNumber.MinionGroup3).ToList();
            // A single remaining minion means the board is solved, so that case never reports a
            // dead end; with no minions at all the loop is skipped and true is returned.
            if (minions.Count == 1)
            {
                return false;
            }
            // Each minion is probed up, right, down and left, each probe with a fresh one-tile
            // path and its own heading variable, so the shared direction field is not changed. If
            // the up probe fails and the right probe passes, the down and left probes and every
            // later minion are skipped.
            foreach (var minion in minions)
            {
                if (!noMove)
                {
                    Vector2 posMinion = new Vector2(minion.X_On_Map, minion.Y_On_Map);
                    List<Vector2> startPath = new List<Vector2> { posMinion };
                    MinionMoveDirection probeDirection = MinionMoveDirection.up;
                    List<Vector2> path = FindPath(ref startPath, ref probeDirection);
                    noMove = IsPathFreeToMove(path, probeDirection);
                    if (!noMove)
                    {
                        startPath = new List<Vector2> { posMinion };
                        probeDirection = MinionMoveDirection.right;
                        path = FindPath(ref startPath, ref probeDirection);
                        noMove = IsPathFreeToMove(path, probeDirection);
                        if (!noMove)
                        {
                            startPath = new List<Vector2> { posMinion };
                            probeDirection = MinionMoveDirection.down;
                            path = FindPath(ref startPath, ref probeDirection);
                            noMove = IsPathFreeToMove(path, probeDirection);
                            if (!noMove)
                            {
                                startPath = new List<Vector2> { posMinion };
                                probeDirection = MinionMoveDirection.left;
                                path = FindPath(ref startPath, ref probeDirection);
                                noMove = IsPathFreeToMove(path, probeDirection);
                            }
                        }
                    }
                }

            }
            return !noMove;
        }

        private void startMoveableMinion(int id, List<Vector2> path)
        {
            Texture2D tex;
            // Picks the sprite by minion group; an id outside the three groups falls back to the
            // first group's texture.
            switch (id)
            {
                case ((int)ObjectNumber.MinionGroup1):
                    tex = TexturesContaner.M1;
                    break;
                case ((int)ObjectNumber.MinionGroup2):
                    tex = TexturesContaner.M2;
                    break;
                case ((int)ObjectNumber.MinionGroup3):
                    tex = TexturesContaner.M3;
                    break;
                default:
                    tex = TexturesContaner.M1;
                    break;
            }
            // The mover is created at the map's screen origin with the tile size, and MoveToPath
            // is given the grid positions of the walk.
            _moveableMinion = new MoveableMinion((int)this.GetMapPos().X, (int)this.GetMapPos().Y, new Texture2D[] { tex }, (int)this.tilewidth, (int)this.tileheight);
            _moveableMinion.MoveToPath(path.ToArray());
            // The finish handler removes this subscription again before it chains any further
            // move.
            _moveableMinion.OnFinish += _moveableMinion_OnFinish;
            // Uses the heading at call time, which after FindPath is the walk's final heading and
            // not necessarily the drag direction.
            if (this.direction == MinionMoveDirection.left | this.direction == MinionMoveDirection.up)
            {
                _moveableMinion.AntiClockWise = true;
            }
        }

        void _moveableMinion_OnFinish(object sender)
        {
            // Stays true unless a portal route starts a new mover, and decides whether the
            // finished minion is added back to the map. In the kick case it stays true, so the
            // kicker is placed while the kicked minion starts moving.
            bool noMoreMoves = true;
            //find next recursive move or next recursive portal for new move
            _moveableMinion = null;
            MoveableMinion minion = (MoveableMinion)sender;
            minion.OnFinish -= _moveableMinion_OnFinish;
            // The finished minion's group is saved before a kick overwrites _moveableMinionId.
            int id = _moveableMinionId;

            Vector2 lastMinionInPath = path[path.Count() - 1];
            // The tile in front uses the shared direction, the final heading of the walk that just
            // played.
            Vector2 nextpos = getNextPos(path[path.Count() - 1], this.direction);

            ToDoAfterMinionFinished todo = GetToDoAfterMinionFinished(lastMinionInPath, nextpos);
            switch (todo)
            {
                case ToDoAfterMinionFinished.KickMinion:
                    // The hit minion's group becomes the id of the next mover.
                    _moveableMinionId = this.map2d[(int)nextpos.X, (int)nextpos.Y];
                    // kick off autmatically means user don t tocuched by hand = false
                    minionStartedByUser = false;
                    List<Vector2> kickPath = new List<Vector2> { nextpos };
                    // The kicked minion walks on from its own tile in the same heading, which may
                    // change again at shift tiles.
                    path = this.FindPath(ref kickPath, ref direction);
                    //if minions kicked minion was started by automatically means not touched by finger,
                    //see if there is a path behind the kicking minion
                    if (!minionStartedByUser)
                    {
                        Vector2 nextNextposAfterKick = getNextPos(path[path.Count() - 1], this.direction);
                        //a kicked minion that reaches the border without standing on a portal flies off the field
                        if (!PosIsOnField(nextNextposAfterKick))
                        {
                            int tileNumberFinalDest = this.map2d[(int)path[path.Count - 1].X, (int)path[path.Count - 1].Y];
                            if (tileNumberFinalDest != (int)ObjectNumber.portalGroup1
                                 && tileNumberFinalDest != (int)ObjectNumber.portalGroup2
                                 && tileNumberFinalDest != (int)ObjectNumber.portalGroup3)
                            {
                                // Worked case: heading right on an 8-column map with the kicked
                                // minion at column 7, the path (7,y) gains (8,y) through (11,y),
                                // so it slides four tiles past the edge and, ending off the field,
                                // is not added back when it finishes.
                                path.Add(nextNextposAfterKick);
                                path.Add(getNextPos(path[path.Count() - 1], this.direction));
                                path.Add(getNextPos(path[path.Count() - 1], this.direction));
                                path.Add(getNextPos(path[path.Count() - 1], this.direction));
                            }
                        }
                    }
                    // A walk of one position means the kicked minion is blocked and stays where it
                    // is; the kicker is still placed below.
                    if (path.Count > 1)
                    {
                        this.DeleteObject((int)nextpos.X, (int)nextpos.Y);
                        this.startMoveableMinion(_moveableMinionId, path);
                        if (this.OnHeroCollision != null)
                        {
                            this.OnHeroCollision();
                        }
                    }

                    break;
                case ToDoAfterMinionFinished.Portal:

                    int TileNumber = this.map2d[(int)lastMinionInPath.X, (int)lastMinionInPath.Y];
                    if (TileNumber == (int)ObjectNumber.portalGroup1 ||
                         TileNumber == (int)ObjectNumber.portalGroup2 ||
                         TileNumber == (int)ObjectNumber.portalGroup3)
                    {
                        List<IActiveObject> portals = this.ActiveObjectList.Where(activeObject => activeObject.Id == TileNumber).ToList();
                        var secondPortal = portals.Where(portal => portal.X_On_Map != lastMinionInPath.X || portal.Y_On_Map != lastMinionInPath.Y)
                            .Select(portal => new { portal.Id, portal.X_On_Map, portal.Y_On_Map }).FirstOrDefault();
                        if (secondPortal != null)
                        {
                            // Back-off route from the portal tile to the tile entered just before
                            // it, used when the exit cannot be taken.
                            List<Vector2> origPath = new List<Vector2>();
                            origPath.Add(path.Last());
                            origPath.Add(path[path.Count - 2]);
                            noMoreMoves = false;
                            List<Vector2> portalPath = new List<Vector2> { new Vector2(secondPortal.X_On_Map, secondPortal.Y_On_Map) };
                            // The exit walk updates direction through ref; when the exit is
                            // rejected, the old heading is restored together with the back-off
                            // route.
                            MinionMoveDirection origDirection = direction;
                            path = this.FindPath(ref portalPath, ref direction);
                            if (!IsPathFreeToMove(path, direction))
                            {
                                // back off and restore old path
                                path = origPath;
                                direction = origDirection;
                            }
                            // Either route starts a new mover, so the minion is placed only when
                            // that mover finishes, and OnThrouthPortalMove fires for both routes.
                            this.startMoveableMinion(_moveableMinionId, path);
                            if (this.OnThrouthPortalMove != null)
                            {
                                this.OnThrouthPortalMove();
                            }
                        }
                    }
                    break;
            }

            // The minion is added back only when its end lies on the field, so one kicked past the
            // border drops out of play here.
            if(noMoreMoves)
            {
                if (PosIsOnField(lastMinionInPath))
                {
                    this.AddObject(id, (int)lastMinionInPath.X, (int)lastMinionInPath.Y);
                    // Reads the tile the stopped minion faces; only ShiftRight, Stone and
                    // RotateRight raise a callback, any other tile none.
                    switch (this.map2d[(int)nextpos.X, (int)nextpos.Y])
                    {
                        case ((int)ObjectNumber.ShiftRight): if (this.OnThouthRotateMove != null) { this.OnThouthRotateMove(); } break;
                        case ((int)ObjectNumber.Stone): if (this.OnAtStoneStop != null) { this.OnAtStoneStop(); } break;
                        case ((int)ObjectNumber.RotateRight): if (this.OnThouthShiftMove != null) { this.OnThouthShiftMove(); } break;
                    }
                }

                if (dustcloud != null)
                {

                    // Grid to pixels: tile (3,2) with 64-pixel tiles becomes (192,128), plus the
                    // map's screen origin. This also runs when the end tile is off the field.
                    Vector2 dustPos = new Vector2(lastMinionInPath.X * this.tilewidth, lastMinionInPath.Y * this.tileheight);
                    dustPos += this.GetMapPos();
                    dustcloud.Pos = dustPos;
                    dustcloud.StartAnimation();
                }
            }

            
            // Checked after every finished move, including ones that just started a new mover;
            // IsPuzzleSolved itself returns false while one is moving.
            if (IsPuzzleSolved() && this.OnSolved != null)
            {
                this.OnSolved();
            }
            // The dead-end test waits until no mover is running; every remaining minion is
            // switched to crying before the callback.
            if ((this.OnNoMoreMoves != null) && this._moveableMinion == null && this.checkForNoMoves())
            {
                var heros = this.ActiveObjectList.Where(activeObject => activeObject.Id == (int)ObjectNumber.MinionGroup1 |
                     activeObject.Id == (int)ObjectNumber.MinionGroup2 |
                     activeObject.Id == (int)ObjectNumber.MinionGroup3);
                foreach (var item in heros)
                {
                    // The cast requires every object with a minion group id to be of type minion.
                    var cryingMinion = (minion)item;
                    cryingMinion.Cry = true;
                }
                this.OnNoMoreMoves();
            }
        }

        /// <summary>
        /// check whether there is still something to do after the hero finished her move 
        /// and return what should be done
        /// </summary>
        /// <param name="lastMinionInPath">the tile position of the last minion</param>
        /// <param name="nextpos">the position of the next tile the minion hasn't reach</param>
        /// <returns>ToDo... what to do after the Minion finish his current move</returns>
        private ToDoAfterMinionFinished GetToDoAfterMinionFinished(Vector2 lastMinionInPath, Vector2 nextpos)
        {
            // if hero finished the move on a portal
            if (PosIsOnField(lastMinionInPath))
            {
                // An end on a portal takes precedence over a minion in front.
                int TileNumber = this.map2d[(int)lastMinionInPath.X, (int)lastMinionInPath.Y];

                if (TileNumber == (int)ObjectNumber.portalGroup1 ||
                     TileNumber == (int)ObjectNumber.portalGroup2 ||
                     TileNumber == (int)ObjectNumber.portalGroup3)
                {
                    return ToDoAfterMinionFinished.Portal;
                }
            }

            // if next tile hero tries to reach is another hero
            if (PosIsOnField(nextpos))
            {
                int TileNumber = this.map2d[(int)nextpos.X, (int)nextpos.Y];

                if (TileNumber == (int)ObjectNumber.MinionGroup1 ||
                     TileNumber == (int)ObjectNumber.MinionGroup2 ||
                     TileNumber == (int)ObjectNumber.MinionGroup3)
                {
                    return ToDoAfterMinionFinished.KickMinion;
                }
            }


            // Anything else, including an end or a facing tile off the field, gives None.
            return ToDoAfterMinionFinished.None;
        }

        /// <summary>
        /// Draws the board first, then the mover, the dust cloud and the hand, each only when
        /// present.
        /// </summary>
        public override void Draw(GameTime gameTime, SpriteBatch sb)
        {
            base.Draw(gameTime, sb);
            if (_moveableMinion != null)
            {
                _moveableMinion.Draw(sb, gameTime);
            }
            if (dustcloud != null)
            {
                dustcloud.Draw(sb, gameTime);
            }
            if (hand != null)
            {
                hand.Draw(sb, gameTime);
            }
        }

        /// <summary>
        /// Check whether the puzzle is solved
        /// </summary>
        /// <returns></returns>
        private bool IsPuzzleSolved()
        {
            // Counts minions left on the board; the _moveableMinion check keeps a board from
            // counting as solved while a minion is still in motion, such as a kicked one sliding
            // away.
            var heroes = this.ActiveObjectList.Where(activeObject => activeObject.Id == (int)ObjectNumber.MinionGroup1 ||
                 activeObject.Id == (int)ObjectNumber.MinionGroup2 ||
                 activeObject.Id == (int)ObjectNumber.MinionGroup3);
            if (heroes.Count() == 1 && _moveableMinion == null)
            {
                return true;
            }
            return false;
        }
    }
}
