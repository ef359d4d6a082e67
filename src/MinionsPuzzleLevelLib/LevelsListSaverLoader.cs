/*
 * Packs a list of levels into one stream and back. The layout is an int32 count, then for each
 * level an int64 id, an int32 byte length and that many bytes. Loading copies each level's bytes
 * into its own new stream.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace MinionsPuzzleLevelLib
{
    public class LevelsListSaverLoader
    {
        public MemoryStream SaveToMemoryStream(List<LevelSaveData> levelSaveDatas)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms);

            writer.Write(levelSaveDatas.Count);
            writer.Flush();
            for (int i = 0; i < levelSaveDatas.Count; i++)
            {
                writer.Write(levelSaveDatas[i].LevelId);
                writer.Write((Int32)(levelSaveDatas[i].LevelData.Length));
                // ToArray copies the whole level stream, whatever its current Position.
                writer.Write(levelSaveDatas[i].LevelData.ToArray());
                writer.Flush();
            }
            writer.Flush();
            // The writer is not disposed, so the stream stays open, positioned at its end.
            return ms;
        }

        public List<LevelSaveData> LoadFromMemoryStream(MemoryStream ms)
        {
            ms.Position = 0;
            List<LevelSaveData> levelSaveDatas = new List<LevelSaveData>();

            // Disposing the reader also closes ms, so the caller cannot reuse it.
            using (
                BinaryReader reader = new BinaryReader(ms))
            {
                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    long id = reader.ReadInt64();
                    int lenth = reader.ReadInt32();
                    byte[] bytes = reader.ReadBytes(lenth);
                    MemoryStream levelms = new MemoryStream(bytes);

                    LevelSaveData levelSaveData = new LevelSaveData(levelms, id);
                    levelSaveDatas.Add(levelSaveData);
                }
            }
            return levelSaveDatas;
        }

      
    }
}
