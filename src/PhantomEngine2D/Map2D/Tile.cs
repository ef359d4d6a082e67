using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.BaseObjects;

namespace PhantomEngine2D.Map2D
{
    /// <summary>
    /// A BaseObject placed by grid cell: pixel position is the cell index times the tile size, e.g.
    /// cell (2,3) with 40x40 tiles starts at (80,120).
    /// </summary>
    public abstract class Tile : BaseObject, ITile
    {
        #region Properties

        /// <summary>
        /// Get or Set the x position of the Tile on the map
        /// </summary>
        private int _xOnMap;

        public int X_On_Map
        {
            get { return _xOnMap; }
            private set { _xOnMap = value; }
        }

        /// <summary>
        /// Get or Set the y position of the Tile on the map
        /// </summary>
        private int _yOnMap;

        public int Y_On_Map
        {
            get { return _yOnMap; }
            private set { _yOnMap = value; }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="X_On_Map">position on map</param>
        /// <param name="Y_On_Map">position on map</param>
        /// <param name="texture">textures array</param>
        /// <param name="width">width</param>
        /// <param name="height">height</param>
        public Tile(int X_On_Map, int Y_On_Map, Texture2D[] texture, int width, int height) :
            base(X_On_Map*width, Y_On_Map*height, texture, width, height)
        {
            // The grid position is fixed at construction; moving Pos later does not change it.
            this.X_On_Map = X_On_Map;
            this.Y_On_Map = Y_On_Map;
        }
    }
}
