/*
 * Checks that the live data logger writes a CSV in today's name with a header and one timed row
 * per call, running in a temporary working folder.
 */
using System;
using System.IO;
using System.Linq;
using ALVENEX.Core;
using ALVENEX.LiveDataLog;
using Xunit;

namespace ALVENEX.Tests
{
    public class LiveDataLogTests
    {
        [Fact]
        public void LoggerWritesTheHeaderAndTimedRowsToTodaysCsv()
        {
            string dir = Path.Combine(Path.GetTempPath(), "livedata-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string cwd = Environment.CurrentDirectory;
            // The logger's path resolves against the working folder, so the test moves it into the
            // temporary folder and restores it in finally.
            Environment.CurrentDirectory = dir;
            try
            {
                LiveDataLogger.Initialize(FilePath.LiveDataLogFilePath);
                LiveDataLogger.Log("25.000", "True");
                // Uninitialize comes before the file is read, so the row has been written out.
                LiveDataLogger.Uninitialize();

                // Without the path library a CE path is one file name in the working folder.
                string file = Directory.GetFiles(dir, "*" + DateTime.Now.ToString("yyyy-MM-dd") + "*.csv", SearchOption.AllDirectories).Single();
                string[] lines = File.ReadAllLines(file);
                Assert.StartsWith("Time,ControlReference,ControlStatus,", lines[0]);
                // Each data row is the time as HH:mm:ss followed by the logged values as given.
                Assert.Contains(lines.Skip(1), l => System.Text.RegularExpressions.Regex.IsMatch(l, @"^\d\d:\d\d:\d\d,25\.000,True$"));
            }
            finally
            {
                // Restored before the delete, because the folder cannot be removed while it is the
                // working folder.
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }
    }
}
