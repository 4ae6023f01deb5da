/*
 * Checks that, after LogHelper.Start, errors and infos are written in call order to a dated text
 * file under the binaries' Log folder.
 */
using System;
using System.IO;
using SelreFen.IO.Log;
using Xunit;

namespace ALVENEX.Tests
{
    public class LogTests
    {
        [Fact]
        public void WritesLinesToTodaysFileAfterStart()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log", DateTime.Now.ToString("yyyy-MM-dd") + ".txt");
            // A unique mark picks out this run's lines among earlier runs in the same day's file.
            string mark = Guid.NewGuid().ToString("N");
            LogHelper.Start();
            LogHelper.WriteError(typeof(LogTests), "failed " + mark);
            LogHelper.WriteInfo(typeof(LogTests), "started " + mark);

            string[] lines = Array.FindAll(File.ReadAllLines(file), l => l.Contains(mark));
            // Exactly two matches, in call order: the error first, then the info.
            Assert.Equal(2, lines.Length);
            Assert.Contains("ERROR ALVENEX.Tests.LogTests failed " + mark, lines[0]);
            Assert.Contains("INFO ALVENEX.Tests.LogTests started " + mark, lines[1]);
        }
    }
}
