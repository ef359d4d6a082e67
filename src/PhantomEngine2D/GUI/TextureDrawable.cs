/*
 * Draws one texture scaled to whatever rectangle it is given, tinted by the colour passed in.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// A texture stretched into the control's rectangle.
    /// </summary>
    public class TextureDrawable : GuiDrawable
    {
        private readonly Texture2D m_texture;

        public TextureDrawable(Texture2D texture)
        {
            m_texture = texture;
        }

        public override Point PreferSize
        {
            // The texture's own pixel size, so a 64×32 texture prefers (64, 32) and is drawn
            // unscaled when given that size.
            get { return new Point(m_texture.Width, m_texture.Height); }
        }

        public override void Draw(SpriteBatch sprite, Rectangle rect, Color color)
        {
            sprite.Draw(m_texture, rect, color);
        }
    }
}
