/*
 * Factory methods that hand out loggers and a log browser for a given file name, so callers get
 * new instances without constructing the concrete types themselves.
 */
namespace ALVENEX.Core.Log4Function
{
    public class LogManager
    {
        public static FunctionalLogger GetLogger(string fileName)
        {
            FunctionalLogger log = new FunctionalLogger(fileName);
            return log;
        }

        /// <summary>
        /// 有通知的记录器，用于维修模式下的记录。可以通知执行记录前与记录后的提示。
        /// </summary>
        public static FunctionalLogger GetNotifyFunctionalLogger(string fileDir, int fileNum, long fileSize, bool isAppend)
        {
            // Returns the notifying subclass typed as FunctionalLogger, so callers use it through
            // the base type; each call builds a new instance.
            FunctionalLogger log = new NotifyFunctionalLogger(fileDir, fileNum, fileSize, isAppend);
            return log;
        }

        public static FunctionalLogBrowser GetLogBrowser(string fileName)
        {
            return new FunctionalLogBrowser(fileName);
        }

    }
}
