using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using MinionsPuzzleXNA;
using PhantomEngine2D.AudioManagers;
using PhantomEngine2D.Helpers;
using PhantomEngine2D.InputManagers;
using PhantomEngine2D.ScreenManager;
using Xunit;

namespace MinionsPuzzle.Tests
{
    /// <summary>
    /// The engine's screens, input, audio and loaders, as the game uses them.
    /// </summary>
    [Collection("Game")]
    public class EngineTests
    {
        private readonly GameFixture game;

        public EngineTests(GameFixture game)
        {
            this.game = game;
        }

        [Fact]
        public void StartShowsTheLogoThenTheMainMenuWithItsMusic()
        {
            Assert.Equal("backgoundSound", game.SongAtStart);
            game.Do(() =>
            {
                ScreenManager.ActivateScreenByName("LogosScreen");
                game.Frames(3900);
                Assert.Equal(GameFixture.Beige, game.Pixel(400, 240));
                game.Frames(1350);
                Assert.InRange(game.Pixel(400, 240).R, 100, 140);
                game.Frames(1300);
                // The main menu: sound bottom left, play in the centre, info bottom right.
                game.WaitFor(770, 450, GameFixture.Orange);
                Assert.Equal(GameFixture.Orange, game.Pixel(30, 450));
                Assert.Equal(GameFixture.Orange, game.Pixel(400, 240));
                Assert.Equal(GameFixture.Beige, game.Pixel(45, 45));
            });
        }

        private class CountingScreen : Screen
        {
            public int Initialized, Updated, Drawn;
            public Action OnUpdate = () => { };

            public CountingScreen(string name) : base(name)
            {
            }

            public override bool Initialize()
            {
                Initialized++;
                return true;
            }

            public override void Update(GameTime gameTime)
            {
                OnUpdate();
                Updated++;
            }

            public override void Draw(GameTime gameTime)
            {
                Drawn++;
            }
        }

        [Fact]
        public void ActivatingAScreenInitializesItAndOnlyTheActiveOneRuns()
        {
            game.Do(() =>
            {
                CountingScreen first = new CountingScreen("First"), second = new CountingScreen("Second");
                ScreenManager.AddScreen(first);
                ScreenManager.AddScreen(second);
                ScreenManager.ActivateScreenByName("First");
                Assert.Equal(1, first.Initialized);

                // A switch from inside Update lets that Update finish.
                first.OnUpdate = () => ScreenManager.ActivateScreenByName("Second");
                game.Frame();
                Assert.Equal(1, first.Updated);
                Assert.Equal(1, second.Initialized);
                game.Frame();
                ScreenManager.Draw(new GameTime());
                Assert.Equal((1, 0), (first.Updated, first.Drawn));
                Assert.Equal((1, 1), (second.Updated, second.Drawn));

                ScreenManager.ActivateScreenByName("First");
                Assert.Equal(2, first.Initialized);
            });
        }

        [Fact]
        public void TouchIsPressedAndReleasedForOneFrameInGameSpace()
        {
            try
            {
                // A 1280x720 window shows the 800x480 game 40 pixels in, at 2/3 pixel a unit.
                InputManager.shiftx = 40;
                InputManager.resize = 480.0 / 720;
                InputManager.Update(true, new Point(640, 360));
                Assert.True(InputManager.IsMouseDown);
                Assert.Equal(new Point(400, 240), InputManager.MousePosition);
                InputManager.Update(true, new Point(650, 360));
                Assert.False(InputManager.IsMouseDown || InputManager.IsMouseUp);
                InputManager.Update(false, new Point(650, 360));
                Assert.True(InputManager.IsMouseUp);
                InputManager.Update(false, new Point(650, 360));
                Assert.False(InputManager.IsMouseDown || InputManager.IsMouseUp);
            }
            finally
            {
                InputManager.shiftx = 0;
                InputManager.resize = 1;
            }
        }

        private static int PlayingSounds(AudioManager audio)
        {
            var sounds = (List<SoundEffectInstance>)typeof(AudioManager)
                .GetField("playingSounds", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(audio);
            return sounds.Count(sound => sound.State == SoundState.Playing);
        }

        [Fact]
        public void SoundButtonSwitchesMusicAndSoundsOffAndBackOn()
        {
            game.Do(() =>
            {
                AudioManager audio = (AudioManager)game.Game.Services.GetService(typeof(IAudioManager));
                ScreenManager.ActivateScreenByName("MainMenu");
                game.WaitFor(770, 450, GameFixture.Orange);
                Assert.True(audio.Enabled);

                game.Click(30, 450);
                Assert.Equal(GameFixture.Grey, game.Pixel(30, 450));
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                audio.PlaySound("stone");
                audio.PlaySong("bgmusic2");
                Assert.Equal(0, PlayingSounds(audio));
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                using (BinaryReader saved = new BinaryReader(IsolatedStorageFile.GetUserStoreForApplication().OpenFile("audio.sav", FileMode.Open)))
                    Assert.False(saved.ReadBoolean());

                game.Click(30, 450);
                Assert.Equal(GameFixture.Orange, game.Pixel(30, 450));
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                // GameScreen's shift sound is never loaded, so it plays nothing.
                audio.PlaySound("shiftRightLeft");
                Assert.Equal(0, PlayingSounds(audio));
                audio.PlaySound("stone");
                Assert.Equal(1, PlayingSounds(audio));
                audio.StopAllSounds();
                Assert.Equal(0, PlayingSounds(audio));
            });
        }

        [Fact]
        public void AnimationFramesAreLoadedByTheirNumbers()
        {
            game.Do(() =>
            {
                Texture2D[] frames = AnimationLoader.Load(Commons.Content, "Screen/LoadScreen/LoadAnimation/upload_", 10);
                Assert.Equal(Enumerable.Range(0, 10).Select(i => "Screen/LoadScreen/LoadAnimation/upload_" + i), frames.Select(frame => frame.Name));
            });
        }

        [Fact]
        public void MapDrawsItsBackgroundTileInEveryCell()
        {
            game.Do(() =>
            {
                Texture2D white = new Texture2D(game.Game.GraphicsDevice, 1, 1);
                white.SetData(new[] { Color.White });
                level board = new level(2, 2, null, white, new Rectangle(100, 100, 200, 200));
                foreach (Point cell in new[] { new Point(150, 150), new Point(250, 150), new Point(150, 250), new Point(250, 250) })
                {
                    Assert.Equal(Color.White, game.Pixel(cell.X, cell.Y, gameTime =>
                    {
                        Commons.SpriteBatch.Begin();
                        board.Draw(gameTime, Commons.SpriteBatch);
                        Commons.SpriteBatch.End();
                    }));
                }
                Assert.Equal(Color.Black, game.Pixel(50, 50, gameTime => { }));
            });
        }
    }
}
