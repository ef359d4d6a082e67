using MinionsPuzzleLevelLib;

namespace MinionsPuzzleXNA
{
    /// <summary>
    /// The level ids of ObjectID_enum under the names the board uses.
    /// </summary>
    enum ObjectNumber
    {
        MinionGroup1 = ObjectID_enum.minion1,
        MinionGroup2 = ObjectID_enum.minion2,
        MinionGroup3 = ObjectID_enum.minion3,
        Stone = ObjectID_enum.stone,
        portalGroup1 = ObjectID_enum.portal1,
        portalGroup2 = ObjectID_enum.portal2,
        portalGroup3 = ObjectID_enum.portal3,
        RotateLeft = ObjectID_enum.rotatorLeft,
        RotateRight = ObjectID_enum.rotatorright,
        ShiftLeft = ObjectID_enum.shifterLeft,
        ShiftRight = ObjectID_enum.shifterRight
    }
}
