using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.Map2D
{
    /// <summary>
    /// The background tile BaseMap2D builds for each cell of its grid.
    /// </summary>
    public class BGTile : Tile
    {
        public BGTile(int X_On_Map, int Y_On_Map, Texture2D[] texture, int width, int height)
            : base(X_On_Map, Y_On_Map, texture, width, height)
        {
        }
    }
}
