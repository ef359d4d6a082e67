using System;
using Android.Gms.Ads;

namespace CydeZo
{
    /// <summary>
    /// The start of the game. The screens pause the ad banner in the menus and resume it on the
    /// level and game screens.
    /// </summary>
    public static class Activity1
    {
        private static readonly AdView adView = new AdView();

        public static void AddsPause()
        {
            adView.Pause();
        }

        public static void AddsResume()
        {
            adView.Resume();
        }

        [STAThread]
        static void Main()
        {
            using (Game1 game = new Game1())
            {
                game.Run();
            }
        }
    }
}
