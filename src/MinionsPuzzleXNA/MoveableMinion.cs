using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.BaseObjects;

namespace MinionsPuzzleXNA
{
    /// <summary>
    /// A minion on its way: it rolls from the first tile of its path through each tile in turn to
    /// the last, then raises OnFinish once. Tiles off the field are walked like the rest.
    /// </summary>
    class MoveableMinion : BaseObject
    {
        public delegate void Finish(object sender);

        public event Finish OnFinish;

        /// <summary>
        /// Rolls the other way, for moves to the left and up.
        /// </summary>
        public bool AntiClockWise;

        private const double MillisecondsPerTile = 100;

        /// <summary>
        /// A full turn every four tiles.
        /// </summary>
        private const float TurnPerTile = MathHelper.PiOver2;

        private readonly Vector2 _mapPos;
        private Vector2[] _path;
        private double _elapsed;

        /// <param name="mapX">x of the map's top left corner; cell (i, j) is drawn at i tile widths and j tile heights from it</param>
        public MoveableMinion(int mapX, int mapY, Texture2D[] textures, int tileWidth, int tileHeight)
            : base(mapX, mapY, textures, tileWidth, tileHeight)
        {
            _mapPos = new Vector2(mapX, mapY);
        }

        public void MoveToPath(Vector2[] tiles)
        {
            _path = tiles;
            _elapsed = 0;
            Pos = TilePos(tiles[0]);
        }

        private Vector2 TilePos(Vector2 tile)
        {
            return _mapPos + tile * Size;
        }

        public override void Update(GameTime gameTime)
        {
            if (_path == null)
                return;
            _elapsed += gameTime.ElapsedGameTime.TotalMilliseconds;
            double tiles = _elapsed / MillisecondsPerTile;
            Rotation = (float)tiles * (AntiClockWise ? -TurnPerTile : TurnPerTile);
            if (tiles >= _path.Length - 1)
            {
                Pos = TilePos(_path[_path.Length - 1]);
                // Cleared before OnFinish, which may start the next move from inside it.
                _path = null;
                if (OnFinish != null)
                {
                    OnFinish(this);
                }
                return;
            }
            int tile = (int)tiles;
            Pos = Vector2.Lerp(TilePos(_path[tile]), TilePos(_path[tile + 1]), (float)(tiles - tile));
            base.Update(gameTime);
        }
    }
}
