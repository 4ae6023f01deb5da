using System;
using System.Globalization;
using System.IO;
using System.Text;

namespace ALVENEX.Core.Log4Function
{
    /// <summary>
    /// Appends function log entries to a text file, one line each, in the form FunctionalLogBrowser
    /// reads: time, level, FunctionId/SubFunctionId/ResultCode as eight hex digits, name, value and
    /// unit, separated by no-break spaces.
    /// </summary>
    public class FunctionalLogger
    {
        protected static readonly object syncObject = new object();

        private string _FileName;

        public FunctionalLogger(string fileName)
        {
            _FileName = fileName;
        }

        protected FunctionalLogger()
        {
        }

        /// <summary>
        /// The file the next entry goes to.
        /// </summary>
        protected virtual string FileName
        {
            get { return _FileName; }
        }

        public static string Format(FunctionLog log)
        {
            uint ids = ((uint)log.FunctionId << 16) | ((uint)log.SubFunctionId << 8) | log.ResultCode;
            return string.Join("\u00A0", new string[]
            {
                ((DateTime)log.Datetime).ToString("yyyy-MM-dd HH:mm:ss", DateTimeFormatInfo.InvariantInfo),
                ((int)log.Level).ToString(CultureInfo.InvariantCulture),
                ids.ToString("X8"),
                log.Name ?? string.Empty,
                log.ValueText ?? string.Empty,
                log.UnitText ?? string.Empty
            });
        }

        public void LogFunc(FunctionLog log)
        {
            lock (syncObject)
            {
                string fileName = FileName;
                // The CE paths use backslashes, which Path.GetDirectoryName does not split on here.
                int slash = fileName.LastIndexOfAny(new char[] { '\\', '/' });
                if (slash > 0)
                    Directory.CreateDirectory(fileName.Substring(0, slash));
                File.AppendAllText(fileName, Format(log) + "\r\n", Encoding.UTF8);
            }
        }
    }
}
