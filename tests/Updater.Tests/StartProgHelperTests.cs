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
