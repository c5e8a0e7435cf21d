/*
 * Checks how PathHelper builds the working folders from the shared base folder and the default
 * data folder. It also checks how UtilHelper writes the two log files in UpdaterLogs, moves them
 * aside when they grow too large and copes with failures. Log lines are expected as a timestamp, "
 * : " and the message, each ended by a newline.
 */
using System;
using System.IO;
using Updater.Utils;
using Xunit;

namespace Updater.Tests
{
    public class PathAndLogTests : TempFolderTest
    {
        [Fact]
        public void WorkingFolders()
        {
            // Set explicitly so the paths below are exact; every other path in these tests follows
            // from this static.
            PathHelper.pathToBaseDir = Path.Combine(dir, "base");
            Assert.Equal(Path.Combine(dir, "base"), PathHelper.GetPathToBaseDir());
            Assert.Equal(Path.Combine(dir, "base", "UpdaterLogs"), PathHelper.GetPathToLogs());
            Assert.Equal(Path.Combine(dir, "base", "Release_upd"), PathHelper.GetPathToDir("Release_upd"));
            // GetPathToDir creates the folder as well as returning its path.
            Assert.True(Directory.Exists(Path.Combine(dir, "base", "Release_upd")));

            string oldDataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            // Redirected so the default folder is created inside the temp folder; it is restored
            // in finally because environment variables are shared by the whole test process.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", dir);
            try
            {
                Assert.Equal(Path.Combine(dir, "DalmeRen"), PathHelper.GetDefaultPathToDir());
                Assert.True(Directory.Exists(Path.Combine(dir, "DalmeRen")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", oldDataHome);
            }
        }

        [Fact]
        public void ErrorAndProgramLogs()
        {
            UtilHelper.SaveErrorMsg("first error");
            UtilHelper.SaveErrorMsg("second error");
            UtilHelper.SaveLogMsg("program line");
            // Both errors land in one file in call order, and the program line goes to a separate
            // file.
            Assert.Matches(@"^\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d : first error\n.* : second error\n$", ReadLog("updater_errors.log"));
            Assert.Matches(@"^\d\d\.\d\d\.\d{4} \d\d:\d\d:\d\d : program line\n$", ReadLog("updater_program.log"));
        }

        [Fact]
        public void LogOverMaxSizeIsMovedAside()
        {
            string logs = PathHelper.GetPathToLogs();
            // One byte over 512 KiB, so the next write has to move this file aside.
            File.WriteAllText(Path.Combine(logs, "updater_program.log"), new string('x', 512 * 1024 + 1));
            UtilHelper.SaveLogMsg("after rotation");
            Assert.Matches(@"^[^\n]* : after rotation\n$", ReadLog("updater_program.log"));
            // The moved copy keeps its full size and gets a name ending in _updater_program.log,
            // while the live log restarts with just the new line.
            Assert.Equal(512 * 1024 + 1, new FileInfo(Assert.Single(Directory.GetFiles(logs, "*_updater_program.log"))).Length);

            string small = Path.Combine(logs, "small.log");
            File.WriteAllText(small, "x");
            // A one-byte file with a limit of 1 is not over it: nothing is moved and an empty
            // string comes back.
            Assert.Equal(string.Empty, UtilHelper.CheckMaxLogSize(small, Path.Combine(logs, "moved.log"), 1));
            Assert.True(File.Exists(small));
        }

        [Fact]
        public void LogFailuresNeitherEscapeNorLoop()
        {
            string logs = PathHelper.GetPathToLogs();
            // error log held by another instance: the caller still gets its false, the failure goes to the program log
            using (new FileStream(Path.Combine(logs, "updater_errors.log"), FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // The error log cannot be opened while that stream holds it, yet the call still
                // returns its normal false without an exception.
                Assert.False(StartProgHelper.CheckProcessIsRunningByName("no_such_process_updater"));
            }
            Assert.Contains(" : SaveErrorMsg ", ReadLog("updater_program.log"));

            // both logs over the limit and neither can be moved aside (their dated names are taken by folders)
            foreach (string name in new[] { "_updater_errors.log", "_updater_program.log" })
            {
                // Substring(1) strips the leading underscore to get the live log name; the
                // underscored form is the suffix of the moved-aside name.
                File.WriteAllText(Path.Combine(logs, name.Substring(1)), new string('x', 512 * 1024 + 1));
                for (int s = 0; s < 10; s++)
                {
                    // Ten seconds of dated names are taken so that the move still fails if the
                    // clock ticks while the test runs.
                    Directory.CreateDirectory(Path.Combine(logs, DateHelper.GetFullDateTimeOnDate(DateHelper.DdMmYyyy_Hhmmss, DateTime.Now.AddSeconds(s)) + name));
                }
            }
            UtilHelper.SaveErrorMsg("kept error");
            // The line is still appended to the oversized log that could not be moved, and the
            // failure is reported in the program log; the call returns, so the two loggers do not
            // keep reporting to each other.
            Assert.EndsWith(" : kept error\n", ReadLog("updater_errors.log"));
            Assert.Contains(" : SaveErrorMsg ", ReadLog("updater_program.log"));
        }
    }
}
