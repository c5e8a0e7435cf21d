/*
 * Covers ListHelper: saving and reading line lists, reading with a chosen encoding, and finding
 * files by one or more masks, with or without subfolders and ordered by write time. Missing files
 * and folders give empty results, and a failed save shows up as false plus an error-log line.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Updater.Utils;
using Xunit;

namespace Updater.Tests
{
    public class ListHelperTests : TempFolderTest
    {
        [Fact]
        public void SaveAndReadLineLists()
        {
            string fullName = Path.Combine(dir, "lists", "files.txt");
            // The lists folder does not exist yet, so this save has to create it; the second save
            // must replace the first line, not append to it.
            Assert.True(ListHelper.SaveListToFile(new List<string> { "old" }, fullName));
            Assert.True(ListHelper.SaveListToFile(new List<string> { "Updater.exe", "Обновление" }, fullName));
            Assert.Equal(new[] { "Updater.exe", "Обновление" }, ListHelper.GetListFromFile(fullName));

            string latin1 = Path.Combine(dir, "latin1.txt");
            // Latin-1 stores é as a single byte that is not valid UTF-8, so reading it back intact
            // shows that the given encoding is used.
            File.WriteAllLines(latin1, new[] { "café" }, Encoding.Latin1);
            Assert.Equal(new[] { "café" }, ListHelper.GetListFromFileWithEncoding(latin1, Encoding.Latin1));

            Assert.Empty(ListHelper.GetListFromFile(Path.Combine(dir, "missing.txt")));
            Assert.Empty(ListHelper.GetListFromFileWithEncoding(Path.Combine(dir, "missing.txt"), Encoding.UTF8));

            // a name that can't be written gives false and an error-log line
            Assert.False(ListHelper.SaveListToFile(new List<string> { "x" }, Path.Combine(dir, "lists")));
            Assert.Contains("SaveListToFile ex=", ReadLog("updater_errors.log"));
        }

        [Fact]
        public void FindFilesByMask()
        {
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            foreach (string name in new[] { "b.txt", "a.log", "a.txt", Path.Combine("sub", "c.txt") })
            {
                File.WriteAllText(Path.Combine(dir, name), "x");
            }

            Assert.Equal(new[] { Path.Combine(dir, "a.txt"), Path.Combine(dir, "b.txt") },
                         ListHelper.GetListOfFileNamesByMask(dir, "*.txt").ToArray().Order());
            // Masks are split on ';' and the results merged: a.txt matches both masks yet appears
            // once, and the list comes back already in name order.
            Assert.Equal(new[] { Path.Combine(dir, "a.log"), Path.Combine(dir, "a.txt"), Path.Combine(dir, "b.txt") },
                         ListHelper.GetListOfFilesByMask(dir, "*.txt;a.*", false));
            // With true, sub/c.txt in the subfolder is found as well.
            Assert.Equal(new[] { Path.Combine(dir, "a.log"), Path.Combine(dir, "a.txt"), Path.Combine(dir, "b.txt"), Path.Combine(dir, "sub", "c.txt") },
                         ListHelper.GetListOfFilesByMask(dir, "*.txt;*.log", true));
        }

        [Fact]
        public void NewestFilesFirstUpToLimit()
        {
            foreach (string name in new[] { "2.txt", "3.txt", "1.txt" })
            {
                File.WriteAllText(Path.Combine(dir, name), "x");
                // Spaces the write times apart so that their order is distinct even with coarse
                // file-system timestamps.
                Thread.Sleep(30);
            }
            // Newest first, names only: 1.txt was written last, then 3.txt, and the limit of 2
            // cuts off 2.txt.
            Assert.Equal(new[] { "1.txt", "3.txt" }, ListHelper.GetListOfFilesByMaskAndSorting(dir, "*.txt", 2));
            Assert.Empty(ListHelper.GetListOfFilesByMaskAndSorting(Path.Combine(dir, "missing"), "*.txt", 2));
        }
    }
}
