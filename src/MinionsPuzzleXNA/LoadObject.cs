/*
 * A concrete BaseObject that adds nothing, so the base class's frame animation and drawing can be
 * used directly.
 */
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.BaseObjects;

namespace MinionsPuzzleXNA
{
    class LoadObject : BaseObject
    {
        public LoadObject(int XPos, int YPos, Texture2D[] textures, int width, int height) : base(XPos, YPos, textures, width, height)
        {
        }
    }
}
