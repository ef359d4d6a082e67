namespace PhantomEngine2D.AudioManagers
{
    /// <summary>
    /// The service under which the game registers its audio manager.
    /// </summary>
    public interface IAudioManager
    {
    }
}
