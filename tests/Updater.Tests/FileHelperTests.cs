/*
 * Checks FileHelper's folder creation, single-file deletion, emptying of a folder tree and the
 * logging rules of DelFileWithLogMsg, all inside the temp base folder from TempFolderTest.
 */
using System.IO;
using Updater.Utils;
using Xunit;

namespace Updater.Tests
{
    public class FileHelperTests : TempFolderTest
    {
        [Fact]
        public void CreateFoldersAndDeleteFiles()
        {
            string tree = Path.Combine(dir, "work", "Release", "sub");
            // None of the three levels exist yet, so the whole chain has to be created.
            Assert.True(FileHelper.CheckDirExistsAndCreate(tree));
            Assert.True(Directory.Exists(tree));

            string single = Path.Combine(dir, "work", "one.dat");
            File.WriteAllText(single, "x");
            Assert.True(FileHelper.CheckFileExistsAndDelete(single));
            Assert.False(File.Exists(single));

            File.WriteAllText(Path.Combine(dir, "work", "top.dat"), "x");
            File.WriteAllText(Path.Combine(tree, "deep.dat"), "x");
            Assert.True(FileHelper.DeleteAllFilesAndDirsInDirectory(Path.Combine(dir, "work")));
            // The folder itself stays; only its files and subfolders, nested ones included, are
            // removed.
            Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(dir, "work")));
        }

        [Fact]
        public void DelFileWithLogMsgRules()
        {
            string existing = Path.Combine(dir, "old.dat");
            File.WriteAllText(existing, "x");
            Assert.True(FileHelper.DelFileWithLogMsg(existing, "test"));
            Assert.False(File.Exists(existing));

            // An empty path is the only case here that returns false.
            Assert.False(FileHelper.DelFileWithLogMsg(string.Empty, "test"));

            // A missing .TXT file still returns true and, unlike the .dat case below, writes
            // nothing to the program log.
            Assert.True(FileHelper.DelFileWithLogMsg(Path.Combine(dir, "missing.TXT"), "test"));
            Assert.Equal(string.Empty, ReadLog("updater_program.log"));

            Assert.True(FileHelper.DelFileWithLogMsg(Path.Combine(dir, "missing.dat"), "test"));
            // For other extensions a missing file is not an error: true comes back, and the
            // program log records that there was nothing to delete.
            Assert.Contains("del file not exists. No need to delete. File=" + Path.Combine(dir, "missing.dat"), ReadLog("updater_program.log"));
        }
    }
}
