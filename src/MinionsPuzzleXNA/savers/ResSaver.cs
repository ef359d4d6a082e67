using System.IO;
using System.IO.IsolatedStorage;

namespace MinionsPuzzleXNA.savers
{
    static class ResSaver
    {
        /// <summary>
        /// Stores the results stream as those of Commons.selectedCateg, in place of any saved before.
        /// </summary>
        public static void SaveMS(MemoryStream ms)
        {
            using IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
            using (IsolatedStorageFileStream stream = store.CreateFile(ResLoader.FileName(Commons.selectedCateg)))
            {
                ms.WriteTo(stream);
            }
        }
    }
}
