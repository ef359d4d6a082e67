namespace MinionsPuzzleXNA.savers
{
    /// <summary>
    /// The saved result of one level: whether it is still locked, the best time in milliseconds
    /// and the stars won with it.
    /// </summary>
    class LevelResData
    {
        public long IdLevel;
        public bool IsBlockedLevel;
        public int TimeLevel;
        public byte Stars;

        public LevelResData(long IdLevel, bool IsBlockedLevel, int TimeLevel, byte Stars)
        {
            this.IdLevel = IdLevel;
            this.IsBlockedLevel = IsBlockedLevel;
            this.TimeLevel = TimeLevel;
            this.Stars = Stars;
        }
    }
}
