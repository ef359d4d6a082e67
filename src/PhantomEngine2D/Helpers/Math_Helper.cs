using System;
using Microsoft.Xna.Framework;

namespace PhantomEngine2D.Helpers
{
    public static class Math_Helper
    {
        /// <summary>
        /// The direction from one point to another in degrees from 0 up to 360, with 0 pointing up
        /// the screen and growing clockwise: right is 90, down 180, left 270.
        /// </summary>
        public static double GetAngleInDegrees_360_withZeroAt12Oclock(Vector2 from, Vector2 to)
        {
            // Screen y grows downwards, so up is -y.
            double angle = Math.Atan2(to.X - from.X, from.Y - to.Y) * 180 / Math.PI;
            return angle < 0 ? angle + 360 : angle;
        }
    }
}
