/*
 * Reads one level from a binary stream in BinaryReader's little-endian layout. The layout is an
 * int32 width, an int32 height and an int32 object count, then an int32 id, x and y for each
 * object, and finally a uint16 move count. Load rewinds a non-empty stream first, and returns
 * false without touching any field when the stream is empty.
 */
using System.Collections.Generic;
using System.IO;

namespace MinionsPuzzleLevelLib
{
    /// <summary>
    /// One placed object: its id and its grid column and row.
    /// </summary>
    public struct ObjInfoStruct
    {
        public int id;
        public int xpos;
        public int ypos;
        public ObjInfoStruct(int id, int xpos, int ypos)
            : this()
        {
            this.id = id;
            this.ypos = ypos;
            this.xpos = xpos;
        }
    }
    public class LevelDataLoader
    {
        public ushort NumMovesToFinishLevel;
        public List<ObjInfoStruct> list;
        public int x;
        public int y;
        public bool Load(MemoryStream data)
        {
            if (data.Length > 0)
            {
                list = new List<ObjInfoStruct>();
                data.Position = 0;
                BinaryReader reader = new BinaryReader(data);

                x = reader.ReadInt32();
                y = reader.ReadInt32();

                int count = reader.ReadInt32();
                for (int i = 0; i < count; i++)
                {
                    int gid = reader.ReadInt32();
                    int xpos = reader.ReadInt32();
                    int ypos = reader.ReadInt32();
                    list.Add(new ObjInfoStruct(gid, xpos, ypos));
                }

                NumMovesToFinishLevel = reader.ReadUInt16();

                return true;
            }
            return false;
        }
    }
}
