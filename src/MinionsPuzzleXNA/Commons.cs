/*
 * Shared static state for the game: graphics and content services, one Random used by the
 * animations, the screen rectangle, the chosen category and level number, and the selected level's
 * data, which is null until set.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using MinionsPuzzleLevelLib;

namespace MinionsPuzzleXNA
{
    static class Commons
    {
        internal static Game Game;
        internal static ContentManager Content;
        public static GraphicsDevice GraphicsDevice;
        internal static SpriteBatch SpriteBatch;
        public static GraphicsDeviceManager GraphicsDeviceManager;
        internal static Random r = new Random();
        public static Rectangle ScreenSize;

        public static int selectedCateg = 0;
        public static int LevelNumber = 0;

        public static LevelSaveData levelSaveData=null;
    }
}
