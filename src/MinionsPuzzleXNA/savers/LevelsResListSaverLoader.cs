using System.Collections.Generic;
using System.IO;

namespace MinionsPuzzleXNA.savers
{
    class LevelsResListSaverLoader
    {
        /// <summary>
        /// Writes an Int32 count, then for each result its Int64 level id, the blocked flag, the
        /// Int32 time and the stars byte; the reader below expects this order.
        /// </summary>
        public MemoryStream SaveToMemoryStream(List<LevelResData> levelResDatas)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms);
            writer.Write(levelResDatas.Count);
            foreach (LevelResData levelResData in levelResDatas)
            {
                writer.Write(levelResData.IdLevel);
                writer.Write(levelResData.IsBlockedLevel);
                writer.Write(levelResData.TimeLevel);
                writer.Write(levelResData.Stars);
            }
            writer.Flush();
            return ms;
        }

        public List<LevelResData> LoadFromMemoryStream(MemoryStream ms)
        {
            ms.Position = 0;
            List<LevelResData> levelResDatas = new List<LevelResData>();
            using (BinaryReader reader = new BinaryReader(ms))
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    levelResDatas.Add(new LevelResData(reader.ReadInt64(), reader.ReadBoolean(), reader.ReadInt32(), reader.ReadByte()));
                }
            }
            return levelResDatas;
        }
    }
}
