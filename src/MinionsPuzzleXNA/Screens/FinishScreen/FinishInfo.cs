/*
 * Static end-of-game result fields shared across screens; each value persists until overwritten.
 */
using System;


namespace MinionsPuzzleXNA.Screens.FinishScreen
{
    public static class FinishInfo
    {
        public static TimeSpan GameTime;
        public static int Moves;
        public static bool PuzzleSolvedInOneTry;

        public static bool TimeRecord;
        public static byte Stars;
    }
}
