/*
 * Exercises the documenting layer end to end. Instruments, tasks and results are serialized with
 * protobuf-net into blobs, loaded and stored through SCPIManager, then counted, searched and read
 * back. Other tests build running-point lists, drive the two-instrument test method and the task
 * detail form through reflection, and save runs with SaveInfoForm. Every test works on the
 * database opened by the static constructor, so counts are compared against a reading taken first.
 * Several tests make a fresh temporary folder current and restore the working folder in a finally
 * block, because Environment.CurrentDirectory is process-wide and the code under test writes files
 * under it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.Documenting.DIErrors;
using ALVENEX.Documenting.Instruments;
using ALVENEX.UI.Documenting.Common;
using ALVENEX.UI.Documenting.Test;
using ALVENEX.UI.Documenting.Tasks;
using ALVENEX.UI.Documenting.Tasks.TaskDetail;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Serialization;
using ALVENEX.Documenting.Serialization.DIInstruments;
using ALVENEX.Documenting.Serialization.DIResults;
using ALVENEX.Documenting.Serialization.DITasks;
using ALVENEX.Documenting.Serialization.DITxFunctions;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.TxFunctions;
using ALVENEX.Documenting.Types;
using ALVENEX.SCPI;
using ProtoBuf;
using SelreFen.Application.Core;
using Xunit;

namespace ALVENEX.Tests
{
    /// <summary>
    /// xUnit runs the tests of one class one after another, which keeps the working-folder switches
    /// in different tests from overlapping.
    /// </summary>
    public class DocumentingTests
    {
        /// <summary>
        /// The task database is one file in the working folder (a CE path without the path library);
        /// an empty file is an empty database, and being there spares the folder Mono cannot split.
        /// The connection, once open, stays on it for the other tests.
        /// </summary>
        static DocumentingTests()
        {
            // A folder named by a new GUID keeps each run from meeting a database file left by an
            // earlier one.
            string dir = Path.Combine(Path.GetTempPath(), "documenting-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string cwd = Environment.CurrentDirectory;
            // The file is written and first opened while the temporary folder is current, so a
            // relative path resolves there.
            Environment.CurrentDirectory = dir;
            try
            {
                // An empty byte array makes the file exist with no content before the manager
                // first touches it.
                File.WriteAllBytes(FilePath.Profiles + @"\task\TaskData.db", new byte[0]);
                // The first call into SCPIManager opens the database; it must come before the
                // working folder is restored, and the count it returns is ignored.
                SCPIManager.GetInstrumentCount();
            }
            finally
            {
                // Restoring in finally brings back the original working folder even when the write
                // or the open throws.
                Environment.CurrentDirectory = cwd;
            }
        }

        /// <summary>
        /// Round-trips an RTD instrument through a blob into storage, then checks listing,
        /// serial-number counting, class and wiring, the error judgement and deletion.
        /// </summary>
        [Fact]
        public void InstrumentSentAsBlobIsStoredListedAndJudgesItsErrors()
        {
            // One range object is used as both the input and the output info.
            DIRange range = new DIRange(IOType.Temperature, 0, 100, 2, 6, 0.01, new DIUnit(TemperatureUnit.C.Id, "C", "C", "C", DIUnitType.Temperature));
            DIInstrumentRTD sent = new DIInstrumentRTD()
            {
                Id = Guid.NewGuid(), Name = "PT-7", SN = "A123", Category = InstrumentCategory.RTD, CreationFlag = CreationFlag.Remote,
                InputInfo = range, OutputInfo = range, XferFunction = new DIXferFunction(XferFunType.Linear),
                ErrorDataInfo = new DITErrorDataInfo() { Id = Guid.NewGuid(), Mode = ErrorMode.Output, SegmentErrorStrs = new[] { "± 0.5%FS C" } },
                CreateTime = new DateTime(2026, 1, 2, 3, 4, 5), UpdateTime = new DateTime(2026, 1, 2, 3, 4, 5),
                SensorInfo = new DIRTDSensorInfo() { Name = "Pt100", R0 = 100 }, RTDWiredType = Wire.Four,
            };
            // Serializer is protobuf-net; the bytes are what LoadDIInstrument receives, together
            // with the class name as a string.
            MemoryStream blob = new MemoryStream();
            Serializer.Serialize(blob, sent);

            // The count is read first because earlier tests may already have stored instruments.
            int before = SCPIManager.GetInstrumentCount();
            DIInstrument received = SCPIManager.LoadDIInstrument("DIInstrumentRTD", blob.ToArray());
            SCPIManager.AddInstrument(received);

            Assert.Equal(before + 1, SCPIManager.GetInstrumentCount());
            // The new header is matched by id, name and category within the first page of ten.
            Assert.Contains(SCPIManager.LoadInstrumentHeaders(0, 10), h => h.Id == sent.Id && h.Name == "PT-7" && h.Category == InstrumentCategory.RTD);
            // The condition is a JSON object whose Sn key filters by serial number; exactly one
            // stored instrument must carry A123.
            Assert.Equal(1, SCPIManager.GetInstrumentCountByCandition("{\"Sn\":\"A123\"}"));

            // Assert.IsType checks the exact class, so the loaded object must be a DIInstrumentRTD
            // and not only a base type.
            DIInstrumentRTD loaded = Assert.IsType<DIInstrumentRTD>(SCPIManager.LoadInstrument(sent.Id));
            Assert.Equal(Wire.Four, loaded.RTDWiredType);
            // 0.5 % of a 100 C span allows 0.5 C: 50.4 C read at 50 C passes, 50.6 C does not.
            TInstrument instrument = loaded;
            // The third argument compares to six decimal places.
            Assert.Equal(0.5, instrument.ErrorInfo.MaxTolerance.Value, 6);
            // Only the third TValue differs between this call and the next, so it alone moves the
            // result across the tolerance.
            Assert.False(instrument.ErrorInfo.CalculateError(new TValue(50, 2), new TValue(50, 2), new TValue(50.4, 2)).IsOver);
            Assert.True(instrument.ErrorInfo.CalculateError(new TValue(50, 2), new TValue(50, 2), new TValue(50.6, 2)).IsOver);

            // DeleteInstruments takes ids as strings; afterwards IsInstrumentExit must report the
            // instrument gone.
            SCPIManager.DeleteInstruments(new[] { sent.Id.ToString() });
            Assert.False(SCPIManager.IsInstrumentExit(sent.Id));
        }

        /// <summary>
        /// Round-trips a task blob and checks that it is found by part of its name with its serial
        /// number and by device name, and that its points and stability tolerance survive.
        /// </summary>
        [Fact]
        public void TaskSentAsBlobKeepsItsTestPointsAndIsFoundByName()
        {
            // The second argument, 2, is read back below as Repeats; the list holds the
            // first-stroke test points 0 and 50.5, each with one decimal.
            TProcessTestSettings process = new TProcessTestSettings(ProcessMode.UpDown, 2, 60, 3, 5,
                new List<TPoint>() { new TPoint(Guid.NewGuid(), new TValue(0, 1)), new TPoint(Guid.NewGuid(), new TValue(50.5, 1)) });
            // The creation flag is passed as a ushort; PT-9 and B77 are later searched as
            // DeviceName and DeviceSN.
            DITask sent = new DITask(Guid.NewGuid(), (ushort)CreationFlag.Remote, "Oven probe", "", DateTime.Now, DateTime.Now, false,
                "PT-9", "B77", Guid.NewGuid().ToString(), InstrumentCategory.RTD);
            sent.TestInfo = new TTestInfo(process, new TStandardSettings() { ControllerStabilityTolerance = 0.05 });
            MemoryStream blob = new MemoryStream();
            Serializer.Serialize(blob, sent);

            // Loading and adding are chained, so the only input is the blob.
            SCPIManager.AddTask(SCPIManager.LoadDITask(blob.ToArray()));

            Assert.True(SCPIManager.IsTaskExit(sent.Id));
            // Name probe matches the stored Oven probe, so the name condition matches part of a
            // name; together with DeviceSN B77 exactly one task must fit.
            Assert.Equal(1, SCPIManager.GetTaskCountByCandition("{\"Name\":\"probe\",\"DeviceSN\":\"B77\"}"));
            Assert.Contains(SCPIManager.LoadTaskSearchPage(10, 1, "{\"DeviceName\":\"PT-9\"}"), t => t.Id == sent.Id);
            TTestInfo loaded = SCPIManager.LoadTask(sent.Id).TestInfo;
            Assert.Equal(2, loaded.ProcessSetting.Repeats);
            // TValue.ToString keeps the decimals given at construction: one decimal yields 0.0 and
            // 50.5.
            Assert.Equal(new[] { "0.0", "50.5" }, loaded.ProcessSetting.FirstTestPoints.ConvertAll(p => p.SetValue.ToString()));
            Assert.Equal(0.05, loaded.StandardSettings.ControllerStabilityTolerance);
        }

        /// <summary>
        /// Stores an instrument and a task through the data-access tables, edits a set point, and
        /// checks both the update and what a deleted instrument leaves in the task.
        /// </summary>
        [Fact]
        public void EditedTaskKeepsItsInstrumentsAndOneDeletedLeavesItsPlace()
        {
            DIRange range = new DIRange(IOType.Temperature, 0, 100, 2, 6, 0.1, new DIUnit(TemperatureUnit.C.Id, "C", "C", "C", DIUnitType.Temperature));
            // Sensor type P50_385 with R0 50 is the detail checked after reload.
            TInstrument rtd = new DIInstrumentRTD()
            {
                Id = Guid.NewGuid(), Name = "PT-A", SN = "S1", Category = InstrumentCategory.RTD, InputInfo = range, OutputInfo = range,
                XferFunction = new DIXferFunction(XferFunType.Linear), SensorInfo = new DIRTDSensorInfo() { SensorType = RTDSensorType.P50_385, R0 = 50 },
                ErrorDataInfo = new DITErrorDataInfo() { Id = Guid.NewGuid(), SegmentErrorStrs = new[] { "± 0.2 C" } },
            };
            // The instrument is stored before the task that lists it; its later deletion is then
            // seen through that task.
            ALVENEX.Documenting.DataAccess.TableInstruments.Add(rtd);
            List<TPoint> points = new List<TPoint>() { new TPoint(Guid.NewGuid(), new TValue(20, 2)), new TPoint(Guid.NewGuid(), new TValue(50, 2)) };
            TTask task = new TTask("CAL", "", new TTestInfo(new TProcessTestSettings(ProcessMode.Up, 1, 60, 1, 1, points), new TStandardSettings()),
                new List<TInstrument>() { rtd });
            ALVENEX.Documenting.DataAccess.TableTasks.Add(task);
            // The edit is made through the list passed to the task; the reload below expects 20.00
            // and 60.00, so Update must write the changed second point.
            points[1].SetValue = new TValue(60, 2);
            ALVENEX.Documenting.TaskManager.Update(task);

            TTask loaded = ALVENEX.Documenting.DataAccess.TableTasks.Load(task.Id);
            Assert.Equal(new[] { "20.00", "60.00" }, loaded.TestInfo.ProcessSetting.FirstTestPoints.ConvertAll(p => p.SetValue.ToString()));
            // After reload the instrument comes back as RTDInstrument and still carries P50_385.
            Assert.Equal(RTDSensorType.P50_385, Assert.IsType<RTDInstrument>(loaded.Instruments[0]).SensorInfo.SensorType);

            // The instrument is removed from its table while the task still lists its id.
            SCPIManager.DeleteInstruments(new[] { rtd.Id.ToString() });
            loaded = ALVENEX.Documenting.DataAccess.TableTasks.Load(task.Id);
            // The task's first slot now holds an EmptyInstrument with the same id, so the slot is
            // kept rather than removed.
            Assert.Equal(rtd.Id, Assert.IsType<EmptyInstrument>(loaded.Instruments[0]).Id);
            ALVENEX.Documenting.TaskManager.Delete(task.Id);
            Assert.False(SCPIManager.IsTaskExit(task.Id));
        }

        /// <summary>
        /// Checks that an UpDown list sorts set points up and then back down, marks points beyond
        /// the limits as auto-skipped, and tags the second stroke DOWN.
        /// </summary>
        [Fact]
        public void RunningPointsFollowTheStrokeAndSkipSetpointsOutsideTheLimits()
        {
            List<TPoint> points = new List<TPoint>() { new TPoint(Guid.NewGuid(), new TValue(80, 1)), new TPoint(Guid.NewGuid(), new TValue(20, 1)), new TPoint(Guid.NewGuid(), new TValue(50, 1)) };
            // The last two arguments are -10 and 60; 80 lies above 60, so both of its points are
            // skipped while 20 and 50 are kept.
            TRunningPointList list = new TRunningPointList(points, ProcessMode.UpDown, 1, 0, 1, 1, -10, 60);
            // Input order 80, 20, 50 comes out sorted as 20, 50, 80 on the way up and mirrored as
            // 80, 50, 20 on the way down, so the top point appears once on each stroke.
            Assert.Equal(new[] { "20.0", "50.0", "80.0", "80.0", "50.0", "20.0" }, list.ConvertAll(p => p.SetValue.ToString()));
            Assert.Equal(new[] { false, false, true, true, false, false }, list.ConvertAll(p => p.IsAutoSkipped));
            // Index 3 is the first point of the falling stroke.
            Assert.Equal(ProcessDirection.DOWN, list.ConvertAll(p => p.ProcessDirection)[3]);
            // Incrementing keeps the zero-padded width: RTD-009 carries over to RTD-010.
            Assert.Equal("RTD-010", ALVENEX.Documenting.Tools.TaskHelper.GenerateNameIncreasedByNumber("RTD-009"));
        }

        /// <summary>
        /// Drives the two-instrument test method on one static point and checks that a result entry
        /// is recorded for each instrument.
        /// </summary>
        [Fact]
        public void SkippedPointOfTwoInstrumentsIsRecordedUndefinedForBoth()
        {
            List<TInstrument> rtds = TwoRtds("PT-S");
            List<TPoint> setpoints = new List<TPoint>() { new TPoint(Guid.NewGuid(), new TValue(30, 2)) };
            // The same set point list is passed twice, and its first point comes out with UUTType
            // Both.
            TRunningPointList points = new TRunningPointList(setpoints, setpoints, ProcessMode.Static, 1, 0, 1, 0, -20, 150);
            TRunningInfo run = new TRunningInfo(null, StabilityCriteria.CalibratorOnly, new TTask("Two RTDs", "", null, rtds), points, null, null);
            // MoveNext must come before Current is read; it moves the list onto the first point.
            points.MoveNext();
            Assert.Equal(RunningPointUUTType.Both, points.Current.UUTType);
            // TwoUUTTestMethod is reached by reflection: the type by its full name in the assembly
            // of TestForm, the instance through a constructor bound with public or non-public
            // flags.
            Type twoUUT = typeof(TestForm).Assembly.GetType("ALVENEX.UI.Documenting.Test.Methods.TwoUUTTestMethod");
            // Of the five constructor arguments, only the second, the running info, is given.
            object method = Activator.CreateInstance(twoUUT, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { null, run, null, null, null }, null);
            string dir = Path.Combine(Path.GetTempPath(), "two-uut-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string cwd = Environment.CurrentDirectory;
            // The reading writes a result cache under the working folder, as the cache test below
            // shows, so a throwaway folder is made current and then deleted.
            Environment.CurrentDirectory = dir;
            try
            {
                // The argument true is the skipped case this test is named for.
                twoUUT.GetMethod("ReadingCurrentTestPoint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(method, new object[] { true });
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
            // Both result lists hold a non-null entry keyed by the current point, so a skip
            // records an entry for each instrument instead of leaving a gap.
            Assert.NotNull(run.FirstRunningResultPointList[points.Current]);
            Assert.NotNull(run.SecondRunningResultPointList[points.Current]);
        }

        [Fact]
        public void ContactPointOfTwoInstrumentsIsReadAndSkippedWithoutAProcessResult()
        {
            List<TInstrument> rtds = TwoRtds("PT-C");
            // A task of two instruments with its contact test on runs contact points through the two-instrument method.
            TRunningPointList points = new TRunningPointList(new List<TContactRunningPoint>() { new TContactRunningPoint(Guid.NewGuid(), new TValue(50, 2), 45, 55, 10) },
                1, ProcessMode.UpDown, SwitchType.Absolute, rtds[0].ErrorInfo, -20, 150);
            TRunningInfo run = new TRunningInfo(null, StabilityCriteria.CalibratorOnly, new TTask("Two RTDs", "", null, rtds), points, null, null);
            points.MoveNext();
            Type twoUUT = typeof(TestForm).Assembly.GetType("ALVENEX.UI.Documenting.Test.Methods.TwoUUTTestMethod");
            object method = Activator.CreateInstance(twoUUT, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { null, run, null, null, null }, null);
            MethodInfo reading = twoUUT.GetMethod("ReadingCurrentTestPoint", BindingFlags.Instance | BindingFlags.NonPublic);
            // The first call, with false, reads the contact point; the second, with true, skips it
            // and must return true.
            reading.Invoke(method, new object[] { false });
            Assert.True((bool)reading.Invoke(method, new object[] { true }));
            // Both process result lists at index 0 stay empty, so contact points add no process
            // result for either instrument.
            Assert.Empty(run.FirstRunningResultPointList[0]);
            Assert.Empty(run.SecondRunningResultPointList[0]);
        }

        [Fact]
        public void EachRecordedResultCacheIsReadBackOnItsOwn()
        {
            List<TInstrument> rtds = TwoRtds("PT-K");
            List<TPoint> setpoints = new List<TPoint>() { new TPoint(Guid.NewGuid(), new TValue(30, 2)), new TPoint(Guid.NewGuid(), new TValue(60, 2)) };
            // Two static points at 30 and 60 are given for both instruments.
            TRunningPointList points = new TRunningPointList(setpoints, setpoints, ProcessMode.Static, 1, 0, 1, 0, -20, 150);
            TRunningInfo run = new TRunningInfo(null, StabilityCriteria.CalibratorOnly, new TTask("Cached", "", null, rtds), points, null, null);
            Type twoUUT = typeof(TestForm).Assembly.GetType("ALVENEX.UI.Documenting.Test.Methods.TwoUUTTestMethod");
            object method = Activator.CreateInstance(twoUUT, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { null, run, null, null, null }, null);
            string cwd = Environment.CurrentDirectory;
            // FullName gives the absolute path used both to search for the cache and to delete the
            // folder.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "result-cache-" + Guid.NewGuid().ToString("N"))).FullName;
            Environment.CurrentDirectory = dir;
            try
            {
                // Each of the two points is read once for both instruments; every reading writes the cache.
                for (int i = 0; i < 2; i++)
                {
                    points.MoveNext();
                    twoUUT.GetMethod("ReadingCurrentTestPoint", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(method, new object[] { false });
                }
                // The cache is found by the file name ending Result1.task anywhere below the
                // folder, and the first match is read.
                using (FileStream cache = File.OpenRead(Directory.GetFiles(dir, "*Result1.task", SearchOption.AllDirectories)[0]))
                {
                    // DeserializeItems reads length-prefixed protobuf records (Base128 prefix,
                    // field 1) one after another, so each write of the cache is a separate
                    // DIResult.
                    List<DIResult> cached = new List<DIResult>(Serializer.DeserializeItems<DIResult>(cache, PrefixStyle.Base128, 1));
                    // The first record holds one process point and the second two, so each record
                    // is a full snapshot up to its reading and can be read on its own.
                    Assert.Equal(new[] { 1, 2 }, cached.ConvertAll(r => r.ResultData.ProcessResultPointLists[0].Points.Count));
                }
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Builds two unstored RTDs named with the suffixes 0 and 1, each with its own id, sharing
        /// the Pt100 sensor, the range and the ±0.5%FS error string.
        /// </summary>
        private static List<TInstrument> TwoRtds(string name)
        {
            DIRange range = new DIRange(IOType.Temperature, 0, 100, 2, 6, 0.01, new DIUnit(TemperatureUnit.C.Id, "C", "C", "C", DIUnitType.Temperature));
            List<TInstrument> rtds = new List<TInstrument>();
            for (int i = 0; i < 2; i++)
                rtds.Add((TInstrument)new DIInstrumentRTD()
                {
                    Id = Guid.NewGuid(), Name = name + i, Category = InstrumentCategory.RTD, InputInfo = range, OutputInfo = range,
                    XferFunction = new DIXferFunction(XferFunType.Linear), SensorInfo = new DIRTDSensorInfo() { Name = "Pt100", R0 = 100 },
                    ErrorDataInfo = new DITErrorDataInfo() { Id = Guid.NewGuid(), Mode = ErrorMode.Output, SegmentErrorStrs = new[] { "± 0.5%FS C" } },
                });
            return rtds;
        }

        [Fact]
        public void ResultSearchOverSeveralCategoriesGivesTheNewestFirstWithinLatestCount()
        {
            // A random eight-character task name keeps this test's three results apart from any
            // others in the database.
            string name = "R" + Guid.NewGuid().ToString("N").Substring(0, 8);
            InstrumentCategory[] categories = { InstrumentCategory.RTD, InstrumentCategory.TC, InstrumentCategory.Switch };
            for (int i = 0; i < 3; i++)
            {
                // The execute date rises with i, so D2 is the newest and D0 the oldest, and each
                // result gets a different category.
                DIResult result = new DIResult() { Id = Guid.NewGuid(), TaskName = name, DUTName = "D" + i, Category = categories[i],
                    ExecuteDateTime = new DateTime(2026, 3, 1 + i), Operator = "op" };
                MemoryStream blob = new MemoryStream();
                Serializer.Serialize(blob, result);
                SCPIManager.AddResult(SCPIManager.LoadDIResult(blob.ToArray()));
            }
            // The JSON is left unclosed so each assertion can finish it with or without
            // LatestCount; the category list keeps two of the three results, as the count of 2 and
            // the D1, D0 page show.
            string filter = "{\"TestName\":\"" + name + "\",\"DeviceCategory\":[5,6]";

            Assert.Equal(2, SCPIManager.GetResultCountByCandition(filter + "}"));
            // LatestCount 1 cuts the matches down to the single newest one.
            Assert.Equal(1, SCPIManager.GetResultCountByCandition(filter + ",\"LatestCount\":1}"));
            // Page 0 of size 5 lists the newest first: D1 is newer than D0.
            Assert.Equal(new[] { "D1", "D0" }, SCPIManager.LoadResultSearchPage(0, 5, filter + "}").ConvertAll(r => r.DUTName));
            // Page 1 of size 1 passes over D1 and returns D0, so pages are counted from 0.
            Assert.Equal(new[] { "D0" }, SCPIManager.LoadResultSearchPage(1, 1, filter + "}").ConvertAll(r => r.DUTName));
        }

        [Fact]
        public void RunOfAnRtdTaskIsKeptWithErrorsFromItsReadingsAndListed()
        {
            DIRange range = new DIRange(IOType.Temperature, 0, 100, 2, 6, 0.01, new DIUnit(TemperatureUnit.C.Id, "C", "C", "C", DIUnitType.Temperature));
            TInstrument rtd = (TInstrument)new DIInstrumentRTD()
            {
                Id = Guid.NewGuid(), Name = "PT-30", SN = "S30", Category = InstrumentCategory.RTD, InputInfo = range, OutputInfo = range,
                XferFunction = new DIXferFunction(XferFunType.Linear), SensorInfo = new DIRTDSensorInfo() { Name = "Pt100", R0 = 100 },
                ErrorDataInfo = new DITErrorDataInfo() { Id = Guid.NewGuid(), Mode = ErrorMode.Output, SegmentErrorStrs = new[] { "± 0.5%FS C" } },
            };
            // The instrument is stored before saving, since the saved result is loaded back with
            // it as DUTInstrument.
            SCPIManager.AddInstrument(rtd);
            TTask task = new TTask("RTD 30/60", "", null, new List<TInstrument>() { rtd });
            TRunningPointList points = new TRunningPointList(new List<TPoint>() { new TPoint(Guid.NewGuid(), new TValue(30, 2)),
                new TPoint(Guid.NewGuid(), new TValue(60, 2)) }, ProcessMode.Static, 1, 0, 1, 0, -20, 150);
            TRunningInfo run = new TRunningInfo(null, StabilityCriteria.CalibratorOnly, task, points, null, null);
            // The block at 30 and 60 C, the RTD reading 30.2 (within 0.5 C) and 60.9 (over it).
            double[] readings = { 30.2, 60.9 };
            for (int i = 0; i < 2; i++)
            {
                // points[0] is the list for the first instrument; its entries are cast to process
                // points.
                TProcessRunningPoint point = (TProcessRunningPoint)points[0][i];
                // Readings are placed straight into the first instrument's result list, keyed by
                // their point.
                run.FirstRunningResultPointList[point] = new TRunningProcessResultPoint(point, rtd.ErrorInfo, point.SetValue, new TValue(readings[i], 2));
            }
            int before = SCPIManager.GetResultCount();

            // Save takes the run, an operator name and a flag, and returns the kept results; the
            // first is the one for the single instrument.
            TResult kept = SaveInfoForm.Save(run, "Ann", false)[0];

            Assert.Equal(before + 1, SCPIManager.GetResultCount());
            // The header must show failed, because the 60.9 reading is 0.9 off.
            Assert.Contains(SCPIManager.LoadResultHeaders(0, 10), h => h.Id == kept.Id && h.TaskName == "RTD 30/60" && !h.IsPassed);
            TResult loaded = SCPIManager.LoadResult(kept.Id);
            // Errors are recomputed from the stored readings: 30.2 - 30 = 0.2 and 60.9 - 60 = 0.9,
            // so the maximum is 0.9, above the 0.5 allowed.
            MultiErrorResults errors = loaded.DUTInstrument.ErrorInfo.CalculateErrors(loaded.ResultData.ProcessResultPointLists[0]);
            Assert.Equal(0.9, errors.MaxError.AbsErrorValue.Value, 6);
            Assert.False(errors.IsPassed);
            Assert.Equal("Ann", loaded.Operator);
        }

        [Fact]
        public void SwitchRunKeepsAndPrintsItsCloseAndOpenValuesWithSetpointErrorAndDeadband()
        {
            DIRange range = new DIRange(IOType.Temperature, 0, 100, 2, 6, 0.01, new DIUnit(TemperatureUnit.C.Id, "C", "C", "C", DIUnitType.Temperature));
            TInstrument sw = (TInstrument)new DIInstrumentSwitch()
            {
                Id = Guid.NewGuid(), Name = "SW-9", SN = "W9", Category = InstrumentCategory.Switch, InputInfo = range, OutputInfo = range,
                XferFunction = new DIXferFunction(XferFunType.Linear), SetPoint = 50, SetpointLower = 45, SetpointUpper = 55,
                ErrorDataInfo = new DITErrorDataInfo() { Id = Guid.NewGuid(), Mode = ErrorMode.Output, SegmentErrorStrs = new[] { "± 0.5%FS C" } },
            };
            SCPIManager.AddInstrument(sw);
            // A contact point at 50 with 45 and 55 gives a list whose first two entries are a
            // rising point and a falling point.
            TRunningPointList points = new TRunningPointList(new TContactRunningPoint(Guid.NewGuid(), new TValue(50, 2), 45, 55, 10),
                SwitchType.Absolute, null, sw.ErrorInfo, -20, 150);
            TRunningInfo run = new TRunningInfo(null, StabilityCriteria.CalibratorOnly, new TTask("Switch 50", "", null, new List<TInstrument>() { sw }), points, null, null);
            // The contact is swept up and back down: it closes at 50.3 C rising and opens at 49.8 C falling.
            var rising = (TContactRunningPoint)points[0][0];
            var falling = (TContactRunningPoint)points[0][1];
            Assert.Equal(ProcessDirection.DOWN, falling.ProcessDirection);
            // Results are indexed by repeat 0 and switch status: the close value goes on the
            // rising point and the open value on the falling point.
            run.ContactRunningResultPointListArray[0][0, SwitchStatus.Closed] = new TRunningContactResultPoint(rising, SwitchStatus.Closed, new TValue(50.3, 2), sw.ErrorInfo);
            run.ContactRunningResultPointListArray[0][0, SwitchStatus.Open] = new TRunningContactResultPoint(falling, SwitchStatus.Open, new TValue(49.8, 2), sw.ErrorInfo);

            TResult loaded = SCPIManager.LoadResult(SaveInfoForm.Save(run, "Bo", true)[0].Id);

            TContactResultPointList contacts = loaded.ResultData.ContactResultPointLists[0];
            Assert.Equal(50.3, contacts[0, SwitchStatus.Closed].ActionValue.Value, 6);
            Assert.Equal(49.8, contacts[0, SwitchStatus.Open].ActionValue.Value, 6);
            SwitchErrorResults errors = loaded.DUTInstrument.ErrorInfo.CalculateContactErrors(contacts.List);
            // Setpoint error is 50.3 - 50 = 0.3; deadband is the close value minus the open value,
            // 50.3 - 49.8 = 0.5.
            Assert.Equal(0.3, errors.SetpointError.AbsErrorValue.Value, 6);
            Assert.Equal(0.5, errors.Deadband.AbsErrorValue.Value, 6);
            Assert.True(errors.IsPassed);
            // The printed contact table's first repeat: the open value under Open, the close value under Close.
            MethodInfo print = typeof(ALVENEX.UI.Documenting.Print.PrintManager).GetMethod("GetSwtichContactLinesInfo", BindingFlags.NonPublic | BindingFlags.Static);
            var rows = (List<ALVENEX.UI.Documenting.Print.PrintManager.LineInfo>)print.Invoke(null, new object[] { loaded, 1 });
            // Row 3 reads repeat number, open value, then close value, each printed with the two
            // decimals the values were given.
            Assert.Equal(new[] { "1", "49.80", "50.30" }, Array.ConvertAll(rows[3].LineStrings, cell => cell.Txt));
        }

        [Fact]
        public void NewTaskWhoseDevicesWereEditedIsAddedOnceByItsOkButton()
        {
            DIRange range = new DIRange(IOType.Temperature, 0, 100, 2, 6, 0.01, new DIUnit(TemperatureUnit.C.Id, "C", "C", "C", DIUnitType.Temperature));
            TInstrument sw = (TInstrument)new DIInstrumentSwitch()
            {
                Id = Guid.NewGuid(), Name = "SW-E", SN = "E1", Category = InstrumentCategory.Switch, InputInfo = range, OutputInfo = range,
                XferFunction = new DIXferFunction(XferFunType.Linear), SetPoint = 50, SetpointLower = 45, SetpointUpper = 55,
                ErrorDataInfo = new DITErrorDataInfo() { Id = Guid.NewGuid(), Mode = ErrorMode.Output, SegmentErrorStrs = new[] { "± 0.5%FS C" } },
            };
            // The instrument dialog that the device setting row opens is closed with its OK, as it is.
            AssertNewTaskAddedOnceByOk(sw, (timer, tap) =>
            {
                // The tick scans the open forms for the AddDUTForm and stops the timer once it is
                // found, so the dialog is closed only once.
                foreach (Form open in Application.OpenForms)
                {
                    AddDUTForm devices = open as AddDUTForm;
                    if (devices == null) continue;
                    timer.Stop();
                    foreach (Control c in devices.Controls)
                        if (c is ucToolBar) tap.Invoke(((ucToolBar)c).BottomButton, new object[] { null, EventArgs.Empty });
                    return;
                }
            }, (form, tap) => typeof(TaskDetailForm).GetMethod("lblDeviceSetting_Tapped", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty }));
        }

        [Fact]
        public void ControllerTaskWhoseChannelsFailToLoadTwiceIsAddedOnceByItsOkButton()
        {
            DIRange range = new DIRange(IOType.Temperature, 0, 100, 2, 6, 0.01, new DIUnit(TemperatureUnit.C.Id, "C", "C", "C", DIUnitType.Temperature));
            TInstrument tic = (TInstrument)new DIInstrumentTemperatureController()
            {
                Id = Guid.NewGuid(), Name = "TIC-L", SN = "L1", Category = InstrumentCategory.TemController, InputInfo = range, OutputInfo = range,
                XferFunction = new DIXferFunction(XferFunType.Linear),
                ErrorDataInfo = new DITErrorDataInfo() { Id = Guid.NewGuid(), Mode = ErrorMode.Output, SegmentErrorStrs = new[] { "± 1 C" } },
            };
            // No controller board answers here, so each execute shows the load failure, closed as it is.
            AssertNewTaskAddedOnceByOk(tic, (timer, tap) =>
            {
                foreach (Form open in Application.OpenForms)
                    if (open is IMessageBox) { open.DialogResult = DialogResult.OK; return; }
            }, (form, tap) =>
            {
                // btnNewExecute is a non-public field read by reflection and pressed twice,
                // matching the two failed loads the test is named for.
                object execute = typeof(TaskDetailForm).GetField("btnNewExecute", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                tap.Invoke(execute, new object[] { null, EventArgs.Empty });
                tap.Invoke(execute, new object[] { null, EventArgs.Empty });
            });
        }

        /// <summary>Opens a new task of the instrument, runs the steps (the timer's tick closes the dialogs they open), presses OK and checks the task table grew by one.</summary>
        static void AssertNewTaskAddedOnceByOk(TInstrument instrument, Action<Timer, MethodInfo> tick, Action<TaskDetailForm, MethodInfo> steps)
        {
            // A display must exist before any form can be shown.
            ToolkitTests.EnsureDisplay();
            string dir = Path.Combine(Path.GetTempPath(), "task-detail-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                // The count is read before the form opens, so a single added task shows as a
                // difference of one.
                int before = SCPIManager.GetTaskCount();
                // OnClicked is the non-public handler of ucBaseButton; invoking it acts as a tap.
                MethodInfo tap = typeof(ucBaseButton).GetMethod("OnClicked", BindingFlags.NonPublic | BindingFlags.Instance);
                // CreationMode.New opens the form for a new task with an empty name that holds the
                // one instrument.
                using (TaskDetailForm form = new TaskDetailForm(new TTask(string.Empty, string.Empty, null, new List<TInstrument>() { instrument }), CreationMode.New))
                using (Timer timer = new Timer() { Interval = 50 })
                {
                    timer.Tick += delegate { tick(timer, tap); };
                    // Shown fires inside ShowDialog's message loop, so the steps and the OK press
                    // run while the form is modal.
                    form.Shown += delegate
                    {
                        timer.Start();
                        steps(form, tap);
                        // The toolbar's bottom button is the form's OK; pressing it must save the
                        // task and close the form with DialogResult.OK.
                        tap.Invoke(((ucToolBar)typeof(TaskDetailForm).GetField("toolBar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).BottomButton, new object[] { null, EventArgs.Empty });
                    };
                    Assert.Equal(DialogResult.OK, form.ShowDialog());
                }
                // There must be exactly one more task, however the steps ran before OK.
                Assert.Equal(before + 1, SCPIManager.GetTaskCount());
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void SwitchTasksMadeOneAfterTheOtherInFahrenheitKeepTheDefaultSlewRateInCelsius()
        {
            ToolkitTests.EnsureDisplay();
            // The range runs from 32 to 212 in Fahrenheit, and the switch set point 122 lies
            // between 113 and 131.
            DIRange range = new DIRange(IOType.Temperature, 32, 212, 2, 6, 0.01, new DIUnit(TemperatureUnit.F.Id, "F", "F", "F", DIUnitType.Temperature));
            TInstrument sw = (TInstrument)new DIInstrumentSwitch()
            {
                Id = Guid.NewGuid(), Name = "SW-F", SN = "F1", Category = InstrumentCategory.Switch, InputInfo = range, OutputInfo = range,
                XferFunction = new DIXferFunction(XferFunType.Linear), SetPoint = 122, SetpointLower = 113, SetpointUpper = 131,
                ErrorDataInfo = new DITErrorDataInfo() { Id = Guid.NewGuid(), Mode = ErrorMode.Output, SegmentErrorStrs = new[] { "± 0.5%FS F" } },
            };
            string dir = Path.Combine(Path.GetTempPath(), "task-detail-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                MethodInfo tap = typeof(ucBaseButton).GetMethod("OnClicked", BindingFlags.NonPublic | BindingFlags.Instance);
                // Each new task starts from the slew rate the one before saved in the switch profile.
                for (int i = 0; i < 2; i++)
                    using (TaskDetailForm form = new TaskDetailForm(new TTask(string.Empty, string.Empty, null, new List<TInstrument>() { sw }), CreationMode.New))
                    {
                        // Shown presses OK at once, so each task is saved with the settings the
                        // form starts with.
                        form.Shown += delegate { tap.Invoke(((ucToolBar)typeof(TaskDetailForm).GetField("toolBar", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).BottomButton, new object[] { null, EventArgs.Empty }); };
                        Assert.Equal(DialogResult.OK, form.ShowDialog());
                    }
                // SW-F appears only in this test, so the device-name search finds just the two
                // tasks made here.
                List<DITask> made = SCPIManager.LoadTaskSearchPage(10, 1, "{\"DeviceName\":\"SW-F\"}");
                Assert.Equal(2, made.Count);
                foreach (DITask task in made)
                    Assert.Equal(new ALVENEX.UI.Documenting.Tasks.Profile.SwitchTaskProfile().ControlSpeed, SCPIManager.LoadTask(task.Id).TestInfo.ContactTestSettingList[0].SlewRate, 4);
            }
            finally
            {
                // The folder holds nothing the later tests need, so it is deleted once the working
                // folder is restored.
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }
    }
}
