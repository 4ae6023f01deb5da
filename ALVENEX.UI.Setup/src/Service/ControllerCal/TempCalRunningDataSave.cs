/*
 * Keeps one shared log writer, reached through the static Entity, for the PV correction run in
 * progress. InitializePVCorrect first closes any open log with its closing line, then starts a new
 * timestamped file in the TempCalRunning folder under user data. Close writes the closing time and
 * releases the file, and does nothing when no log is open.
 */
using System;
using System.IO;
using ALVENEX.Core;

namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// The log of one temperature calibration run: opened when a PV correction starts, closed when
    /// it ends.
    /// </summary>
    public class TempCalRunningDataSave
    {
        public static readonly TempCalRunningDataSave Entity = new TempCalRunningDataSave();

        public static readonly string Folder = FilePath.UserData + @"\TempCalRunning";

        private StreamWriter writer;

        public void InitializePVCorrect()
        {
            // Closing first means a second start never leaves the earlier file open or without its
            // closing line.
            Close();
            Directory.CreateDirectory(Folder);
            // File names carry the start time to the second. Two starts within the same second
            // therefore open the same name, and the new StreamWriter overwrites the file.
            writer = new StreamWriter(Folder + "\\PVCorrect_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".log");
            writer.WriteLine("PV correct started {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
        }

        public void Close()
        {
            if (writer != null)
            {
                writer.WriteLine("Closed {0:yyyy-MM-dd HH:mm:ss}", DateTime.Now);
                writer.Dispose();
                writer = null;
            }
        }
    }
}
