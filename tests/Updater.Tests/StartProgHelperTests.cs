/*
 * Runs StartProgHelper against real executables and small shell scripts written into the temp
 * folder, so it needs /bin/true, /bin/false and /bin/sh. It checks exit codes, the working folder
 * of a started program, finding processes by name, and that the Windows-only keyboard start fails
 * with a log line. The power-off test puts a stub named shutdown first on PATH and proves it is
 * the one that will be resolved before anything is started.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Updater.Utils;
using Xunit;

namespace Updater.Tests
{
    public class StartProgHelperTests : TempFolderTest
    {
        [Fact]
        public void RunProgramAndWait()
        {
            // OpenFileByName waits for the program: exit code 0 gives true and a non-zero code
            // gives false, neither being logged as an error; null arguments are accepted.
            Assert.True(StartProgHelper.OpenFileByName("/bin/true", string.Empty));
            Assert.False(StartProgHelper.OpenFileByName("/bin/false", null));
            Assert.Equal(string.Empty, ReadLog("updater_errors.log"));

            // A program that cannot be started gives false and an error line that names it.
            Assert.False(StartProgHelper.OpenFileByName(Path.Combine(dir, "missing_prog"), string.Empty));
            Assert.Contains("missing_prog", ReadLog("updater_errors.log"));

            // a program that reads its input and writes much output still ends, and its exit code is seen
            string chatty = Path.Combine(dir, "chatty.sh");
            // The script waits for one input line, then writes 200000 bytes, more than the default
            // 64 KiB Linux pipe buffer.
            File.WriteAllText(chatty, "#!/bin/sh\nread line\nhead -c 200000 /dev/zero\n");
            // Without the execute bit the script could not be started.
            File.SetUnixFileMode(chatty, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
            // Runs on another task so that a hang fails the 10-second wait instead of blocking the
            // test run.
            var run = Task.Run(() => StartProgHelper.OpenFileByName(chatty, string.Empty));
            Assert.True(run.Wait(10000));
            Assert.True(run.Result);
        }

        [Fact]
        public void StartProgramFromItsFolder()
        {
            string script = Path.Combine(dir, "start.sh");
            File.WriteAllText(script, "#!/bin/sh\npwd > where.txt\n");
            File.SetUnixFileMode(script, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);

            // The script writes pwd to a relative file, so where.txt lands in, and records, the
            // working folder the helper gave it.
            Assert.True(StartProgHelper.OpenFileByNameRetProcess(dir, "start.sh", out Process started));
            Assert.True(started.WaitForExit(5000));
            // TrimEnd removes the newline pwd adds; the path must equal the program's own folder.
            Assert.Equal(dir, File.ReadAllText(Path.Combine(dir, "where.txt")).TrimEnd('\n'));

            Assert.False(StartProgHelper.OpenFileByNameRetProcess(dir, "missing.sh", out Process missing));
            // On failure the out process is null, so callers must check the bool before using it.
            Assert.Null(missing);
            Assert.Contains("missing.sh", ReadLog("updater_errors.log"));
        }

        [Fact]
        public void ProcessIsRunningByName()
        {
            // The test host itself is running under this name, so the result must be true with
            // nothing logged.
            Assert.True(StartProgHelper.CheckProcessIsRunningByName(Process.GetCurrentProcess().ProcessName));
            Assert.Equal(string.Empty, ReadLog("updater_errors.log"));

            Assert.False(StartProgHelper.CheckProcessIsRunningByName("no_such_process_updater"));
            // The logged message says the named process was not found.
            Assert.Contains("Процесс = no_such_process_updater не найден", ReadLog("updater_errors.log"));
        }

        [Fact]
        public void PowerOffComputerReachesOnlyTheStub()
        {
            string root = AppContext.BaseDirectory;
            // Walks up from the test binaries to the folder holding Updater.slnx, where the stubs
            // folder lives.
            while (root != null && !File.Exists(Path.Combine(root, "Updater.slnx")))
            {
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            }
            Assert.NotNull(root);
            string stub = Path.Combine(root, "stubs", "shutdown");
            string oldPath = Environment.GetEnvironmentVariable("PATH");
            string log = Path.Combine(Directory.GetCurrentDirectory(), "shutdown.log");
            // The stub's folder goes first on PATH; oldPath is restored in finally because PATH is
            // process-wide.
            Environment.SetEnvironmentVariable("PATH", Path.GetDirectoryName(stub) + Path.PathSeparator + oldPath);
            try
            {
                // The real shutdown must never answer: check what Process.Start resolves before calling anything
                // (the program's own folder, the current folder, then PATH).
                string found = new[] { Path.GetDirectoryName(Environment.ProcessPath), Directory.GetCurrentDirectory() }
                    .Concat(Environment.GetEnvironmentVariable("PATH").Split(Path.PathSeparator))
                    .Select(d => Path.Combine(d, "shutdown"))
                    .FirstOrDefault(p => File.Exists(p) && (File.GetUnixFileMode(p) & (UnixFileMode.UserExecute | UnixFileMode.GroupExecute | UnixFileMode.OtherExecute)) != 0);
                // If an earlier candidate folder held an executable shutdown, the test stops here,
                // before anything is started.
                Assert.Equal(stub, found);

                // The return value is checked first, then the log is polled for up to 5 seconds
                // because the stub's line may appear only after the call returns.
                Assert.True(StartProgHelper.PowerOffComputer());
                var watch = Stopwatch.StartNew();
                while (!(File.Exists(log) && File.ReadAllText(log).Contains("power off requested: /s /t 0")) && watch.ElapsedMilliseconds < 5000)
                {
                    Thread.Sleep(50);
                }
                Assert.Contains("power off requested: /s /t 0\n", File.ReadAllText(log));
            }
            finally
            {
                // The stub's log sits in the current folder, outside the temp folder that
                // TempFolderTest removes, so it is deleted here.
                File.Delete(log);
                Environment.SetEnvironmentVariable("PATH", oldPath);
            }
        }

        [Fact]
        public void OnScreenKeyboardIsWindowsOnly()
        {
            // Off Windows this is expected to return false and log the missing program rather than
            // throw.
            Assert.False(StartProgHelper.StartOnScreenKeyboard());
            Assert.Contains("tabtip x64 not exists error", ReadLog("updater_errors.log"));
        }
    }
}
