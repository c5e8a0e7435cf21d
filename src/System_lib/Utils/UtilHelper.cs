/*
 * Appends timestamped lines to two log files in the log folder, an error log and a program log.
 * Each file is rotated once it grows past 512 KB. Each writer reports its own failures into the
 * other log through SaveLogFailure. The folder, file names and timestamps come from PathHelper and
 * DateHelper.
 */
using System;
using System.IO;

namespace Updater.Utils
{
    class UtilHelper
    {
        // Путь, состоящий вот так: UpdaterLogs\\updater_errors.log 
        public static void SaveErrorMsg(string msg)
        {
            var logMsg = "SaveErrorMsg ";
            var pathToLogs = PathHelper.GetPathToLogs();
            var nameFile = "updater_errors.log";
            var pathFile = Path.Combine(pathToLogs, nameFile);
            // Rotated name of the form ddMMyyyy_HHmmss_updater_errors.log, taken from the current
            // second. CheckMaxLogSize moves the file there only when it is over 524288 bytes.
            var newFileName = Path.Combine(pathToLogs, DateHelper.GetFullDateTime(DateHelper.DdMmYyyy_Hhmmss) + "_updater_errors.log");
            string ex = CheckMaxLogSize(pathFile, newFileName, 512 * 1024);
            if (!string.IsNullOrEmpty(ex))
            {
                // A rotation failure is reported, but the write below still goes ahead.
                SaveLogFailure(SaveLogMsg, logMsg + ex);
            }
            try
            {
                using (var file = new StreamWriter(pathFile, true))
                {
                    try
                    {
                        file.WriteLine(DateHelper.GetFullDateTime() + " : " + msg);
                    }
                    catch (Exception exc)
                    {
                        SaveLogFailure(SaveLogMsg, logMsg + exc.Message);
                    }
                    finally
                    {
                        file.Close();
                        file.Dispose();
                    }
                }
            }
            catch (Exception exc)
            {
                SaveLogFailure(SaveLogMsg, logMsg + exc.Message);
            }
        }

        public static void SaveLogMsg(string msg)
        {
            var logMsg = "SaveLogMsg ";
            var pathToLogs = PathHelper.GetPathToLogs();
            var nameFile = "updater_program.log";
            var pathFile = Path.Combine(pathToLogs, nameFile);
            // The program log rotates the same way, to ddMMyyyy_HHmmss_updater_program.log.
            var newFileName = Path.Combine(pathToLogs, DateHelper.GetFullDateTime(DateHelper.DdMmYyyy_Hhmmss) + "_updater_program") + ".log";
            string ex = CheckMaxLogSize(pathFile, newFileName, 512 * 1024);
            if (!string.IsNullOrEmpty(ex))
            {
                SaveLogFailure(SaveErrorMsg, logMsg + ex);
            }
            try
            {
                using (var file = new StreamWriter(pathFile, true))
                {
                    try
                    {
                        file.WriteLine(DateHelper.GetFullDateTime() + " : " + msg);
                    }
                    catch (Exception exc)
                    {
                        SaveLogFailure(SaveErrorMsg, logMsg + exc.Message);
                    }
                    finally
                    {
                        file.Close();
                        file.Dispose();
                    }
                }
            }
            catch (Exception exc)
            {
                SaveLogFailure(SaveErrorMsg, logMsg + exc.Message);
            }
        }

        //сбой одного лога пишем в другой, но не по кругу: иначе SaveErrorMsg и SaveLogMsg вызывают друг друга без конца
        [ThreadStatic]
        private static bool savingLogFailure;

        /// <summary>
        /// ThreadStatic makes the flag per thread, so threads do not block each other's reports.
        /// Only one hop is allowed: a failure while reporting a failure is dropped. The flag is
        /// cleared in finally even when saveMsg throws.
        /// </summary>
        private static void SaveLogFailure(Action<string> saveMsg, string msg)
        {
            if (savingLogFailure)
            {
                return;
            }
            savingLogFailure = true;
            try
            {
                saveMsg(msg);
            }
            finally
            {
                savingLogFailure = false;
            }
        }

        //размер в байтах
        public static string CheckMaxLogSize(string fullNameFile, string fullNewName, long checkFileSize)
        {
            // Renames the log only when it is strictly larger than checkFileSize, deleting any
            // older file with the target name first. Returns an empty string when nothing failed;
            // otherwise it returns the last exception text, so a failed move replaces the message
            // of a failed delete.
            string msg = string.Empty;
            if (File.Exists(fullNameFile) && new FileInfo(fullNameFile).Length > checkFileSize)
            {
                if (File.Exists(fullNewName))
                {
                    try
                    {
                        File.Delete(fullNewName);
                    }
                    catch (Exception ex)
                    {
                        msg = ex.Message;
                    }
                }
                try
                {
                    File.Move(fullNameFile, fullNewName);
                }
                catch (Exception ex)
                {
                    msg = ex.Message;
                }
            }
            return msg;
        }
    }
}
