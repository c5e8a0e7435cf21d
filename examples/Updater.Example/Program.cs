/*
 * Runs the Updater.Utils helpers once against a folder given on the command line. The folder
 * becomes the shared base folder, and a three-name list is saved in it as release_files.txt and
 * then read back. The five newest .txt files there are printed, and a timestamped line goes to the
 * program log under the base folder. A wrong argument count or a failed save exits with 1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Updater.Utils;

namespace Updater.Example
{
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("Usage: dotnet run --project examples/Updater.Example -- <folder>");
                return 1;
            }
            // Set first: the log folder and the log write further down both derive from this
            // static, and a relative argument is made absolute here.
            PathHelper.pathToBaseDir = Path.GetFullPath(args[0]);
            string listFile = Path.Combine(PathHelper.pathToBaseDir, "release_files.txt");
            var lines = new List<string> { "Updater.exe", "Updater.dll", "settings.ini" };
            if (!ListHelper.SaveListToFile(lines, listFile))
            {
                Console.WriteLine("Could not save " + listFile);
                return 1;
            }
            Console.WriteLine("Saved to " + listFile + ": " + string.Join(", ", lines));
            Console.WriteLine("Read back: " + string.Join(", ", ListHelper.GetListFromFile(listFile)));
            // Names only, newest first, at most 5; the list file just saved matches this mask too.
            var newest = ListHelper.GetListOfFilesByMaskAndSorting(PathHelper.pathToBaseDir, "*.txt", 5);
            Console.WriteLine("Newest .txt files: " + string.Join(", ", newest));
            string stamp = DateHelper.GetFullDateTime();
            Console.WriteLine("Date stamp: " + stamp);
            UtilHelper.SaveLogMsg("Example run at " + stamp + ", list saved to " + listFile);
            Console.WriteLine("Program log: " + Path.Combine(PathHelper.GetPathToLogs(), "updater_program.log"));
            return 0;
        }
    }
}
