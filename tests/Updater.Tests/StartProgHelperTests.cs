using System;
using System.Diagnostics;
using System.IO;
using Updater.Utils;
using Xunit;

namespace Updater.Tests
{
    public class StartProgHelperTests : TempFolderTest
    {
        [Fact]
        public void RunProgramAndWait()
        {
            Assert.True(StartProgHelper.OpenFileByName("/bin/true", string.Empty));
            Assert.False(StartProgHelper.OpenFileByName("/bin/false", null));
            Assert.Equal(string.Empty, ReadLog("updater_errors.log"));

            Assert.False(StartProgHelper.OpenFileByName(Path.Combine(dir, "missing_prog"), string.Empty));
            Assert.Contains("missing_prog", ReadLog("updater_errors.log"));
        }

        [Fact]
        public void StartProgramFromItsFolder()
        {
            string script = Path.Combine(dir, "start.sh");
            File.WriteAllText(script, "#!/bin/sh\npwd > where.txt\n");
            File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);

            Assert.True(StartProgHelper.OpenFileByNameRetProcess(dir, "start.sh", out Process started));
            Assert.True(started.WaitForExit(5000));
            Assert.Equal(dir, File.ReadAllText(Path.Combine(dir, "where.txt")).TrimEnd('\n'));

            Assert.False(StartProgHelper.OpenFileByNameRetProcess(dir, "missing.sh", out Process missing));
            Assert.Null(missing);
            Assert.Contains("missing.sh", ReadLog("updater_errors.log"));
        }

        [Fact]
        public void ProcessIsRunningByName()
        {
            Assert.True(StartProgHelper.CheckProcessIsRunningByName(Process.GetCurrentProcess().ProcessName));
            Assert.Equal(string.Empty, ReadLog("updater_errors.log"));

            Assert.False(StartProgHelper.CheckProcessIsRunningByName("no_such_process_updater"));
            Assert.Contains("Процесс = no_such_process_updater не найден", ReadLog("updater_errors.log"));
        }

        [Fact]
        public void OnScreenKeyboardIsWindowsOnly()
        {
            Assert.False(StartProgHelper.StartOnScreenKeyboard());
            Assert.Contains("tabtip x64 not exists error", ReadLog("updater_errors.log"));
        }
    }
}
