/*
 * Drives the running game through a shared fixture and checks state by sampling pixel colours at
 * fixed points. It covers the song played at start and the screens shown there, then toggles the
 * sound button. It checks the music state, the saved setting and how many sound instances the
 * audio manager still has playing.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using PhantomEngine2D.AudioManagers;
using PhantomEngine2D.ScreenManager;
using Xunit;

namespace MinionsPuzzle.Tests
{
    /// <summary>
    /// The start, with its music, and the menu's sound button.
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
            // The logo, then fading out.
            Assert.Equal(GameFixture.Beige, game.ShownAtStart[0]);
            // A fading frame has no fixed colour, so only its red channel is checked, within a
            // range.
            Assert.InRange(game.ShownAtStart[1].R, 100, 140);
            // The main menu: info bottom right, sound bottom left, play in the centre.
            Assert.Equal(new[] { GameFixture.Orange, GameFixture.Orange, GameFixture.Orange, GameFixture.Beige }, game.ShownAtStart.Skip(2));
        }

        private static int PlayingSounds(AudioManager audio)
        {
            // Reads the private playingSounds list by reflection, so renaming that field makes
            // GetField return null and this line throw.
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
                // Waits for the info button to be drawn before any click.
                game.WaitFor(770, 450, GameFixture.Orange);
                Assert.True(audio.Enabled);

                // Off: the music stops and the info button's click sound is silent.
                game.Click(30, 450);
                Assert.Equal(GameFixture.Grey, game.Pixel(30, 450));
                Assert.Equal(MediaState.Stopped, MediaPlayer.State);
                // The first boolean in audio.sav must read false once sound is switched off.
                using (BinaryReader saved = new BinaryReader(IsolatedStorageFile.GetUserStoreForApplication().OpenFile("audio.sav", FileMode.Open)))
                    Assert.False(saved.ReadBoolean());
                game.Click(770, 450);
                // Zero because disabling emptied the list and PlaySound ignores calls while the
                // component is disabled.
                Assert.Equal(0, PlayingSounds(audio));
                // The info click changes the screen, so the test waits for (45, 45) to turn
                // orange, clicks it, then waits for the info button again.
                game.WaitFor(45, 45, GameFixture.Orange);
                game.Click(45, 45);
                game.WaitFor(770, 450, GameFixture.Orange);

                // On again: both are heard.
                game.Click(30, 450);
                Assert.Equal(GameFixture.Orange, game.Pixel(30, 450));
                Assert.Equal(MediaState.Playing, MediaPlayer.State);
                game.Click(770, 450);
                Assert.Equal(1, PlayingSounds(audio));
            });
        }
    }
}
