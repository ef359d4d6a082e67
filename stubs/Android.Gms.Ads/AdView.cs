// Stand-in for the Google Mobile Ads banner of the Android build, which is not rebuilt here: it
// shows no ads and does nothing when paused or resumed.
namespace Android.Gms.Ads
{
    public class AdView
    {
        public void Pause()
        {
        }

        public void Resume()
        {
        }
    }
}
