using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.InputManagers;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// Lays a tree of controls out in its rectangle, passes them the press and release from
    /// InputManager and draws them with its own SpriteBatch.
    /// </summary>
    public class GuiManager
    {
        private readonly Rectangle m_rect;
        private readonly SpriteBatch m_spriteBatch;
        private ContentElement m_root;
        private ContentElement m_captured;
        private bool m_invalid;

        public GuiManager(GraphicsDevice graphicsDevice, Rectangle rect)
        {
            m_rect = rect;
            m_spriteBatch = new SpriteBatch(graphicsDevice);
        }

        public ContentElement RootElement
        {
            get { return m_root; }
            set
            {
                m_root = value;
                m_invalid = true;
            }
        }

        internal void Invalidate()
        {
            m_invalid = true;
        }

        /// <summary>
        /// The captured element gets the next release wherever the pointer is.
        /// </summary>
        public void CaptureMouse(ContentElement element)
        {
            m_captured = element;
        }

        public void ReleaseMouse(ContentElement element)
        {
            if (m_captured == element)
            {
                m_captured = null;
            }
        }

        /// <summary>
        /// A press goes to the element under the pointer and a release to the captured element, if
        /// any, so a press on another screen clicks nothing here.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            Layout();
            Point position = InputManager.MousePosition;
            if (InputManager.IsMouseDown)
            {
                ContentElement pressed = m_root.HitTest(position);
                if (pressed != null)
                {
                    pressed.OnMouseDown();
                }
            }
            if (InputManager.IsMouseUp && m_captured != null)
            {
                m_captured.OnMouseUp();
            }
        }

        /// <summary>
        /// Draws the tree in a batch of its own, so it is called after the screen's batch ended.
        /// </summary>
        public void Draw(GameTime gameTime)
        {
            Layout();
            m_spriteBatch.Begin();
            m_root.Draw(m_spriteBatch);
            m_spriteBatch.End();
        }

        private void Layout()
        {
            if (m_invalid)
            {
                m_invalid = false;
                m_root.Arrange(this, m_rect);
            }
        }
    }
}
