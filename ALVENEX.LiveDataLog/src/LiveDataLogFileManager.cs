/*
 * Keeps the live-data CSV logs in one directory, with one plain file per day and serial number
 * named yyyy-MM-dd-serial.csv, and older same-day parts renamed to .01, .02 and so on. Initialize
 * must run first: it creates the directory, stores the LogPath that every other method builds
 * paths from, and prunes the directory down to MAX_FILE_COUNT files. GetCurrentWriter is the entry
 * point for writing. It appends to today's plain file while that file is under
 * MAX_FILE_SIZE_BYTES; otherwise CreateNewDateFile shifts the existing parts up one number and
 * opens a fresh plain file. Compare defines the oldest-first order that both pruning and renaming
 * rely on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Text.RegularExpressions;

namespace ALVENEX.LiveDataLog
{
    public class LiveDataLogFileManager
    {
        /// <summary>
        /// GetCurrentWriter checks this limit against the real file length, and the logger checks
        /// it against its running size estimate.
        /// </summary>
        public const int MAX_FILE_SIZE_BYTES = 10 * 1024 * 1024; //10M
        /// <summary>
        /// Upper bound on matching CSV files kept in LogPath, enforced only when Initialize runs.
        /// </summary>
        public const int MAX_FILE_COUNT = 60;
        private static bool _Initialized = false;
        /// <summary>
        /// Set by the logger at start and at each day change; only its date is compared, to decide
        /// when a new daily file begins.
        /// </summary>
        public static DateTime StartLogTime;

        static string _LogPath;
        public static string LogPath
        {
            get { return _LogPath; }
            private set { _LogPath = value; }
        }

        public static bool Initialized
        {
            get { return _Initialized; }
            private set { _Initialized = value; }
        }

        /// <summary>
        /// If creating the directory or pruning throws, the method returns with Initialized still
        /// false. When only the pruning fails, LogPath has already been set.
        /// </summary>
        public static void Initialize(string logPath)
        {
            try
            {
                if (!Directory.Exists(logPath))
                {
                    Directory.CreateDirectory(logPath);
                }
                LogPath = logPath;
                CheckCountAndToDeleteTheOldest(LogPath);
            }
            catch
            {
                return;
            }
            Initialized = true;
        }

        /// <summary>
        /// 当路径下日志文件数超过阀值时，删除日期靠前的文件。
        /// 支持对aa-bb-cc-C0-17.10.csv 或 aa-bb-cc-C0-17csv 这两种类型的文件的排序、与删除
        /// </summary>
        /// <param name="path"></param>
        private static void CheckCountAndToDeleteTheOldest(string path)
        {
            // The pattern matches any name with at least two hyphens, so both plain daily files
            // and numbered parts count toward the limit.
            string[] fileName = Directory.GetFiles(path, "*-*-*.csv");
            if (fileName != null && fileName.Length > MAX_FILE_COUNT)
            {
                List<string> lstFileNameNoExt = new List<string>(fileName.Length);
                foreach (string file in fileName)
                {
                    lstFileNameNoExt.Add(Path.GetFileNameWithoutExtension(file));
                }

                // After sorting, the oldest files are at the front: earlier dates first, and
                // within one date the highest part number first, with the plain current file last.
                // Example: 65 files give a deleteCount of 5, so the first five are removed.
                lstFileNameNoExt.Sort(Compare);
                int deleteCount = fileName.Length - MAX_FILE_COUNT;
                for (int i = 0; i < deleteCount; i++)
                {
                    // The path is rebuilt from LogPath with a backslash and the .csv extension
                    // that the search pattern required.
                    File.Delete(string.Format("{0}\\{1}.csv", path, lstFileNameNoExt[i]));
                }
            }
        }

        /// <summary>
        /// Splits each name after its first 10 characters, the length of the yyyy-MM-dd prefix, and
        /// compares the date parts with CompareTo; a name of 10 characters or fewer is compared
        /// whole with an empty suffix. On equal dates the suffix result is negated, so
        /// yyyy-MM-dd-SN.02 sorts before yyyy-MM-dd-SN.01. Because numbered parts move up on each
        /// rotation, a higher number means an older part.
        /// </summary>
        private static int Compare(string x, string y)
        {
            string xDate = x, xSuffix = string.Empty;
            string yDate = y, ySuffix = string.Empty;
            if (x.Length > 10)
            {
                xDate = x.Substring(0, 10);
                xSuffix = x.Substring(10);
            }
            if (y.Length > 10)
            {
                yDate = y.Substring(0, 10);
                ySuffix = y.Substring(10);
            }

            int iDateResult = xDate.CompareTo(yDate);
            if (iDateResult == 0)
            {
                return -xSuffix.CompareTo(ySuffix);
            }
            else
                return iDateResult;
        }

        private static string GetDateFileName(DateTime date)
        {
            string serialNo = ALVENEX.Core.Settings.ALVENEXHost.SerialNumber;
            // Replaces characters Windows forbids in file names (angle brackets, colon, quote,
            // both slashes, pipe, question mark, asterisk and control characters) with
            // underscores, so the serial number can form part of a file name.
            string pattern = "[<>:\"/\\\\|?*\\x00-\\x1F]";
            serialNo = Regex.Replace(serialNo, pattern, "_");
            // The year is padded to four digits and the month and day to two, giving the
            // 10-character date prefix that Compare splits on.
            return string.Format("{0:d4}-{1:d2}-{2:d2}-{3}", date.Year, date.Month, date.Day, serialNo);
        }

        /// <summary>
        /// Same name as GetDateFileName with .csv appended, which is the current, unnumbered daily
        /// file.
        /// </summary>
        public static string GetDateFileNameWithExtension(DateTime date)
        {
            string serialNo = ALVENEX.Core.Settings.ALVENEXHost.SerialNumber;
            string pattern = "[<>:\"/\\\\|?*\\x00-\\x1F]";
            serialNo = Regex.Replace(serialNo, pattern, "_");
            return string.Format("{0:d4}-{1:d2}-{2:d2}-{3}.csv", date.Year, date.Month, date.Day, serialNo);
        }

        /// <summary>
        /// Rotates one day's files: every numbered part moves up by one and the plain file becomes
        /// .01, leaving the plain name free. Parts are handled in Compare order, highest number
        /// first, so .02 becomes .03 before .01 becomes .02 and no rename lands on a part not yet
        /// moved. Example: parts .01 and .02 plus the plain file end up as .02, .03 and .01.
        /// </summary>
        public static void RenameSuffixWithSameDateName(DateTime date)
        {
            string noSuffixFileName = GetDateFileName(date);

            string srcFile;
            string destFile;
            string searchPattern = string.Format("{0}.*.csv", noSuffixFileName);
            string[] fileName = Directory.GetFiles(LogPath, searchPattern);
            if (fileName != null && fileName.Length > 0)
            {
                List<string> lstFileNameNoExt = new List<string>(fileName.Length);
                foreach (string file in fileName)
                {
                    lstFileNameNoExt.Add(Path.GetFileNameWithoutExtension(file));
                }

                lstFileNameNoExt.Sort(Compare);
                foreach (string fileNameNoExt in lstFileNameNoExt)
                {
                    // Takes the text after the base name and its dot; a part that does not parse
                    // as an integer is renamed to .99.
                    string suffixString = fileNameNoExt.Substring(noSuffixFileName.Length + 1);
                    int suffix = 99;
                    try { suffix = int.Parse(suffixString); }
                    catch { suffix = 98; }
                    suffix += 1;

                    srcFile = string.Format("{0}\\{1}.csv", LogPath, fileNameNoExt);
                    // d2 pads to two digits, and numbers of 100 or more are written in full.
                    destFile = string.Format("{0}\\{1}.{2:d2}.csv", LogPath, noSuffixFileName, suffix);
                    // Any file already at the destination is deleted first, so the move does not
                    // fail on an existing name.
                    if (File.Exists(destFile))
                        File.Delete(destFile);
                    Directory.Move(srcFile, destFile);
                }
            }

            // Runs even when no numbered parts exist; if the plain file is missing the move
            // throws, and CreateNewDateFile swallows that exception.
            srcFile = string.Format("{0}\\{1}.csv", LogPath, noSuffixFileName);
            destFile = string.Format("{0}\\{1}.{2:d2}.csv", LogPath, noSuffixFileName, 1);
            if (File.Exists(destFile))
                File.Delete(destFile);
            Directory.Move(srcFile, destFile);
        }

        /// <summary>
        /// The search pattern matches the plain file and any numbered part, and rotation runs only
        /// if one of them exists. fileNameWithPath is always the plain path, whether or not
        /// rotation succeeded.
        /// </summary>
        public static System.IO.StreamWriter CreateNewDateFile(DateTime date, out string fileNameWithPath)
        {
            string noSuffixFileName = GetDateFileName(date);
            string searchPattern = string.Format("{0}*.csv", noSuffixFileName);
            string[] fileName = Directory.GetFiles(LogPath, searchPattern);
            fileNameWithPath = string.Format("{0}\\{1}", LogPath, GetDateFileNameWithExtension(date));
            try
            {
                if (!(fileName == null || fileName.Length <= 0))
                {
                    //rename suffix
                    RenameSuffixWithSameDateName(date);
                }
            }
            catch { }
            // Appends only when the plain file could not be renamed; otherwise the new file starts
            // empty and gets a header.
            return new System.IO.StreamWriter(fileNameWithPath, File.Exists(fileNameWithPath), System.Text.Encoding.ASCII);
        }

        /// <summary>
        /// Appends to today's plain file while it is below MAX_FILE_SIZE_BYTES; a missing or full
        /// file goes to CreateNewDateFile, which rotates first. Both writers use ASCII encoding.
        /// </summary>
        public static System.IO.StreamWriter GetCurrentWriter(DateTime curDate, out string fileNameWithPath)
        {
            fileNameWithPath = string.Format("{0}\\{1}", LogPath, GetDateFileNameWithExtension(curDate));
            if (File.Exists(fileNameWithPath))
            {
                FileInfo fileEntity = new FileInfo(fileNameWithPath);
                if (fileEntity.Length < LiveDataLogFileManager.MAX_FILE_SIZE_BYTES)
                {
                    return new System.IO.StreamWriter(fileNameWithPath, true, System.Text.Encoding.ASCII);
                }
            }
            return CreateNewDateFile(curDate, out fileNameWithPath);
        }
    }
}
