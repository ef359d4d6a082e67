/*
 * Adds no behaviour of its own; it passes position, frame textures and size straight to the
 * BaseObject constructor.
 */
using PhantomEngine2D.BaseObjects;

namespace MinionsPuzzleXNA.Screens.GameScreen
{
    public class KickedMinion : BaseObject
    {
        public KickedMinion (int XPos, int YPos, Microsoft.Xna.Framework.Graphics.Texture2D[] textures, int width, int height):
            base(XPos, YPos, textures, width, height)
        {

        }
    }
}
