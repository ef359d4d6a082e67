namespace PhantomEngine2D.AudioManagers
{
    /// <summary>
    /// The service under which the game registers its audio manager.
    /// </summary>
    public interface IAudioManager
    {
        float MusicVolume { get; set; }
        float SoundVolume { get; set; }
        void LoadSong(string songName, string songPath);
        void LoadSound(string soundName, string soundPath);
        void PlaySong(string songName);
        void PlaySong(string songName, bool loop);
        void StopSong();
        void PlaySound(string soundName);
        void StopAllSounds();
    }
}
