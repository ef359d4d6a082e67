/*
 * Turns level data into a playable grid. Load reads a stream through LevelDataLoader, rebuilds the
 * grid and then places each listed object through AddObject. AddObject records the id in the base
 * grid and builds a matching sprite: either a minion with idle and cry animations, or a plain
 * ActiveObject. The sprite is shifted into screen space and kept in ActiveObjectList. Update and
 * Draw run the base map first and then every active object. The minion animation lists must be
 * filled before objects are added, because each new minion copies them when it is created.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.Map2D;

namespace MinionsPuzzleLevelLib
{
    public abstract class LevelBase : BaseMap2D
    {
        /// <summary>
        /// Frames for each minion kind's cry animation. These may stay null, in which case the
        /// minion gets no cry animation.
        /// </summary>
        public Texture2D[] Minion1CryAnimation;
        public Texture2D[] Minion2CryAnimation;
        public Texture2D[] Minion3CryAnimation;
        /// <summary>
        /// Each entry is one idle animation's frame array. Every minion of that kind created later
        /// receives all of them.
        /// </summary>
        public List<Texture2D[]> Minion1Animation = new List<Texture2D[]>();
        public List<Texture2D[]> Minion2Animation = new List<Texture2D[]>();
        public List<Texture2D[]> Minion3Animation = new List<Texture2D[]>();

        private ushort _numMovesToFinishLevel;

        public ushort NumMovesToFinishLevel
        {
            get { return _numMovesToFinishLevel; }
            set
            {

                _numMovesToFinishLevel = value;
            }
        }

        /// <summary>
        /// Sprites on the grid, found by their map coordinates on deletion. Load replaces this with
        /// a new empty list.
        /// </summary>
        protected List<IActiveObject> ActiveObjectList = new List<IActiveObject>();
        public LevelBase(int XCount, int YCount, Texture2D BGTex,Texture2D BgTileTex, Rectangle rect) : base(XCount, YCount, BGTex,BgTileTex, rect)
        {
        }

        public void DeleteObject(int X_Pos_On_Map, int Y_Pos_On_Map)
        {
            // Skips coordinates with an X of -1 or a negative Y. This covers the (-1, -1) that
            // GetTileNumberUnderMouse returns when no tile is hit.
            if (X_Pos_On_Map != -1 & Y_Pos_On_Map > -1)
            {
                // Zero marks the cell as free for IsBisyByObject and AddObject.
                map2d[X_Pos_On_Map, Y_Pos_On_Map] = 0;

                // Only the first sprite at the cell is removed. If none matches, obj is null and
                // List.Remove just returns false.
                IActiveObject obj =
                    ActiveObjectList.Where(
                        (obj1) => obj1.Y_On_Map == Y_Pos_On_Map & obj1.X_On_Map == X_Pos_On_Map).
                                     FirstOrDefault();

                ActiveObjectList.Remove(obj);
            }
        }

        public override void AddObject(int id, int X_Pos_On_Map, int Y_Pos_On_Map)
        {
            // The base call writes the id into the grid only for an in-range, free cell.
            base.AddObject(id, X_Pos_On_Map, Y_Pos_On_Map);

            if (X_Pos_On_Map != -1 & Y_Pos_On_Map > -1)
            {
                IActiveObject obj = null;
                switch (id)
                {
                    case (int) ObjectID_enum.minion1:
                        minion m1 = new minion(X_Pos_On_Map, Y_Pos_On_Map, new[] {TexturesContaner.M1},
                                               (int) tilewidth, (int) tileheight, id);
                        foreach (Texture2D[] anim in Minion1Animation)
                        {
                            m1.AddAnimation(anim);
                        }
                        m1.AddCryAnimation(Minion1CryAnimation);
                        obj = m1;
                        break;
                    case (int) ObjectID_enum.minion2:
                        minion m2 = new minion(X_Pos_On_Map, Y_Pos_On_Map, new[] {TexturesContaner.M2},
                                               (int) tilewidth, (int) tileheight, id);
                        foreach (Texture2D[] anim in Minion2Animation)
                        {
                            m2.AddAnimation(anim);
                        }
                        m2.AddCryAnimation(Minion2CryAnimation);
                        obj = m2;
                        break;
                    case (int) ObjectID_enum.minion3:
                        minion m3 = new minion(X_Pos_On_Map, Y_Pos_On_Map, new[] {TexturesContaner.M3},
                                               (int) tilewidth, (int) tileheight, id);
                        foreach (Texture2D[] anim in Minion3Animation)
                        {
                            m3.AddAnimation(anim);
                        }
                        m3.AddCryAnimation(Minion3CryAnimation);
                        obj = m3;
                        break;
                    case (int) ObjectID_enum.portal1:
                        obj = new ActiveObject(X_Pos_On_Map, Y_Pos_On_Map, TexturesContaner.p1, (int) tilewidth,
                                               (int) tileheight, id);
                        break;
                    case (int) ObjectID_enum.portal2:
                        obj = new ActiveObject(X_Pos_On_Map, Y_Pos_On_Map, TexturesContaner.p2, (int) tilewidth,
                                               (int) tileheight, id);
                        break;
                    case (int) ObjectID_enum.portal3:
                        obj = new ActiveObject(X_Pos_On_Map, Y_Pos_On_Map, TexturesContaner.p3, (int) tilewidth,
                                               (int) tileheight, id);
                        break;
                    case (int) ObjectID_enum.rotatorright:
                        obj = new ActiveObject(X_Pos_On_Map, Y_Pos_On_Map, new[] {TexturesContaner.r1}, (int) tilewidth,
                                               (int) tileheight, id);
                        break;
                    case (int) ObjectID_enum.rotatorLeft:
                        obj = new ActiveObject(X_Pos_On_Map, Y_Pos_On_Map, new[] {TexturesContaner.r2}, (int) tilewidth,
                                               (int) tileheight, id);
                        break;
                    case (int) ObjectID_enum.shifterLeft:
                        obj = new ActiveObject(X_Pos_On_Map, Y_Pos_On_Map, new[] {TexturesContaner.shl},
                                               (int) tilewidth, (int) tileheight, id);
                        break;
                    case (int) ObjectID_enum.shifterRight:
                        obj = new ActiveObject(X_Pos_On_Map, Y_Pos_On_Map, new[] {TexturesContaner.shr},
                                               (int) tilewidth, (int) tileheight, id);
                        break;
                    case (int) ObjectID_enum.stone:
                        obj = new ActiveObject(X_Pos_On_Map, Y_Pos_On_Map, new[] {TexturesContaner.s1},
                                               (int) tilewidth, (int) tileheight, id);
                        break;
                }
                // Tile places the sprite at its grid index times the tile size, relative to the
                // map. Adding the map's top-left corner turns that into a screen position.
                // Example: cell (2, 1) with 64×64 tiles on a map at (100, 50) gives (228, 114).
                // For a minion, this setter also moves its animations.
                obj.Pos += GetMapPos();
                ActiveObjectList.Add(obj);
            }
        }

        public override void Draw(GameTime gameTime, SpriteBatch sb)
        {
            // The background goes into the batch first, so the objects follow it.
            base.Draw(gameTime, sb);
            foreach (IActiveObject Object in ActiveObjectList)
            {
                Object.Draw(sb, gameTime);
            }
        }

        public override void Update(GameTime gameTime)
        {
            base.Update(gameTime);
            foreach (IActiveObject activeObject in ActiveObjectList)
            {
                activeObject.Update(gameTime);
            }
        }

        /// <summary>
        /// An empty stream leaves the grid, tile size and move count as they were, but the object
        /// list is cleared either way.
        /// </summary>
        public void Load(MemoryStream data)
        {
            ActiveObjectList = new List<IActiveObject>() ;
            LevelDataLoader levelDataLoader = new LevelDataLoader();
            if (levelDataLoader.Load(data) == true)
            {
                MapSize = new Vector2(levelDataLoader.x,levelDataLoader.y);
                //generate empty map of size from data
                GenerateNewMap(levelDataLoader.x, levelDataLoader.y);
                // add all objects
                foreach (ObjInfoStruct info in levelDataLoader.list)
                {
                    // AddObject uses the tile size and grid bounds set by GenerateNewMap, so the
                    // grid must be rebuilt before this loop.
                    AddObject(info.id,info.xpos,info.ypos);
                }
                // Written to the field directly, which has the same effect as the
                // NumMovesToFinishLevel setter.
                _numMovesToFinishLevel = levelDataLoader.NumMovesToFinishLevel;

            }

        }
    }
}
