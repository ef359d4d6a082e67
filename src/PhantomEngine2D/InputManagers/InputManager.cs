using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace PhantomEngine2D.InputManagers
{
    /// <summary>
    /// The first touch, or the left mouse button where there is no touch screen, read once a frame
    /// and given in the game's 800x480 space.
    /// </summary>
    public static class InputManager
    {
        /// <summary>
        /// The letterbox offset of the game area in the window, in window pixels.
        /// </summary>
        public static int shiftx;
        public static int shifty;

        /// <summary>
        /// Game units per window pixel.
        /// </summary>
        public static double resize = 1;

        /// <summary>
        /// True only in the frame the touch or button goes down.
        /// </summary>
        public static bool IsMouseDown;

        /// <summary>
        /// True only in the frame the touch or button is released.
        /// </summary>
        public static bool IsMouseUp;

        public static Point MousePosition;

        private static bool wasPressed;

        public static void Initialize()
        {
            wasPressed = false;
            IsMouseDown = false;
            IsMouseUp = false;
        }

        public static void Update(GameTime gameTime)
        {
            TouchCollection touches = TouchPanel.GetState();
            if (touches.Count > 0)
            {
                TouchLocation touch = touches[0];
                Update(touch.State != TouchLocationState.Released, touch.Position.ToPoint());
            }
            else
            {
                MouseState mouse = Mouse.GetState();
                Update(mouse.LeftButton == ButtonState.Pressed, mouse.Position);
            }
        }

        /// <summary>
        /// Turns the state of this frame into the press and release edges; a window point (shiftx
        /// + 10, shifty) is game point (10 * resize, 0).
        /// </summary>
        internal static void Update(bool pressed, Point windowPosition)
        {
            IsMouseDown = pressed && !wasPressed;
            IsMouseUp = !pressed && wasPressed;
            wasPressed = pressed;
            MousePosition = new Point((int)((windowPosition.X - shiftx) * resize), (int)((windowPosition.Y - shifty) * resize));
        }
    }
}
