using System;
using System.Collections.Concurrent;
using System.IO.IsolatedStorage;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using CydeZo;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using MinionsPuzzleXNA.Screens.LevelScreen;
using PhantomEngine2D.InputManagers;
using PhantomEngine2D.ScreenManager;
using Xunit;

namespace MinionsPuzzle.Tests
{
    /// <summary>
    /// One Game1 for the whole run, on a thread of its own as the game's loop has, started with
    /// Game1's own Initialize and LoadContent. Tests run their bodies on that thread through Do and
    /// step the game by hand: each frame sets the touch, then updates the screens as Game1.Update
    /// does, with a fixed frame time.
    /// </summary>
    public sealed class GameFixture : IDisposable
    {
        // The loop of MonoGame's own Run also carries out the loads that worker threads queue for
        // this thread; a hand-stepped game has to do the same.
        private static readonly MethodInfo RunQueuedActions = typeof(Game).Assembly
            .GetType("Microsoft.Xna.Framework.Threading").GetMethod("Run", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);

        public static readonly Color Beige = new Color(240, 224, 176);
        public static readonly Color Orange = new Color(255, 140, 26);
        public static readonly Color Grey = new Color(128, 128, 128);
        public static readonly Color Yellow = new Color(250, 220, 20);
        public static readonly Color Green = new Color(48, 192, 48);
        public static readonly Color Purple = new Color(144, 64, 192);
        public static readonly Color Blue = new Color(48, 96, 224);

        private readonly BlockingCollection<Action> work = new BlockingCollection<Action>();
        private RenderTarget2D target;
        private bool pressed;
        private Point touch;

        public Game1 Game { get; private set; }

        /// <summary>
        /// The song MediaPlayer had right after the start.
        /// </summary>
        public string SongAtStart { get; private set; }

        /// <summary>
        /// What Game1's own first frames show: the centre 3.9 s and 5.25 s after the start, then,
        /// once the main menu has loaded, its info button, sound button, centre and top left corner.
        /// </summary>
        public Color[] ShownAtStart { get; private set; }

        public GameFixture()
        {
            ClearSaves();
            new Thread(() =>
            {
                foreach (Action action in work.GetConsumingEnumerable())
                    action();
            }) { IsBackground = true }.Start();
            Do(() =>
            {
                Game = new Game1();
                Game.RunOneFrame();
                SongAtStart = MediaPlayer.Queue.ActiveSong.Name;
                target = new RenderTarget2D(Game.GraphicsDevice, 800, 480);
                Frames(3900);
                Color logo = Pixel(400, 240);
                Frames(1350);
                Color fading = Pixel(400, 240);
                Frames(1300);
                StepUntil(770, 450, Orange);
                ShownAtStart = new[] { logo, fading, Pixel(770, 450), Pixel(30, 450), Pixel(400, 240), Pixel(45, 45) };
            });
        }

        /// <summary>
        /// Runs the action on the game's thread and rethrows what it throws.
        /// </summary>
        public void Do(Action action)
        {
            Update = ScreenManager.Update;
            ExceptionDispatchInfo error = null;
            using (ManualResetEventSlim done = new ManualResetEventSlim())
            {
                work.Add(() =>
                {
                    try { action(); }
                    catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
                    done.Set();
                });
                done.Wait();
            }
            if (error != null)
                error.Throw();
        }

        /// <summary>
        /// Forgets all saved progress and the sound setting.
        /// </summary>
        public static void ClearSaves()
        {
            IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            foreach (string name in store.GetFileNames("*"))
                store.DeleteFile(name);
        }

        /// <summary>
        /// What a frame updates: the screens, as in Game1.Update, unless a test sets a board of its own.
        /// </summary>
        public Action<GameTime> Update = ScreenManager.Update;

        public void Frame(double milliseconds = 16)
        {
            InputManager.Update(pressed, touch);
            Update(new GameTime(TimeSpan.Zero, TimeSpan.FromMilliseconds(milliseconds)));
            RunQueuedActions.Invoke(null, null);
        }

        public void Frames(double milliseconds)
        {
            for (double passed = 0; passed < milliseconds; passed += 16)
                Frame();
        }

        public void Press(int x, int y)
        {
            pressed = true;
            touch = new Point(x, y);
            Frame();
        }

        public void Release(int x, int y)
        {
            pressed = false;
            touch = new Point(x, y);
            Frame();
        }

        public void Click(int x, int y)
        {
            Press(x, y);
            Release(x, y);
        }

        /// <summary>
        /// A swipe across the board, then the frames its moves take.
        /// </summary>
        public void Swipe(int x1, int y1, int x2, int y2)
        {
            Press(x1, y1);
            Release(x2, y2);
            Frames(2500);
        }

        /// <summary>
        /// Steps the game until the active screen shows the colour at the point, as a player waits
        /// for a screen to load.
        /// </summary>
        public void WaitFor(int x, int y, Color color)
        {
            StepUntil(x, y, color);
            Assert.Equal(color, Pixel(x, y));
        }

        private void StepUntil(int x, int y, Color color)
        {
            for (int i = 0; i < 1000 && Pixel(x, y) != color; i++)
            {
                Thread.Sleep(10);
                Frame();
            }
        }

        /// <summary>
        /// The colour the active screen draws at a point of the 800x480 game area.
        /// </summary>
        public Color Pixel(int x, int y)
        {
            return Pixel(x, y, ScreenManager.Draw);
        }

        public Color Pixel(int x, int y, Action<GameTime> draw)
        {
            Game.GraphicsDevice.SetRenderTarget(target);
            Game.GraphicsDevice.Clear(Color.Black);
            draw(new GameTime());
            Game.GraphicsDevice.SetRenderTarget(null);
            Color[] color = new Color[1];
            target.GetData(0, new Rectangle(x, y, 1, 1), color, 0, 1);
            return color[0];
        }

        /// <summary>
        /// Opens the level screen of a category from the category screen, as a player does.
        /// </summary>
        public void OpenLevelScreen(int category)
        {
            // On its first page, whatever page a test before left it on.
            LevelScreen.LevelsShift = 0;
            ScreenManager.ActivateScreenByName("CategoryScreen");
            WaitFor(45, 45, Orange);
            // Back to the first category, then right as often as asked.
            Click(60, 240);
            for (int i = 0; i < category; i++)
                Click(730, 240);
            Click(420, 300);
            // Where the category screen has its top flag.
            WaitFor(400, 40, Beige);
        }

        /// <summary>
        /// Swipes a cell of the game screen's board of width x height cells one cell over in the
        /// direction (dx, dy).
        /// </summary>
        public void SwipeCell(int width, int height, int x, int y, int dx, int dy)
        {
            int cellWidth = 545 / width, cellHeight = 360 / height;
            int fromX = 126 + x * cellWidth + cellWidth / 2, fromY = 75 + y * cellHeight + cellHeight / 2;
            Swipe(fromX, fromY, fromX + dx * 60, fromY + dy * 60);
        }

        public void Dispose()
        {
            Do(() => Game.Dispose());
            work.CompleteAdding();
        }
    }

    [CollectionDefinition("Game")]
    public class GameCollection : ICollectionFixture<GameFixture>
    {
    }
}
