using System.Linq;

namespace PhantomEngine2D.AudioManagers
{
    /// <summary>
    /// This chooses which volume is applied when a running fade is cancelled instead of being
    /// allowed to finish.
    /// </summary>
    public enum FadeCancelOptions
    {
        /// <summary>The source volume is used when cancelling a fade, such as when the fade-out should be abandoned.</summary>
        Source,

        /// <summary>The target volume is used when cancelling a fade, such as when a fade-in should be skipped.</summary>
        Target,

        /// <summary>The audio manager's CurrentVolume property is used when cancelling a fade, such as when a
        /// new fade should begin from the current volume of a fade that is in-progress and
        /// hasn't completed yet.</summary>
        Current
    }
}
