/*
 * Wraps directory creation and file deletion so that failures are logged through UtilHelper and
 * reported as a bool rather than thrown. Callers such as ListHelper.SaveListToFile check these
 * results to stop early.
 */
using System;
using System.IO;

namespace Updater.Utils
{
    class FileHelper
    {
        /// <summary>
        /// True when the directory already exists or was just created. A failure is logged to the
        /// error log and gives false.
        /// </summary>
        public static bool CheckDirExistsAndCreate(string pathToDir)
        {
            if (Directory.Exists(pathToDir))
            {
                return true;
            }
            try
            {
                Directory.CreateDirectory(pathToDir);
            }
            catch (Exception ex)
            {
                UtilHelper.SaveErrorMsg("CheckDirExistsAndCreate: " + pathToDir + " " + ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// A missing file counts as success; only a failed delete returns false.
        /// </summary>
        public static bool CheckFileExistsAndDelete(string pathToFile)
        {
            if (File.Exists(pathToFile))
            {
                try
                {
                    File.Delete(pathToFile);
                }
                catch (Exception ex)
                {
                    UtilHelper.SaveErrorMsg("CheckFileExistsAndDelete: " + pathToFile + " " + ex.Message);
                    return false;
                }
            }
            return true;
        }

        //общая процедура для удаления файлов и папок в заданной папке
        public static bool DeleteAllFilesAndDirsInDirectory(string dirName)
        {
            string logMsg = "DeleteAllFilesAndDirsInDirectory ";
            // Empties dirName but keeps the folder itself. The files directly inside each
            // subfolder go first, then the subfolder recursively, then the top-level files. Each
            // error is logged and skipped so the rest is still removed, and any error makes the
            // result false. A missing dirName makes GetDirectories throw, which this method does
            // not catch.
            var deletedFiles = new DirectoryInfo(dirName);
            bool isEx = false;
            foreach (DirectoryInfo dr in deletedFiles.GetDirectories())
            {
                foreach (FileInfo file in dr.GetFiles())
                {
                    try
                    {
                        file.Delete();
                    }
                    catch (Exception ex)
                    {
                        UtilHelper.SaveErrorMsg(logMsg + "del files sub dir ex=" + ex.Message);
                        isEx = true;
                    }
                }
                try
                {
                    dr.Delete(true);
                }
                catch (Exception ex)
                {
                    UtilHelper.SaveErrorMsg(logMsg + "del dir ex=" + ex.Message);
                    isEx = true;
                }
            }
            foreach (FileInfo file in deletedFiles.GetFiles())
            {
                try
                {
                    file.Delete();
                }
                catch (Exception ex)
                {
                    UtilHelper.SaveErrorMsg(logMsg + "del files in main dir ex=" + ex.Message);
                    isEx = true;
                }
            }
            if (isEx)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Null or empty path returns false, and a missing file returns true. A failed delete goes
        /// to the program log, not the error log, and returns false.
        /// </summary>
        public static bool DelFileWithLogMsg(string fileFullPath, string logMsg)
        {
            if (string.IsNullOrEmpty(fileFullPath))
            {
                return false;
            }
            if (File.Exists(fileFullPath))
            {
                try
                {
                    File.Delete(fileFullPath);
                }
                catch (Exception ex)
                {
                    UtilHelper.SaveLogMsg("DelFileWithLogMsg " + logMsg + " " + fileFullPath);
                    UtilHelper.SaveLogMsg(ex.Message);
                    return false;
                }
            }
            else
            {
                // Absence is logged only for extensions outside this list, compared in lower case.
                // A path with no extension gives an empty string and is therefore logged.
                string extension = Path.GetExtension(fileFullPath).ToLower();
                if (extension != ".xte" && extension != ".txt" && extension != ".otv" && extension != ".chp" && extension != ".cmd" && extension != ".tmp" &&
                    extension != ".lst" && extension != ".err" && extension != ".jpg")
                {
                    UtilHelper.SaveLogMsg("DelFileWithLogMsg del file not exists. No need to delete. File=" + fileFullPath);
                }
            }
            return true;
        }
    }
}
