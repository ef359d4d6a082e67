using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// What a control shows in its rectangle.
    /// </summary>
    public abstract class GuiDrawable
    {
        /// <summary>
        /// The size the drawable looks best at; a control may grow to it.
        /// </summary>
        public abstract Point PreferSize { get; }

        public abstract void Draw(SpriteBatch sprite, Rectangle rect, Color color);
    }
}
