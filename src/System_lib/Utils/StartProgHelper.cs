/*
 * Starts external programs in several ways. It can run one and wait for its exit code, start one
 * and hand back the process, bring up an on-screen keyboard chosen by OS bitness, shut the
 * computer down, or look for a running process by name. Failures are logged through
 * UtilHelper.SaveErrorMsg and reported as false.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Updater.Utils
{
    class StartProgHelper
    {
        //Запуск приложения
        public static bool OpenFileByName(string fullPathToProgToStart, string arguments)
        {
            // Blocks until the program exits, and success means exit code 0. The working directory
            // is the program's own folder.
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = fullPathToProgToStart;
            if (!string.IsNullOrEmpty(arguments))
            {
                psi.Arguments = arguments;
            }
            else
            {
                psi.Arguments = string.Empty;
            }
            psi.WorkingDirectory = Path.GetDirectoryName(fullPathToProgToStart);
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            psi.CreateNoWindow = true;
            try
            {
                var p = Process.Start(psi);
                //вывод не нужен, но его читаем, а ввод закрываем: иначе программа ждет на полном или пустом канале
                p.StandardInput.Close();
                // The read task is not awaited; it only drains the output while WaitForExit
                // blocks.
                p.StandardOutput.ReadToEndAsync();
                p.WaitForExit();
                if (p.ExitCode != 0)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                UtilHelper.SaveErrorMsg(ex.Message);
            }
            return false;
        }

        /// <summary>
        /// Запуск с возвратом процесса
        /// </summary>
        /// <param name="dirName"></param>
        /// <param name="progName"></param>
        /// <param name="curPr"></param>
        /// <returns></returns>
        public static bool OpenFileByNameRetProcess(string dirName, string progName, out Process curPr)
        {
            ProcessStartInfo psi = new ProcessStartInfo();
            psi.FileName = progName;
            psi.Arguments = string.Empty;
            psi.WorkingDirectory = dirName;
            // Shell execute without waiting, so the caller receives the Process and is responsible
            // for it. Process.Start can return null when no new process is started, and that case
            // gives false.
            psi.UseShellExecute = true;

            try
            {
                curPr = Process.Start(psi);
            }
            catch (Exception ex)
            {
                UtilHelper.SaveErrorMsg(ex.Message);
                curPr = null;
                return false;
            }
            if (curPr != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// On a 32-bit OS this starts osk.exe from the system folder; on a 64-bit OS it starts
        /// tabtip.exe from the 64-bit Common Files folder. True means only that the start call did
        /// not fail.
        /// </summary>
        public static bool StartOnScreenKeyboard()
        {
            if (!Environment.Is64BitOperatingSystem)
            {
                try
                {
                    Process.Start(new ProcessStartInfo(Environment.GetFolderPath(Environment.SpecialFolder.System) + "\\osk.exe"));
                }
                catch (Exception ex)
                {
                    UtilHelper.SaveErrorMsg("start osk error: " + ex.Message);
                    return false;
                }
            }
            else
            {
                // ProgramW6432 names the 64-bit Program Files folder even inside a 32-bit process,
                // where SpecialFolder.ProgramFiles would give the x86 folder. The fallback covers
                // the case where the variable is missing.
                string ProgramW6432 = Environment.GetEnvironmentVariable("ProgramW6432");
                if (string.IsNullOrEmpty(ProgramW6432))
                {
                    ProgramW6432 = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
                }

                string path = Path.Combine(ProgramW6432, @"Common Files\microsoft shared\ink\");
                path = Path.Combine(path, "tabtip.exe");
                if (File.Exists(path))
                {
                    try
                    {
                        // Going through Sysnative\cmd.exe lets a 32-bit process reach the real
                        // 64-bit system folder instead of the redirected one; cmd /c then launches
                        // tabtip.
                        Process.Start( Path.Combine(Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.System)).FullName,
                            "Sysnative", "cmd.exe"), "/c \"" + path + "\"");
                    }
                    catch (Exception ex)
                    {
                        UtilHelper.SaveErrorMsg("start x64 osk error: " + ex.Message);
                        return false;
                    }
                }
                else
                {
                    UtilHelper.SaveErrorMsg("tabtip x64 not exists error");
                    return false;
                }
            }
            return true;
        }

        public static bool PowerOffComputer()
        {
            // /s /t 0 powers off with no delay. True only means the command was launched.
            ProcessStartInfo startInfo = new ProcessStartInfo("shutdown", "/s /t 0");
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            try
            {
                Process.Start(startInfo);
            }
            catch (Exception ex)
            {
                UtilHelper.SaveErrorMsg("PowerOffComputer error: " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Uses exact, case-sensitive Equals against ProcessName, which carries no ".exe" suffix. A
        /// miss is written to the error log.
        /// </summary>
        public static bool CheckProcessIsRunningByName(string processName)
        {
            Process[] all = Process.GetProcesses();
            foreach (Process p in all)
            {
                if (p.ProcessName.Equals(processName))
                {
                    return true;
                }
            }
            UtilHelper.SaveErrorMsg("Процесс = " + processName + " не найден");
            return false;
        }
    }
}
