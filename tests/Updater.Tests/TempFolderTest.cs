using System;
using System.IO;
using Updater.Utils;
using Xunit;

// PathHelper.pathToBaseDir is one static for all tests: none of them may run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Updater.Tests
{
    // A temp folder of the test's own, set as the base folder for the logs.
    public abstract class TempFolderTest : IDisposable
    {
        /// <summary>
        /// A new Guid per instance gives each test a folder of its own.
        /// </summary>
        protected readonly string dir = Path.Combine(Path.GetTempPath(), "updater_tests_" + Guid.NewGuid().ToString("N"));

        protected TempFolderTest()
        {
            Directory.CreateDirectory(dir);
            // The test's logs go to dir/UpdaterLogs, which ReadLog reads.
            PathHelper.pathToBaseDir = dir;
        }

        protected string ReadLog(string nameFile)
        {
            string pathFile = Path.Combine(dir, "UpdaterLogs", nameFile);
            // A log never written reads as empty, so "nothing logged" checks compare with an empty
            // string.
            return File.Exists(pathFile) ? File.ReadAllText(pathFile) : string.Empty;
        }

        public void Dispose()
        {
            // Recursive, so logs and created subfolders go too.
            Directory.Delete(dir, true);
        }
    }
}
