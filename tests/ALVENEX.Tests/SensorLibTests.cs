/*
 * Tests the sensor library against a fresh SQLite Sensors.db in a new temp folder for each test,
 * opened with InitializeSensorSQLiteHelper and closed through its Connection at the end. Records
 * go in through TableUUTSensor and come back by name, serial and type or by Id. SensorInfosMgr
 * turns stored records into sensors that convert between temperature and electrical values. Tests
 * that open a dialog start a WinForms timer that finds the dialog among the open forms, acts on
 * the library and closes it, while the button handler is invoked by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using ALVENEX.Core.Module;
using ALVENEX.UI.Base.Sensors;
using ALVENEX.UI.Components;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;
using Xunit;

namespace ALVENEX.Tests
{
    public class SensorLibTests
    {
        [Fact]
        public void TableUUTSensorAddsFindsAndDeletesInSensorsDb()
        {
            // A new GUID in the folder name gives each test an empty database of its own.
            string folder = Path.Combine(Path.GetTempPath(), "sensorlib-" + Guid.NewGuid().ToString("N"));
            SensorSQLiteHelper.InitializeSensorSQLiteHelper(Path.Combine(folder, "Sensors.db"));
            // The description "it's" holds an apostrophe, which the SensorString search below must
            // still match. The calibration date is 2026-01-02 with an interval of 365 days, and
            // the range runs from -189 to 660.
            SPRTSensor sprt = new SPRTSensor(Guid.NewGuid(), "Ref1", 0x0501, 1001, -189, 660, new DateTime(2026, 1, 2), 365, "S-01", "it's",
                25.5, 3.376, -2e-4, 1e-5, 0, 0, -1e-4, 2e-5, 4, 7);
            TableUUTSensor.AddSensor(sprt);

            SPRTSensor found = TableUUTSensor.GetSensor("Ref1", "S-01", SensorType.SPRTSensor, false) as SPRTSensor;
            Assert.Equal(25.5, found.Rtp);
            Assert.Equal(sprt.Id, found.Id);
            SearchCondition condition = new SearchCondition();
            condition.Types.Add(SensorType.SPRTSensor);
            condition.SensorString = "it's";
            condition.TmaxEnable = true;
            // The sensor's Tmax of 660 is greater than 600, so the Greater condition keeps it.
            condition.Tmax = 600;
            condition.TmaxAs = MathCompare.Greater;
            List<TemperatureSensorInfo> infos = TableUUTSensor.GetSensorInfo(condition);
            // The next calibration date is the calibration date plus the interval: 2026-01-02 plus
            // 365 days is 2027-01-02, because 2026 has no leap day.
            Assert.Equal(new DateTime(2027, 1, 2), infos[0].NextCalDate);
            Assert.Equal(1, TableUUTSensor.GetTotalCount(SensorType.SPRTSensor, false));

            // DeleteSensors takes Ids as strings and returns how many records it removed.
            Assert.Equal(1, TableUUTSensor.DeleteSensors(new string[] { sprt.Id.ToString() }));
            Assert.Null(TableUUTSensor.GetSensor(sprt.Id));
            SensorSQLiteHelper.Connection.Close();
        }

        [Fact]
        public void OpeningAVersion0SensorsDbTurnsStandardTCsIntoTheirTypeClass()
        {
            string path = Path.Combine(Path.GetTempPath(), "sensorlib-" + Guid.NewGuid().ToString("N"), "Sensors.db");
            SensorSQLiteHelper.InitializeSensorSQLiteHelper(path);
            StandardTCSensor old = new StandardTCSensor { Id = Guid.NewGuid(), Name = "STC1", Type = SensorType.StandardTCSensor, BaseTCName = "S" };
            old.SensorParameter.Add(1000, 0.3);
            TableUUTSensor.AddSensor(old);
            // Setting the user version back to 0 marks the file as old, so opening it again runs
            // the upgrade.
            SensorSQLiteHelper.SetDBUserVersion(0);
            SensorSQLiteHelper.Connection.Close();

            // After reopening, the record written as a StandardTCSensor with base S comes back as
            // a TCSStandardSensor. It keeps its parameter pair (1000, 0.3), and the version
            // becomes 1.
            SensorSQLiteHelper.InitializeSensorSQLiteHelper(path);
            TCSStandardSensor updated = TableUUTSensor.GetSensor(old.Id) as TCSStandardSensor;
            Assert.Equal(0.3, updated.SensorParameter[1000]);
            Assert.Equal(SensorType.TCStandardSensor, updated.Type);
            Assert.Equal(1, SensorSQLiteHelper.GetDBUserVersion());
            SensorSQLiteHelper.Connection.Close();
        }

        [Fact]
        public void SensorInfosMgrTurnsAStoredCVDRecordIntoItsCallendarVanDusenSensor()
        {
            SensorSQLiteHelper.InitializeSensorSQLiteHelper(Path.Combine(Path.GetTempPath(), "sensorlib-" + Guid.NewGuid().ToString("N"), "Sensors.db"));
            RTDCVDSensor cvd = new RTDCVDSensor(Guid.NewGuid(), "CVD1", 0x0501, 1001, -50, 400, new DateTime(2026, 1, 2), 365, "C-01", "",
                100.02, 0, 400, 3.9e-3, -5.8e-7, -4.2e-12, false);
            TableUUTSensor.AddSensor(cvd);

            TemperatureSensor sensor = SensorInfosMgr.GetSensor(TableUUTSensor.GetSensor(cvd.Id));
            // Above 0 °C the Callendar-Van Dusen equation is R0(1 + A·t + B·t²), and the C term
            // applies only below zero. At 150 °C this gives 100.02 × (1 + 0.585 − 0.01305) =
            // 157.226439.
            Assert.Equal(100.02 * (1 + 3.9e-3 * 150 - 5.8e-7 * 150 * 150), sensor.ConvertToElectrical(150), 6);
            // The inverse conversion must return 150 to four decimals.
            Assert.Equal(150, sensor.ConvertToTemperature(sensor.ConvertToElectrical(150)), 4);
            Assert.Equal(cvd.Id, (sensor.BindingSensorInfo as TemperatureSensorInfo).Id);
            SensorSQLiteHelper.Connection.Close();
        }

        [Fact]
        public void ASmartProbeRecordWhoseNameIsCutInsideAUtf8CharacterReadsBack()
        {
            // The final ü takes two bytes in UTF-8, and the record's name field ends between them.
            RTDCVDSensor cvd = new RTDCVDSensor(Guid.NewGuid(), "Pt100 Sonde Nr.\u00FC", 0x0501, 1001, -50, 400, new DateTime(2026, 1, 2), 365, "C-01", "",
                100.02, 0, 400, 3.9e-3, -5.8e-7, -4.2e-12, false);
            SmartReferenceSensorInfo smart = SensorInfosMgr.GetSmartSensorInfo(cvd);
            // The probe store as SetPRTInfo writes it: the version head, then the datagram.
            byte[] record = new byte[SmartReferenceSensorInfo.VersionsInfo[1].TotalLength];
            // Byte 1 set to 1 selects version 1 in the head, and the rest of the head stays zero.
            record[1] = 1;
            smart.Datagram.CopyTo(record, SmartReferenceSensorInfo.VersionsInfo[1].FirstPartIndex);

            SmartReferenceSensorInfo read;
            Assert.True(SmartReferenceSensorInfo.TryParse(record, 0, out read));
            // The half character is dropped, and the name reads back without it instead of the
            // parse failing.
            Assert.Equal("Pt100 Sonde Nr.", read.Name);
            Assert.Equal(100.02, read.R0_Rtp);
        }

        [Fact]
        public void AUserRTDSavedThroughItsEditorConvertsWithItsOwnR0()
        {
            ToolkitTests.EnsureDisplay();
            SensorSQLiteHelper.InitializeSensorSQLiteHelper(Path.Combine(Path.GetTempPath(), "sensorlib-" + Guid.NewGuid().ToString("N"), "Sensors.db"));
            // The base curve is Pt100_385 but R0 is 1000, so conversions must scale by the entered
            // R0, not by the base's.
            RTDSensor entered = new RTDSensor { Name = "Pt1000 user", SN = "U-1", BaseSensorName = RTD.Pt100_385.OfficalName, R0 = 1000, TMin = -50, TMax = 400 };
            using (SensorsRTDInfoForm form = new SensorsRTDInfoForm(entered, true))
            {
                ucToolBar toolBar = null;
                // This keeps the last ucToolBar among the form's top-level controls.
                foreach (System.Windows.Forms.Control c in form.Controls)
                    toolBar = (c as ucToolBar) ?? toolBar;
                // OnClick is protected, so the click on the bottom button is invoked by
                // reflection. The click saves the sensor and sets DialogResult.
                typeof(System.Windows.Forms.Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(toolBar.BottomButton, new object[] { EventArgs.Empty });
                Assert.Equal(System.Windows.Forms.DialogResult.OK, form.DialogResult);
            }

            TemperatureSensorInfo stored = TableUUTSensor.GetSensor("Pt1000 user", "U-1", SensorType.RTDSensor, false);
            TemperatureSensor sensor = SensorInfosMgr.GetSensor(stored);
            // A Pt100 385 sensor reads 138.5055 Ω at 100 °C. Scaled to R0 1000, that is 1385.055
            // Ω, which must convert back to 100 °C.
            Assert.Equal(100, sensor.ConvertToTemperature(1385.055), 2);
            SensorSQLiteHelper.Connection.Close();
        }

        [Fact]
        public void AStandardTCOfAnotherTypeRefusedOnceIsSavedWithTheValuesEditedAfter()
        {
            ToolkitTests.EnsureDisplay();
            SensorSQLiteHelper.InitializeSensorSQLiteHelper(Path.Combine(Path.GetTempPath(), "sensorlib-" + Guid.NewGuid().ToString("N"), "Sensors.db"));
            // TMin 2000 is above TMax 1500, so the first save is refused.
            TCSStandardSensor entered = new TCSStandardSensor { Name = "TCR", SN = "SNR", BaseTCName = "S", TMin = 2000, TMax = 1500 };
            using (SensorsStandardTCInfoForm form = new SensorsStandardTCInfoForm(entered, true))
            {
                // Setting baseTCName to R stands for picking type R in the form, away from the
                // sensor's base S.
                typeof(SensorsStandardTCInfoForm).GetField("baseTCName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, "R");
                MethodInfo save = typeof(SensorsStandardTCInfoForm).GetMethod("Save", BindingFlags.NonPublic | BindingFlags.Instance);
                Assert.False((bool)save.Invoke(form, null));
                entered.TMin = 100;   // what the TMin row sets
                // The second save succeeds with the TMin changed on the entered object, so the
                // form reads its values at save time.
                Assert.True((bool)save.Invoke(form, null));
            }

            TemperatureSensorInfo stored = TableUUTSensor.GetSensor("TCR", "SNR", SensorType.TCStandardSensor, false);
            // The type chosen in the form decides the stored class: type R is stored as a
            // TCRStandardSensor.
            Assert.IsType<TCRStandardSensor>(stored);
            Assert.Equal(100, stored.TMin);
            SensorSQLiteHelper.Connection.Close();
        }

        [Fact]
        public void SensorEditFromTheOnlyTabLeftOpensTheLibraryOfThatTabsKind()
        {
            ToolkitTests.EnsureDisplay();
            SensorSQLiteHelper.InitializeSensorSQLiteHelper(Path.Combine(Path.GetTempPath(), "sensorlib-" + Guid.NewGuid().ToString("N"), "Sensors.db"));
            // Only SPRTs are asked for, so the RTD tab is removed and the SPRT tab comes first.
            using (ALVENEX.UI.Base.Main.ChannelChange.RTDSensorSelectForm form = new ALVENEX.UI.Base.Main.ChannelChange.RTDSensorSelectForm(true, new List<SensorType> { SensorType.SPRTSensor }, true))
            {
                object opened = null;
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                // Ticks run while the modal dialog's loop runs. The first tick that finds the
                // SensorMgrForm stops the timer, records which kind the form checks and closes it.
                timer.Tick += delegate
                {
                    foreach (System.Windows.Forms.Form open in System.Windows.Forms.Application.OpenForms)
                    {
                        if (!(open is SensorMgrForm)) continue;
                        timer.Stop();
                        opened = typeof(SensorMgrForm).GetField("sensorCheck", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open);
                        open.Close();
                        break;
                    }
                };
                timer.Start();
                // Mono's ShowDialog now and then returns before the dialog is up: open it again.
                for (int i = 0; i < 3 && timer.Enabled; i++)
                    form.GetType().GetMethod("btnEdit_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
                timer.Dispose();
                // Casting to object makes Assert.Equal compare the boxed values whatever type the
                // field has.
                Assert.Equal((object)SensorsCheck.SPRTs, opened);
            }
            SensorSQLiteHelper.Connection.Close();
        }

        [Fact]
        public void AReferenceSensorAddedInTheLibraryShowsInTheExternalSensorListOnReturn()
        {
            ToolkitTests.EnsureDisplay();
            SensorSQLiteHelper.InitializeSensorSQLiteHelper(Path.Combine(Path.GetTempPath(), "sensorlib-" + Guid.NewGuid().ToString("N"), "Sensors.db"));
            TableUUTSensor.AddSensor(new SPRTSensor(Guid.NewGuid(), "Ref1", 0x0501, 1001, -189, 660, new DateTime(2026, 1, 2), 365, "S-01", "",
                25.5, 3.376, -2e-4, 1e-5, 0, 0, -1e-4, 2e-5, 4, 7));
            using (ALVENEX.UI.Base.Main.ExternalSensorSelectForm form = new ALVENEX.UI.Base.Main.ExternalSensorSelectForm(ALVENEX.Module.Controller.ReferenceSensorType.RTD))
            {
                // The library opened by the edit button: a second SPRT is added there, then it is left.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += delegate
                {
                    foreach (System.Windows.Forms.Form open in System.Windows.Forms.Application.OpenForms)
                    {
                        if (!(open is SensorsTypeSelectForm)) continue;
                        timer.Stop();
                        // Ref2 is added while the library is open, so the list must reload from
                        // the database on return to show it.
                        TableUUTSensor.AddSensor(new SPRTSensor(Guid.NewGuid(), "Ref2", 0x0501, 1001, -189, 660, new DateTime(2026, 1, 2), 365, "S-02", "",
                            25.5, 3.376, -2e-4, 1e-5, 0, 0, -1e-4, 2e-5, 4, 7));
                        open.Close();
                        break;
                    }
                };
                timer.Start();
                // Mono's ShowDialog now and then returns before the dialog is up: open it again.
                for (int i = 0; i < 3 && timer.Enabled; i++)
                    form.GetType().GetMethod("btnEdit_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { form, EventArgs.Empty });
                timer.Dispose();

                List<string> drawn = new List<string>();
                ALVENEX.Windows.Forms.ucListBox list = (ALVENEX.Windows.Forms.ucListBox)form.Controls.Find("lbCurrentSensors", true)[0];
                // Replacing DrawItem records the name of each item the list draws, and
                // DrawToBitmap forces a full paint.
                list.DrawItem = (g, item) => drawn.Add(((TemperatureSensorInfo)item.BindingContext).Name);
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(list.Width, list.Height))
                {
                    list.DrawToBitmap(bitmap, new System.Drawing.Rectangle(0, 0, list.Width, list.Height));
                }
                // The names are sorted because the test checks which sensors are listed, not their
                // order.
                drawn.Sort();
                Assert.Equal(new string[] { "Ref1", "Ref2" }, drawn.ToArray());
            }
            SensorSQLiteHelper.Connection.Close();
        }
    }
}
