using System;
using System.IO;
using WindowsCE;

namespace ALVENEX.Core
{
    /// <summary>
    /// Program-wide start and exit hooks: the font files of the system folder, and the exit that the
    /// main program hands in as ExitFunc (its argument: show the shell after exit).
    /// </summary>
    public static class ApplicationEx
    {
        public static Func<bool, bool> ExitFunc = null;

        /// <summary>
        /// Loads every font file of FilePath.Font into the system's font table, as the updater
        /// unloads them before it replaces the folder.
        /// </summary>
        public static void InitializeFonts()
        {
            if (!Directory.Exists(FilePath.Font))
                return;
            foreach (string file in Directory.GetFiles(FilePath.Font))
            {
                lock (CEGdi.FontResources)
                    CEGdi.FontResources.Add(file);
            }
        }

        /// <summary>
        /// Ends the program through ExitFunc; with restart the program is started again first, and
        /// the shell is not shown.
        /// </summary>
        public static bool Exit(bool restart)
        {
            if (restart)
                System.Diagnostics.Process.Start(System.Reflection.Assembly.GetEntryAssembly().Location);
            return ExitFunc != null && ExitFunc(false);
        }
    }
}
