/*
 * Takes one document through storing, extraction, replacement of its file and removal. After each
 * step it compares the extracted bytes with files written into a new temporary folder.
 */
using System;
using System.IO;
using System.Linq;
using MyChurchManager.Model;
using Xunit;

namespace MyChurchManager.Tests
{
    public class DocumentTests : DatabaseTest
    {
        [Fact]
        public void DocumentFileIsStoredExtractedReplacedAndRemoved()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            string first = Path.Combine(folder, "Gemeindebrief.txt"), second = Path.Combine(folder, "Gemeindebrief2.txt"), copy = Path.Combine(folder, "copy.txt");
            File.WriteAllBytes(first, new byte[] { 1, 2, 3 });
            File.WriteAllBytes(second, new byte[] { 4, 5, 6, 7 });

            // The second argument is true here, as in the later save, so the file at first is
            // stored along with the record.
            Db.SaveDocument(new Document("Brief", "", "Info", "", first, DateTime.Now, "txt"), true);
            Document shown = Db.GetDocuments().Single();
            Db.ExtractDocument(shown, copy);
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(copy));

            // DocumentView after Browse: the new path, saved with fileChanged.
            string oldFileId = shown.GetFileID();
            shown.FileName = second;
            Db.SaveDocument(shown, true);
            Document stored = Db.GetDocuments().Single();
            // Replacing the file must give the document a new file ID. Extraction must then yield
            // the four bytes of the second file, not the three of the first.
            Assert.NotEqual(oldFileId, stored.GetFileID());
            Db.ExtractDocument(stored, copy);
            Assert.Equal(new byte[] { 4, 5, 6, 7 }, File.ReadAllBytes(copy));

            Db.RemoveDocument(stored);
            Assert.Empty(Db.GetDocuments());
            // Once the document is removed, extracting it must throw FileNotFoundException, the
            // exception FileDB.Read throws for an ID that is not in the store.
            Assert.Throws<FileNotFoundException>(() => Db.ExtractDocument(stored, copy));
            Directory.Delete(folder, true);
        }
    }
}
