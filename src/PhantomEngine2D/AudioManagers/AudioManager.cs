/*
 * Keeps songs and sound effects under caller-chosen names, loaded through its own content manager,
 * and plays them: songs through the single shared MediaPlayer, sounds as new instances. A name
 * must be loaded before it is played, because the play methods only look names up. Sound instances
 * are tracked so they can all be stopped together.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Media;

namespace PhantomEngine2D.AudioManagers
{
    /// <summary>
    /// Songs and sound effects by name. While the component is disabled nothing plays, and
    /// disabling it stops what is playing. A name that was never loaded plays nothing.
    /// </summary>
    public class AudioManager : GameComponent, IAudioManager
    {
        private readonly ContentManager content;
        private readonly Dictionary<string, Song> songs = new Dictionary<string, Song>();
        private readonly Dictionary<string, SoundEffect> sounds = new Dictionary<string, SoundEffect>();
        /// <summary>
        /// Holds instances started by PlaySound so StopAllSounds can reach them. Finished ones are
        /// pruned only on the next PlaySound.
        /// </summary>
        private readonly List<SoundEffectInstance> playingSounds = new List<SoundEffectInstance>();

        public AudioManager(Game game, string contentRoot) : base(game)
        {
            content = new ContentManager(game.Services, contentRoot);
        }

        /// <summary>
        /// Passes straight through to the global MediaPlayer volume, so the value is shared with
        /// any other code that uses MediaPlayer.
        /// </summary>
        public float MusicVolume
        {
            get { return MediaPlayer.Volume; }
            set { MediaPlayer.Volume = value; }
        }

        /// <summary>
        /// Applied only when an instance is created, so changing it leaves sounds that are already
        /// playing at their old volume.
        /// </summary>
        public float SoundVolume { get; set; } = 1f;

        public void LoadSong(string songName, string songPath)
        {
            // Loading under an existing name replaces that entry.
            songs[songName] = content.Load<Song>(songPath);
        }

        public void LoadSound(string soundName, string soundPath)
        {
            sounds[soundName] = content.Load<SoundEffect>(soundPath);
        }

        public void PlaySong(string songName)
        {
            PlaySong(songName, false);
        }

        public void PlaySong(string songName, bool loop)
        {
            Song song;
            if (Enabled && songs.TryGetValue(songName, out song))
            {
                // Set before Play so the repeat mode applies to the song just started. Play
                // replaces any song that is already playing.
                MediaPlayer.IsRepeating = loop;
                MediaPlayer.Play(song);
            }
        }

        public void StopSong()
        {
            MediaPlayer.Stop();
        }

        public void PlaySound(string soundName)
        {
            SoundEffect sound;
            if (Enabled && sounds.TryGetValue(soundName, out sound))
            {
                // Instances that have ended are dropped, so the list holds only what may still play.
                playingSounds.RemoveAll(instance => instance.State == SoundState.Stopped);
                // A new instance on every call lets the same effect overlap with itself.
                SoundEffectInstance playing = sound.CreateInstance();
                playing.Volume = SoundVolume;
                playing.Play();
                playingSounds.Add(playing);
            }
        }

        public void StopAllSounds()
        {
            foreach (SoundEffectInstance instance in playingSounds)
            {
                instance.Stop();
            }
            playingSounds.Clear();
        }

        protected override void OnEnabledChanged(object sender, EventArgs args)
        {
            // Enabled already holds its new value here, so this branch runs only when switching
            // off. Switching back on restarts nothing by itself.
            if (!Enabled)
            {
                StopSong();
                StopAllSounds();
            }
            base.OnEnabledChanged(sender, args);
        }
    }
}
