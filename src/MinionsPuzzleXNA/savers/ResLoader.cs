using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;

namespace MinionsPuzzleXNA.savers
{
    /// <summary>
    /// Reads the saved results: those of category id N are the file resN.dat in the user's
    /// IsolatedStorage, in the layout of LevelsResListSaverLoader.
    /// </summary>
    class ResLoader
    {
        public LevelsResListSaverLoader LevelsResListSaverLoader = new LevelsResListSaverLoader();

        internal static string FileName(int id)
        {
            return "res" + id + ".dat";
        }

        /// <summary>
        /// The ids of the categories with saved results.
        /// </summary>
        public List<int> GetLevelsDatsList()
        {
            using IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            List<int> ids = new List<int>();
            foreach (string name in store.GetFileNames("res*.dat"))
            {
                ids.Add(int.Parse(name.Substring(3, name.Length - 7)));
            }
            return ids;
        }

        public MemoryStream ReadDatFile(int id)
        {
            using IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            MemoryStream ms = new MemoryStream();
            using (IsolatedStorageFileStream stream = store.OpenFile(FileName(id), FileMode.Open))
            {
                stream.CopyTo(ms);
            }
            ms.Position = 0;
            return ms;
        }
    }
}
