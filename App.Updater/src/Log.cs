/*
 * Appends timestamped, tagged text lines to a log file inside a Log folder, which the constructors
 * create if it does not exist. A static Entity holds one shared instance. It is created on first
 * use with the default date-named file unless Initial or the setter replaces it first. The static
 * WriteLine forwards to that instance's WriteLine2.
 */
using System;
using System.IO;
using System.Reflection;

namespace App.Updater
{
    public class Log
    {
        #region construct and destruct
        /// <summary>
        /// 构造函数
        /// </summary>
        public Log()
            : this(String.Format("{0}\\Log\\{1}.txt", Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase), System.DateTime.Now.ToString("yyyy-MM-dd")))
        {

        }

        private string _fileName = string.Empty;
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="fileName"></param>
        public Log(string fileName)
        {
            // The Log folder created here is always the one beside the executing assembly,
            // whatever folder fileName itself points to.
            if (!Directory.Exists(String.Format("{0}\\Log", Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase))))
            {
                Directory.CreateDirectory(String.Format("{0}\\Log", Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase)));
            }

            _fileName = fileName;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public Log(string directory, string fileName)
        {
            if (!Directory.Exists(String.Format("{0}\\Log", directory)))
            {
                Directory.CreateDirectory(String.Format("{0}\\Log", directory));
            }

            // A null, empty or whitespace-only name falls back to a file named after the current
            // UTC date in yyyy-MM-dd form with a .txt extension.
            if (fileName != null && fileName.Trim() != String.Empty)
            {
                _fileName = String.Format("{0}\\Log\\{1}", directory, fileName);
            }
            else
            {
                _fileName = String.Format("{0}\\Log\\{1}.txt", directory, System.DateTime.UtcNow.ToString("yyyy-MM-dd"));
            }
        }
        #endregion

        #region methods
        public void WriteLine2(string tag, string text)
        {
            try
            {
                // The file is opened in append mode and closed again for every line. Any
                // exception, such as an I/O failure, is swallowed and that line is lost.
                using (StreamWriter sw = new StreamWriter(_fileName, true))
                {
                    // Each line is the UTC time as HH:mm:ss, six spaces, the tag, three spaces,
                    // then the text.
                    sw.WriteLine(String.Format("{0}      {1}   {2}", System.DateTime.UtcNow.ToString("HH:mm:ss"), tag, text));
                }
            }
            catch
            {

            }
        }
        #endregion

        #region initial
        private static Log entity = null;
        public static Log Entity
        {
            get
            {
                if (entity == null) entity = new Log();
                return entity;
            }
            set { entity = value; }
        }

        public static void Initial(string Path)
        {
            // Passing null as the file name makes the shared instance write to a UTC-dated .txt
            // file in Path\Log.
            Entity = new Log(Path, null);
        }
        #endregion

        #region methods2
        public static void WriteLine(string tag, string text)
        {
            Entity.WriteLine2(tag, text);
        }
        #endregion
    }
}
