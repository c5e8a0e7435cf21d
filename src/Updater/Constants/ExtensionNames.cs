/*
 * File extension strings shared by the program, each with its leading dot.
 * FileHelper.DelFileWithLogMsg repeats nine of these values as literals instead of using the
 * constants, so changing one here does not change that method's logging.
 */
namespace Updater.ProgConstants
{
    class ExtensionNames
    {
        public const string OtvetExtension = ".otv"; //Расширение файлов ответа
        public const string TmpFilesExtension = ".tmp";
        public const string TmpDollarFilesExtension = ".$$$";
        public const string ChParamsExtension = ".chp";
        public const string XteFilesExtension = ".xte";
        public const string TxtFilesExtension = ".txt";
        public const string LstFilesExtension = ".lst";
        public const string JpgFilesExtension = ".jpg";
        public const string CmdFilesExtension = ".cmd";
        public const string SetFilesExtension = ".set";
        public const string CsvFilesExtension = ".csv";
        public const string DllFilesExtension = ".dll";
        public const string LogFilesExtension = ".log";
        public const string NewFilesExtension = ".new";
        public const string SavFilesExtension = ".sav";
        public const string ExeFilesExtension = ".exe";
        public const string IniFilesExtension = ".ini";
        public const string ErrFilesExtension = ".err"; 
    }
}
