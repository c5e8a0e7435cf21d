/*
 * Folder, file and naming values plus timing values shared by the program. DefPathToLogs and the
 * two log file names match literals that PathHelper and UtilHelper use directly.
 */
namespace Updater.ProgConstants
{
    class ProgramConstants
    {
        public const string DefNameProgDir = "Release"; 
        public const string DefNameUpdateDir = "Release_upd"; //папка обновлений
        public const string DefNameReleaseOldDir = "Release_old"; //старая папка Release
        public const string DefLogFileName = "updater_errors";
        public const string DefPathToLogs = "UpdaterLogs";
        public const string DefCompanyName = "DalmeRen";
        public const string DefPathToProg = "Updater";
        public const string DefNameProgramLog = "updater_program"; //имя программного лога
        public const string DefNameSrvChPathFile = "updater_pathToSrvCh";

        /// <summary>
        /// ListHelper.GetListFromFileWithEncoding polls up to 20 times at 100 ms, so it waits about
        /// two seconds at most.
        /// </summary>
        public const int WaitCountForFileLength = 20;
        public const int WaitDelayInMsForFileLength = 100;
    }
}
