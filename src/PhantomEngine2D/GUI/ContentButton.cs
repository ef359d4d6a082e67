using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using PhantomEngine2D.InputManagers;

namespace PhantomEngine2D.GUI
{
    /// <summary>
    /// A button: shows ClickedDrawable while pressed and raises Click when released over itself.
    /// A hidden button is not drawn.
    /// </summary>
    public class ContentButton : ContentElement
    {
        public event EventHandler Click;

        public GuiDrawable NormalDrawable;
        public GuiDrawable ClickedDrawable;
        public bool IsVisible = true;

        private bool m_pressed;

        protected virtual GuiDrawable CurrentDrawable
        {
            get { return m_pressed && ClickedDrawable != null ? ClickedDrawable : NormalDrawable; }
        }

        public override void Draw(SpriteBatch sprite)
        {
            if (IsVisible && CurrentDrawable != null)
            {
                CurrentDrawable.Draw(sprite, m_bounds, Color.White);
            }
        }

        /// <summary>
        /// Captures the mouse, so the release comes back here even off the button.
        /// </summary>
        public override void OnMouseDown()
        {
            m_pressed = true;
            Manager.CaptureMouse(this);
        }

        public override void OnMouseUp()
        {
            m_pressed = false;
            Manager.ReleaseMouse(this);
            if (Click != null && m_bounds.Contains(InputManager.MousePosition))
            {
                Click(this, EventArgs.Empty);
            }
        }
    }
}
