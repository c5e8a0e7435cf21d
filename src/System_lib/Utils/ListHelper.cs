/*
 * Reads text files into lists of lines, writes lists back to files and lists files in a folder by
 * wildcard masks. Reading gives an empty list for a missing or unreadable file and logs read
 * errors. The encoding-aware reader first polls the file size so that it does not read a file that
 * is still growing. Writing goes through FileHelper, which removes the old file and creates the
 * folder first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using Updater.ProgConstants;

namespace Updater.Utils
{
    class ListHelper
    {
        /// <summary>
        /// A missing file and a read error both give an empty list, so an empty result does not
        /// tell which happened.
        /// </summary>
        public static List<string> GetListFromFile(string pathToFile)
        {
            if (!File.Exists(pathToFile))
            {
                return new List<string>();
            }
            try
            {
                return new List<string>(File.ReadAllLines(pathToFile));
            }
            catch (Exception ex)
            {
                UtilHelper.SaveErrorMsg("GetListFromFile exception = " + ex.Message);
            }
            return new List<string>();
        }
     
        public static List<string> GetListFromFileWithEncoding(string pathToFile, Encoding encoding)
        {
            if (!File.Exists(pathToFile))
            {
                return new List<string>();
            }
            //ждем готовности файла после записи
            for (int i = 0; i < ProgramConstants.WaitCountForFileLength; i++)
            {
                // Stops once the size is unchanged across one delay and is non-zero. With 20
                // rounds of 100 ms this waits about two seconds at most, and an empty file uses
                // every round. The file is read afterwards whether or not it settled.
                long len1 = new FileInfo(pathToFile).Length;
                Thread.Sleep(ProgramConstants.WaitDelayInMsForFileLength);
                long len2 = new FileInfo(pathToFile).Length;
                if (len1 == len2 && len1 > 0)
                {
                    break;
                }
            }
            try
            {
                return new List<string>(File.ReadAllLines(pathToFile, encoding));
            }
            catch (Exception ex)
            {
                UtilHelper.SaveErrorMsg("GetListFromFileWithEncoding exception = " + ex.Message);
            }
            return new List<string>();
        }

        /// <summary>
        /// Replaces the file: deletes any existing one, makes sure the folder exists, then writes
        /// each item as a line using StreamWriter's default UTF-8 encoding. fullName needs a
        /// directory part, because an empty folder name fails in CheckDirExistsAndCreate. If any
        /// step fails the result is false.
        /// </summary>
        public static bool SaveListToFile(List<string> curList, string fullName)
        {
           if(!FileHelper.DelFileWithLogMsg(fullName, "SaveListToFile del file error"))
           {
               return false;
           }
            string dirName = Path.GetDirectoryName(fullName);
            if (!FileHelper.CheckDirExistsAndCreate(dirName))
            {
                return false;
            }
            try
            {
                using (TextWriter tw = new StreamWriter(fullName))
                {
                    foreach (string s in curList)
                    {
                        tw.WriteLine(s);
                    }
                }
            }
            catch (Exception ex)
            {
                UtilHelper.SaveErrorMsg("SaveListToFile ex=" + ex.Message);
                return false;
            }
           return true;
        }

        /// <summary>
        /// Returns full paths of matching files in dir_name only, in the order Directory.GetFiles
        /// gives them. A missing folder throws to the caller.
        /// </summary>
        public static List<string> GetListOfFileNamesByMask(string dir_name, string pattern)
        {
            var lResult = new List<string>();
            var search_mode = SearchOption.TopDirectoryOnly;
            string[] files_list = Directory.GetFiles(dir_name, pattern, search_mode);
            foreach (string fn in files_list)
            {
                if (!lResult.Contains(fn))
                {
                    lResult.Add(fn);
                }
            }
            return lResult;
        }

        /// <summary>
        /// patterns is a ';'-separated list such as "*.txt;*.lst". A file matching several masks
        /// appears once, and the combined list is sorted so the result does not depend on the mask
        /// order.
        /// </summary>
        public static List<string> GetListOfFilesByMask(string dir_name, string patterns, bool search_subdirectories)
        {
            List<string> lResult = new List<string>();
            string[] all_patterns = patterns.Split(new[] {';' });
            SearchOption search_mode = SearchOption.TopDirectoryOnly;
            if (search_subdirectories)
            {
                search_mode = SearchOption.AllDirectories;
            }
            foreach (string pattern in all_patterns)
            {
                string[] files_list = Directory.GetFiles(dir_name, pattern, search_mode);
                foreach (string fn in files_list)
                {
                    if (!lResult.Contains(fn))
                    {
                        lResult.Add(fn);
                    }
                }
            }
            if (lResult.Count > 0)
            {
                lResult.Sort();
            }
            return lResult;
        }

        //Получить отсортированный список файлов по маске и лимиту
        public static List<string> GetListOfFilesByMaskAndSorting(string dir_name, string strMask, int limit)
        {
            List<string> lResult = new List<string>();
            if (!Directory.Exists(dir_name))
            {
                return lResult;
            }
            DirectoryInfo dir = new DirectoryInfo(dir_name);
            FileInfo[] FileArray = dir.GetFiles(strMask);
            // Orders by creation time, oldest first. For non-string arguments
            // StringComparer.Compare falls back to IComparable, so the DateTime values themselves
            // are compared.
            Array.Sort(FileArray, (x, y) => StringComparer.OrdinalIgnoreCase.Compare(x.CreationTime, y.CreationTime));
       
            // Walks back from the newest file and collects bare file names, without folder, until
            // limit is reached. A limit of 0 or less gives an empty list.
            for (int i = FileArray.Length-1; i >= 0; i--)
            {
                if (lResult.Count >= limit)
                {
                    break;
                }
                lResult.Add(FileArray[i].Name);
            }
            return lResult;
        }
    }
}
