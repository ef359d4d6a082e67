using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace PhantomEngine2D.ScreenManager
{
    /// <summary>
    /// Holds every screen by name; only the active one is updated and drawn. Once Initialize has
    /// run, each activation initializes the new screen, so a screen reloads its data on each visit.
    /// </summary>
    public static class ScreenManager
    {
        private static readonly List<Screen> screens = new List<Screen>();
        private static Screen activeScreen;
        private static bool initialized;

        public static void AddScreen(Screen screen)
        {
            screens.Add(screen);
        }

        /// <summary>
        /// Called from inside a screen's Update, the switch takes effect from the next frame on;
        /// the running Update finishes on the old screen.
        /// </summary>
        public static void ActivateScreenByName(string name)
        {
            activeScreen = screens.First(screen => screen.Name == name);
            if (initialized)
            {
                activeScreen.Initialize();
            }
        }

        /// <summary>
        /// Initializes the active screen only; the others are initialized when activated.
        /// </summary>
        public static void Initialize()
        {
            activeScreen.Initialize();
            initialized = true;
        }

        public static void Update(GameTime gameTime)
        {
            activeScreen.Update(gameTime);
        }

        public static void Draw(GameTime gameTime)
        {
            activeScreen.Draw(gameTime);
        }
    }
}
