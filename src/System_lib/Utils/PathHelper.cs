/*
 * Resolves working folders under a shared base path and creates them on demand. When creation
 * fails, it falls back to a folder under the local application data folder. UtilHelper gets its
 * log folder from here.
 */
using System;
using System.IO;

namespace Updater.Utils
{
    class PathHelper
    {
        /// <summary>
        /// Shared by all callers and empty until assigned. While it is empty, GetPathToDir produces
        /// a path relative to the current directory.
        /// </summary>
        public static string pathToBaseDir = string.Empty;

        public static string GetPathToLogs()
        {
            return GetPathToDir("UpdaterLogs");
        }

        //базовый каталог для работы
        public static string GetPathToBaseDir()
        {
            // While pathToBaseDir is still empty, creating the folder fails and this returns an
            // empty string.
            if (!FileHelper.CheckDirExistsAndCreate(pathToBaseDir))
            {
                return string.Empty;
            }
            return pathToBaseDir;
        }

        public static string GetPathToDir(string addPath)
        {
            var pathToDir = Path.Combine(pathToBaseDir, addPath);
            if (!FileHelper.CheckDirExistsAndCreate(pathToDir))
            {
                //если не получилось создать в заданном каталоге - то создаем в резервном
                pathToDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) +
                                        @"\MSCo\" + @"Updater\", addPath);
                // An empty result means neither the base location nor the fallback could be
                // created.
                if (!FileHelper.CheckDirExistsAndCreate(pathToDir))
                {
                    return string.Empty;
                }
            }
            return pathToDir;
        }

        /// <summary>
        /// LocalApplicationData\DalmeRen
        /// </summary>
        /// <returns></returns>
        public static string GetDefaultPathToDir()
        {
            string defPathToDir = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            defPathToDir = Path.Combine(defPathToDir, "DalmeRen");
            if (!FileHelper.CheckDirExistsAndCreate(defPathToDir))
            {
                return string.Empty;
            }
            return defPathToDir;
        }
    }
}
