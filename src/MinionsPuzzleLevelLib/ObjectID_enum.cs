namespace MinionsPuzzleLevelLib
{
    /// <summary>
    /// stone is 100 and the members after it count up from there: portal1 is 101 and shifterRight
    /// is 107. Reordering them changes the values.
    /// </summary>
    public enum ObjectID_enum { minion1 = 1, minion2 = 2, minion3 = 3, stone = 100, portal1, portal2, portal3, rotatorLeft, rotatorright, shifterLeft, shifterRight }
}
