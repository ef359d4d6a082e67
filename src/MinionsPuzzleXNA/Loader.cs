using System.Collections.Generic;
using System.IO;
using Microsoft.Xna.Framework;
using MinionsPuzzleLevelLib;

namespace MinionsPuzzleXNA
{
    /// <summary>
    /// Reads the level categories that ship with the game: category id N is the file
    /// Content/Levels/N.dat, in the layout of LevelsListSaverLoader.
    /// </summary>
    class Loader
    {
        private const string LevelsFolder = "Content/Levels/";

        public LevelsListSaverLoader LevelsListSaverLoader = new LevelsListSaverLoader();

        /// <summary>
        /// The ids 0, 1, ... up to the first one without a file.
        /// </summary>
        public List<int> GetLevelsDatsList()
        {
            List<int> ids = new List<int>();
            while (Exists(ids.Count))
            {
                ids.Add(ids.Count);
            }
            return ids;
        }

        private static bool Exists(int id)
        {
            try
            {
                TitleContainer.OpenStream(LevelsFolder + id + ".dat").Dispose();
                return true;
            }
            catch (FileNotFoundException)
            {
                return false;
            }
        }

        public MemoryStream ReadDatFile(int id)
        {
            MemoryStream ms = new MemoryStream();
            using (Stream stream = TitleContainer.OpenStream(LevelsFolder + id + ".dat"))
            {
                stream.CopyTo(ms);
            }
            ms.Position = 0;
            return ms;
        }
    }
}
