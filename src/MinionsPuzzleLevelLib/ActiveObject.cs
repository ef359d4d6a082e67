/*
 * A map tile that also stores the object id it was created with; LevelBase uses it for portals,
 * rotators, shifters and stones.
 */
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.Map2D;

namespace MinionsPuzzleLevelLib
{
    public class ActiveObject : Tile, IActiveObject
    {
        private int _id;

        public int Id
        {
            get { return _id; }
        }
        public ActiveObject(int X, int Y, Texture2D[] texture, int width, int height, int id) : base(X, Y, texture, width, height)
        {
            this._id = id;
        }
    }
}
