/*
 * Pairs a level's serialized stream with a numeric id. ToString gives the id in the invariant
 * culture, so id 42 prints as "42".
 */
using System.Globalization;
using System.IO;

namespace MinionsPuzzleLevelLib
{
    public class LevelSaveData
    {
        public MemoryStream LevelData;
        public long LevelId;

        public LevelSaveData(MemoryStream Data, long Number)
        {
            LevelData = Data;
            LevelId = Number;
        }

        public override string ToString()
        {
            return LevelId.ToString(CultureInfo.InvariantCulture);
        }
    }
}
