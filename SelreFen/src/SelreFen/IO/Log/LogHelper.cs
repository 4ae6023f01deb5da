using System;
using System.Globalization;
using System.IO;

namespace SelreFen.IO.Log
{
    /// <summary>
    /// Program log. Start opens it; from then on every Write call appends one line
    /// "yyyy-MM-dd HH:mm:ss.fff LEVEL Type message" to Log\yyyy-MM-dd.txt beside the program.
    /// Lines written before Start are dropped.
    /// </summary>
    public static class LogHelper
    {
        private static readonly object locker = new object();
        private static string logFolder = null;

        public static void Start()
        {
            string folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");
            lock (locker)
            {
                Directory.CreateDirectory(folder);
                logFolder = folder;
            }
        }

        public static void WriteDebug(Type type, string message)
        {
            Write("DEBUG", type, message);
        }

        public static void WriteInfo(Type type, string message)
        {
            Write("INFO", type, message);
        }

        public static void WriteWarn(Type type, string message)
        {
            Write("WARN", type, message);
        }

        public static void WriteError(Type type, string message)
        {
            Write("ERROR", type, message);
        }

        public static void WriteFatal(Type type, string message)
        {
            Write("FATAL", type, message);
        }

        private static void Write(string level, Type type, string message)
        {
            lock (locker)
            {
                if (logFolder == null)
                    return;
                DateTime now = DateTime.Now;
                string file = Path.Combine(logFolder, now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ".txt");
                // Logging never stops the caller: a full or removed disk only loses the line.
                try
                {
                    System.IO.File.AppendAllText(file, string.Format("{0} {1} {2} {3}{4}",
                        now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture), level,
                        type == null ? "-" : type.FullName, message, Environment.NewLine));
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }
    }
}
