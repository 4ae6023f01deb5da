/*
 * Tests the diagnosis code through ExceptionManager, whose fault list is static and shared by
 * every test here: adding, finding and removing faults with the OnExceptionDiagnosed callback, a
 * registered DiagnosisItem that DiagnosisManager checks on its own, the main board power-on
 * diagnosis, and stored limits read under a culture with a comma decimal separator. The last test
 * draws the log view over a log file. Tests that touch files set the working directory to a fresh
 * temp folder and restore it and delete the folder in finally. Tests that raise faults remove them
 * or wait for them to clear before ending.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using ALVENEX.Diagnosis;
using SelreFen.Application.ExceptionV2;
using Xunit;

namespace ALVENEX.Tests
{
    public class DiagnosisTests
    {
        [Fact]
        public void ExceptionManagerLogsANewFaultOnceAndListsItWhileActive()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            DiagnosisLogger logger = new DiagnosisLogger(dir, 2, 1024, true);
            TExceptionOption option = new TExceptionOption(true, logger);
            List<TException> shown = null;
            // The callback gets the list of active faults; shown keeps the last list passed, so it
            // must drop 60001 after the Remove below.
            ExceptionManager.OnExceptionDiagnosed = list => shown = list;
            try
            {
                // The same code is added twice while it is active, so the log must still hold only
                // one line.
                ExceptionManager.Add(new TException(60001, option, true, "fan stopped", "", ""));
                ExceptionManager.Add(new TException(60001, option, true, "fan stopped", "", ""));
                Assert.Equal("fan stopped", ExceptionManager.Find(60001).Message);
                Assert.Contains(shown, e => e.ErrorCode == 60001);
                string[] lines = File.ReadAllLines(Path.Combine(dir, "log.txt"));
                Assert.Single(lines);
                // Log fields are split on the non-breaking space: the code is field 1 and the
                // message is field 2.
                string[] fields = lines[0].Split('\u00A0');
                Assert.Equal("60001", fields[1]);
                Assert.Equal("fan stopped", fields[2]);

                ExceptionManager.Remove(60001);
                Assert.Null(ExceptionManager.Find(60001));
                Assert.DoesNotContain(shown, e => e.ErrorCode == 60001);
            }
            finally
            {
                ExceptionManager.OnExceptionDiagnosed = null;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void RegisteredItemRaisesAndClearsItsFault()
        {
            bool failing = true;
            // The lambda captures failing, so setting it to false later changes what the next
            // check reports. When failing, the result carries a fault with a message and the check
            // returns false; otherwise the result is a bare TException holding only the code.
            DiagnosisItem item = new DiagnosisItem(BoardType.MainBoard, 60002, 50, i =>
            {
                i.DiagnosisResult = new SingleDiagnosisResult(failing
                    ? new TException(60002, new TExceptionOption(false), true, "low voltage")
                    : new TException(60002));
                return !failing;
            });
            DiagnosisManager.Register(new List<IDiagnosisable> { item });

            // Registering starts the checks without any further call; the fault appears and later
            // clears only through the item's result.
            Assert.True(WaitFor(() => ExceptionManager.Find(60002) != null));
            failing = false;
            Assert.True(WaitFor(() => ExceptionManager.Find(60002) == null));
        }

        [Fact]
        public void PowerOnDiagnosisClearsPassingChecksAndLogsTheBoardFaultOfAMissingCard()
        {
            string dir = Path.Combine(Path.GetTempPath(), "poweron-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string cwd = Environment.CurrentDirectory;
            // Relative paths used by the code under test, such as the log folder, now resolve
            // inside the fresh folder.
            Environment.CurrentDirectory = dir;
            try
            {
                // Without a card its size check gives no result, so a card fault held from before
                // stays and makes the board fault, which is logged; the card test passes and clears.
                ExceptionManager.Add(new TException(101, SelfTestManager.LogOption, true, "card", "", ""));
                ExceptionManager.Add(new TException(102, SelfTestManager.LogOption, true, "card", "", ""));
                MainBoardPowerOnDiagnosis.PowerOnDiagnosis();
                Assert.Null(ExceptionManager.Find(102));
                // Code 101 is still held because the card size check gives no result, and it
                // raises board fault 12.
                Assert.NotNull(ExceptionManager.Find(12));
                // The board fault's code sits between two separators in the log file.
                Assert.Contains("\u00A012\u00A0", File.ReadAllText(Path.Combine(SelfTestManager.LogDirectoryPath, "log.txt")));
            }
            finally
            {
                // 102 is not removed here because the passing card test already cleared it.
                ExceptionManager.Remove(101);
                ExceptionManager.Remove(12);
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void LimitsWithoutAStoredValueKeepTheirDefaultsUnderACommaCulture()
        {
            string dir = Path.Combine(Path.GetTempPath(), "limits-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes 4.5 as "4,5", so defaults parsed or formatted with the current culture
            // would break here.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                ALVENEX.Core.Diagnosis.DiagnosisParams.FactoryRestore(SelreFen.Application.Core.Roles.Super);
                DiagnosisParams.FactoryRestore(SelreFen.Application.Core.Roles.Super);
                // Constructing RTDDataFilter loads its static factor, which is checked below.
                new ALVENEX.Core.RTDDataFilter();
                Assert.Equal(4.5f, ALVENEX.Core.Diagnosis.DiagnosisParams.MB5VLowLimit);
                Assert.Equal(4.5f, DiagnosisParams.MB5VLowLimit);
                Assert.Equal(0.1, ALVENEX.Core.RTDDataFilter.factor);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void LogViewDrawsALogWithABlankLineInIt()
        {
            ToolkitTests.EnsureDisplay();
            string dir = Path.Combine(Path.GetTempPath(), "logview-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                // Two entries of the log with a blank line between them, newest last.
                File.WriteAllText(string.Format("{0}\\log.txt", SelfTestManager.LogDirectoryPath),
                    "2026-01-05 10:00:00\u00A0101\u00A0card\r\n\r\n2026-01-05 10:01:00\u00A012\u00A0board\r\n");
                // The test passes if the list draws without throwing; it asserts nothing about the
                // pixels.
                using (ALVENEX.UI.SmartDiagnosisCenter.ViewLogForm form = new ALVENEX.UI.SmartDiagnosisCenter.ViewLogForm("Log"))
                {
                    System.Windows.Forms.Control list = null;
                    // Only top-level controls are searched; if no ucListBox is found, list stays
                    // null and reading its Width throws.
                    foreach (System.Windows.Forms.Control c in form.Controls)
                    {
                        if (c is ALVENEX.Windows.Forms.ucListBox)
                            list = c;
                    }
                    using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(list.Width, list.Height))
                    {
                        list.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, list.Width, list.Height));
                    }
                }
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Polls up to 50 times at 100 ms, about five seconds, and then returns one last check of
        /// the condition.
        /// </summary>
        private static bool WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 50 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }
    }
}
