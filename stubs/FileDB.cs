// Stand-in for FileDB (Numeria.IO), which no package registry here serves. Written from the calls in
// src/: all files live in the one store file, a zip archive through the framework's
// System.IO.Compression, each under the Guid it was given when stored.
using System;
using System.IO;
using System.IO.Compression;

namespace Numeria.IO
{
    public class EntryInfo
    {
        public Guid ID { get; private set; }

        public EntryInfo(Guid id)
        {
            ID = id;
        }
    }

    public static class FileDB
    {
        /// <summary>
        /// An existing store is kept when ignoreIfExists is true; otherwise creating it again fails.
        /// </summary>
        public static void CreateEmptyFile(string dbFileName, bool ignoreIfExists)
        {
            if (ignoreIfExists && File.Exists(dbFileName))
                return;
            using (ZipFile.Open(dbFileName, ZipArchiveMode.Create))
            {
            }
        }

        public static EntryInfo Store(string dbFileName, string fileName)
        {
            using (var store = ZipFile.Open(dbFileName, ZipArchiveMode.Update))
            {
                var entry = new EntryInfo(Guid.NewGuid());
                store.CreateEntryFromFile(fileName, entry.ID.ToString());
                return entry;
            }
        }

        public static void Read(string dbFileName, Guid id, string outputFileName)
        {
            using (var store = ZipFile.OpenRead(dbFileName))
            {
                var entry = store.GetEntry(id.ToString());
                if (entry == null)
                    throw new FileNotFoundException("No file with this ID in " + dbFileName, id.ToString());
                entry.ExtractToFile(outputFileName, true);
            }
        }

        public static void Delete(string dbFileName, Guid id)
        {
            using (var store = ZipFile.Open(dbFileName, ZipArchiveMode.Update))
                store.GetEntry(id.ToString())?.Delete();
        }
    }
}
