/*
 * Tests that drive the setup and calibration screens of the UI. They open forms, call their
 * private handlers through reflection, and check what the forms show or store. Several tests swap
 * shared state: `DateTimeEx.DateFormat`, the controller's feature, the command dispatcher and the
 * controller's unit. Each of these is put back in a `finally` block, because every later test in
 * the run reads the same objects. Every form test first calls `ToolkitTests.EnsureDisplay`, since
 * Windows Forms needs an X display. When a form opens a nested modal dialog, a Windows Forms timer
 * polls `Application.OpenForms` and closes that dialog.
 */
using System;
using System.Windows.Forms;
using ALVENEX.Module.Controller;
using ALVENEX.UI.Setup;
using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;
using Xunit;

namespace ALVENEX.Tests
{
    public class SetupTests
    {
        /// <summary>
        /// Searches all descendants, not only direct children, and returns the first match. If no
        /// control has the name, the empty result makes the `[0]` index throw, which fails the
        /// test.
        /// </summary>
        private static Control Find(Control parent, string name)
        {
            return parent.Controls.Find(name, true)[0];
        }

        [Fact]
        public void DateFormatPickedFromDateTimeFormOrdersItsDateRow()
        {
            ToolkitTests.EnsureDisplay();
            // The date format is global and persisted state, so the old value is kept here and
            // restored in the `finally` block for the tests that run after this one.
            string before = DateTimeEx.DateFormat;
            try
            {
                using (DateFormatEditForm pick = new DateFormatEditForm())
                {
                    // A tap on the third row ("dd-MM-yyyy") closes the form with OK.
                    pick.Shown += delegate
                    {
                        Control row = Find(pick, "rbtn2");
                        // `OnClick` is protected on `Control`, so it is called through reflection
                        // to act as a tap without a real mouse event. It runs from `Shown`, inside
                        // the `ShowDialog` message loop, so the form is already up when the row
                        // reacts.
                        typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(row, new object[] { EventArgs.Empty });
                    };
                    Assert.Equal(DialogResult.OK, pick.ShowDialog());
                }
                // In .NET format strings `/` stands for the date separator, which is why the
                // format is stored with `/`. The text the form shows is built below with
                // `DateTimeEx.DateSeparator` quoted as a literal.
                Assert.Equal("dd/MM/yyyy", DateTimeEx.DateFormat);
                using (DateTimeForm form = new DateTimeForm(true, true))
                {
                    // Both rows of the date-time form must follow the new format: the date row
                    // shows today's date in it, and the format row shows the pattern itself.
                    ucListItem date = (ucListItem)Find(form, "liDate");
                    ucListItem format = (ucListItem)Find(form, "liDateFormat");
                    Assert.Equal(DateTimeEx.Now.DateTime.ToString("dd'" + DateTimeEx.DateSeparator + "'MM'" + DateTimeEx.DateSeparator + "'yyyy"), date.TailText);
                    Assert.Equal("dd" + DateTimeEx.DateSeparator + "MM" + DateTimeEx.DateSeparator + "yyyy", format.TailText);
                }
            }
            finally
            {
                DateTimeEx.DateFormat = before;
            }
        }
        [Fact]
        public void SetpointListKeepsItsEditedPointsWhenTheSameCountIsEnteredAgain()
        {
            ToolkitTests.EnsureDisplay();
            // The form is built with the three points 10, 20 and 35. Setting `PointsCount` below
            // to that same count must leave them untouched rather than spread new points.
            using (ALVENEX.UI.Setup.Service.ControllerCal.SetpointListEditForm form = new ALVENEX.UI.Setup.Service.ControllerCal.SetpointListEditForm(0f, 100f, 1, new System.Collections.Generic.List<float> { 10, 20, 35 }, 3, 7, null))
            {
                // The count numpad confirmed with the count the form already has.
                form.PointsCount = 3;
                Assert.Equal(new float[] { 10, 20, 35 }, form.Points);
            }
        }
        /// <summary>
        /// A stub feature whose two setpoint lists differ (-30, 0, 100 against 0, 50, 100), so the
        /// assert can tell which list the calibration form offered.
        /// </summary>
        private class FieldPointsFeature : ALVENEX.Module.Controller.Features.ControllerFeature
        {
            public FieldPointsFeature() : base(ControllerType.LowTemperatureDryBlock) { }
            public override float[] TempFieldSetpoints() { return new float[] { -30, 0, 100 }; }
            public override float[] PVSetpoints() { return new float[] { 0, 50, 100 }; }
        }

        [Fact]
        public void SelfCalibrationStartedFromItsMeansOffersThePVSetpoints()
        {
            ToolkitTests.EnsureDisplay();
            // `CtrlFeature` is replaced through reflection on the shared `Controller.Entity`. The
            // old value is kept so the `finally` block can put it back for later tests.
            System.Reflection.PropertyInfo feature = typeof(Controller).GetProperty("CtrlFeature");
            object before = feature.GetValue(Controller.Entity);
            feature.SetValue(Controller.Entity, new FieldPointsFeature());
            float[] offered = null;
            try
            {
                using (ALVENEX.UI.Setup.Service.ControllerCal.TempCalMeansSelectForm form = new ALVENEX.UI.Setup.Service.ControllerCal.TempCalMeansSelectForm(ALVENEX.Core.ControllerCalibration.DataType.SelfCalibration, CalibrationRole.User, false))
                {
                    // The setpoints dialog opens first; its points are read and it is cancelled.
                    Timer timer = new Timer { Interval = 100 };
                    timer.Tick += delegate
                    {
                        foreach (Form open in Application.OpenForms)
                        {
                            ALVENEX.UI.Setup.Service.ControllerCal.TempCalSetpointsCheckForm check = open as ALVENEX.UI.Setup.Service.ControllerCal.TempCalSetpointsCheckForm;
                            if (check == null) continue;
                            // The timer is stopped before the dialog is closed, so no further tick
                            // looks for it. `timer.Enabled` going false is also what ends the
                            // retry loop below.
                            timer.Stop();
                            offered = check.Setpoints;
                            // Setting `DialogResult` on a modal form closes it, which makes the
                            // blocking call in `GotoPVCalibration` return.
                            check.DialogResult = DialogResult.Cancel;
                            break;
                        }
                    };
                    timer.Start();
                    // The method is private and takes an enum parameter. Its enum type is read
                    // from the method's own signature, and the member "Manual" is parsed by name.
                    System.Reflection.MethodInfo go = form.GetType().GetMethod("GotoPVCalibration", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    // Mono's ShowDialog now and then returns before the dialog is up: open it again.
                    for (int i = 0; i < 3 && timer.Enabled; i++)
                        go.Invoke(form, new object[] { Enum.Parse(go.GetParameters()[0].ParameterType, "Manual") });
                    timer.Dispose();
                }
            }
            finally
            {
                feature.SetValue(Controller.Entity, before);
            }
            // The check runs after the feature has been restored, and it expects the PV list
            // rather than the temperature-field list.
            Assert.Equal(new float[] { 0, 50, 100 }, offered);
        }
        /// <summary>A board that takes every command and answers each with no data.</summary>
        private class EmptyReplyBoard : SelreFen.Comm.Dispatcher.IDispatcher
        {
            public SelreFen.Comm.Core.IComm Client { get { return null; } }
            /// <summary>
            /// The reply is built by the request itself with status OK and a zero-length payload.
            /// Requests are cast to `CppiV3Telegram`, so any other telegram type throws here.
            /// </summary>
            public SelreFen.Comm.Dispatcher.ITelegram Execute(SelreFen.Comm.Dispatcher.ITelegram request) { return ((SelreFen.Protocols.CppiV3.CppiV3Telegram)request).CreateResponse(SelreFen.Protocols.CppiV3.CppiV3TelegramStatus.OK, new byte[0]); }
            public SelreFen.Comm.Dispatcher.ITelegram Execute(SelreFen.Comm.Dispatcher.ITelegram request, SelreFen.Comm.Dispatcher.IPolicy policy) { return Execute(request); }
        }

        [Fact]
        public void CustomerCalibrationSavedLocallyFailsWhenTheBoardsReadBackCannotBeParsed()
        {
            ToolkitTests.EnsureDisplay();
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // `dispatcher` is a private field of `CppiV3Commands`. Replacing it on the shared
            // `Controller.Commands` sends every command of this test to `EmptyReplyBoard`, and the
            // `finally` block restores the real one.
            System.Reflection.FieldInfo dispatcher = typeof(ALVENEX.Core.Module.CppiV3Commands).GetField("dispatcher", flags);
            object before = dispatcher.GetValue(Controller.Commands);
            dispatcher.SetValue(Controller.Commands, new EmptyReplyBoard());
            try
            {
                using (ALVENEX.UI.Setup.Service.ControllerCal.ControllerPVCorrectForm form = new ALVENEX.UI.Setup.Service.ControllerCal.ControllerPVCorrectForm(CalibrationRole.User, new float[] { 50 }, false, true))
                {
                    // The naming dialog is confirmed as soon as it is up.
                    Timer timer = new Timer { Interval = 100 };
                    // Closing the naming dialog with OK lets `SaveAsCalibration` go on to the
                    // board exchange, which is the part under test.
                    timer.Tick += delegate
                    {
                        foreach (Form open in Application.OpenForms)
                            if (open is ALVENEX.UI.Setup.Service.ControllerCal.CalibrationDataSaveForm) { timer.Stop(); open.DialogResult = DialogResult.OK; break; }
                    };
                    timer.Start();
                    // Invoke writes by-reference arguments back into this array, which is how
                    // `args[3]` is read after the call. The same array is reused on every retry.
                    object[] args = { new float[] { 50.1f }, new float[] { 50f }, new float[] { 0f }, false };
                    bool saved = true;
                    // Mono's ShowDialog now and then returns before the dialog is up: save again.
                    for (int i = 0; i < 3 && timer.Enabled; i++)
                        saved = (bool)form.GetType().GetMethod("SaveAsCalibration", flags).Invoke(form, args);
                    // The board answers OK with no data, and the save must report failure rather
                    // than success.
                    Assert.False(saved);
                    Assert.False((bool)args[3]);
                    timer.Dispose();
                }
            }
            finally
            {
                dispatcher.SetValue(Controller.Commands, before);
            }
        }
        [Fact]
        public void ReferenceReadingFetchedInSemiAutoCalibrationIsConvertedFromTheChannelsUnit()
        {
            ToolkitTests.EnsureDisplay();
            System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            // Only the controller's unit is restored afterwards. The reference channel's unit and
            // PV stay as this test sets them.
            Unit before = Controller.Entity.Unit;
            // The block in °F, as a step test's config leaves it; the reference channel stays in °C and reads 100.
            Controller.Entity.Unit = TemperatureUnit.F;
            ExternalReferenceChannel.Entity.SetTemperatureUnit(TemperatureUnit.C);
            // The channel's PV is set through reflection on `BaseChannel`, so the fetch reads a
            // known value of 100.
            typeof(ALVENEX.Core.Module.BaseChannel).GetProperty("PV").SetValue(ExternalReferenceChannel.Entity, 100.0);
            try
            {
                using (ALVENEX.UI.Setup.Service.ControllerCal.ControllerPVSemiAutoCorrectForm form = new ALVENEX.UI.Setup.Service.ControllerCal.ControllerPVSemiAutoCorrectForm(CalibrationRole.User, new float[] { 50, 100 }, false))
                {
                    // The form is never shown, so its `Load` handler is called directly to set it
                    // up before the fetch.
                    form.GetType().GetMethod("ControllerPVSemiAutoCorrectForm_Load", flags).Invoke(form, new object[] { form, EventArgs.Empty });
                    // Index 1 selects the second calibration point, 100, so the fetched reading is
                    // stored at `CalPoints[1]`.
                    form.GetType().GetField("calIndex", flags).SetValue(form, 1);
                    form.GetType().GetMethod("btnFetch_Tapped", flags).Invoke(form, new object[] { form, EventArgs.Empty });
                    ControllerCalibrationData data = (ControllerCalibrationData)form.GetType().GetField("currentCalShowData", flags).GetValue(form);
                    // Compared to three decimal places. The expected 100 is the reference reading
                    // in °C, not its °F value of 212.
                    Assert.Equal(100f, data.CalPoints[1], 3);
                }
            }
            finally
            {
                Controller.Entity.Unit = before;
            }
        }
        [Fact]
        public void DiagnosisLiveDataCarriesTheControlRelatedValuesTheRunningInfoShows()
        {
            // The board's DiagnosisEx reply: header, floats and calibration block, diagnosis block, control-related block.
            byte[] data = new byte[LiveData.BaseSize + DiagnosisLiveData.Size + ControlRelatedLiveData.Size];
            // Byte 4 of the header carries the live-data type. `TryParse` is also given
            // `DiagnosisEx` as the expected type.
            data[4] = (byte)LiveDataType.DiagnosisEx;
            // The control-related block begins after the base block and the diagnosis block, so
            // its offset is the sum of both sizes.
            int start = LiveData.BaseSize + DiagnosisLiveData.Size;
            float[] values = { 0.4f, 1500f, 0.25f, 1.5f, 13f, 43f, 28f, 23f, 101.3f };
            for (int i = 0; i < values.Length; i++)
            {
                // Each float takes four bytes in the machine's byte order, at `start + i * 4`. For
                // example, `values[2]` (0.25) lands at `start + 8`.
                BitConverter.GetBytes(values[i]).CopyTo(data, start + i * 4);
            }
            LiveData live;
            Assert.True(LiveData.TryParse(data, out live, (byte)LiveDataType.DiagnosisEx, true));
            // The parsed values are read from the static `LiveData.ControlRelatedData`, not from
            // `live`. The four asserts check offsets 0, 8, 24 and 32 of the block (indices 0, 2, 6
            // and 8).
            Assert.Equal(0.4f, LiveData.ControlRelatedData.ExpansionValveOpening);
            Assert.Equal(0.25f, LiveData.ControlRelatedData.SuctionPressureByCompressor);
            Assert.Equal(28f, LiveData.ControlRelatedData.RehydrationTemp);
            Assert.Equal(101.3f, LiveData.ControlRelatedData.APM);
        }
        [Fact]
        public void ControlDataFormsOfBothBlocksOpenWithTheirDesignerImages()
        {
            ToolkitTests.EnsureDisplay();
            // Both forms go through the same steps. Only the name of their start/stop button
            // differs, which is chosen in the assert.
            foreach (Form form in new Form[] { new ALVENEX.UI.Setup.Service.ControlDataFormL(), new ALVENEX.UI.Setup.Service.Update.Diagnosis.ControlDataFormH() })
            {
                using (form)
                {
                    // Closing the form as soon as it is shown makes `ShowDialog` return while the
                    // form is fully built.
                    form.Shown += delegate { form.Close(); };
                    form.ShowDialog();
                    // A non-null image shows that the button's designer image was loaded.
                    Assert.NotNull(((ucToolButton)Find(form, form is ALVENEX.UI.Setup.Service.ControlDataFormL ? "btn_StartStop" : "btnStartStop")).Image);
                }
            }
        }
        [Fact]
        public void WlanSwitchedOnInItsScreenOpensTheRadioAndTellsIt()
        {
            ToolkitTests.EnsureDisplay();
            // The radio is closed first so the screen opens in its off state. The assert below
            // checks this as `SelectedIndex` 1, and index 0 switches the radio on.
            ALVENEX.Wlan.WIFI.Lrd.WLAN.Entity.Close();
            using (ALVENEX.UI.Setup.Communication.WlanInfoForm form = new ALVENEX.UI.Setup.Communication.WlanInfoForm())
            {
                // Reading `Handle` creates the window handle, which work posted to the UI thread
                // from other threads needs before it can run.
                IntPtr handle = form.Handle;
                ucListOptionsItem onOff = (ucListOptionsItem)Find(form, "liWLANOnOff");
                ucListItem ssid = (ucListItem)Find(form, "liSSID");
                Assert.Equal(1, onOff.SelectedIndex);
                onOff.SelectedIndex = 0;
                // Setting `SelectedIndex` is followed by a direct call to the change handler,
                // which is what starts opening the radio.
                typeof(ALVENEX.UI.Setup.Communication.WlanInfoForm).GetMethod("liWLANOnOff_SelectedChanged", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(form, new object[] { onOff, EventArgs.Empty });
                DateTime end = DateTime.Now.AddSeconds(5);
                // Pumps messages so updates posted to the UI thread are applied. The loop ends
                // once the SSID row shows the opened message, or after 5 s.
                while (ssid.TailText != ALVENEX.Resources.StringsManager.GetString("ATC_WLAN_Msg_OpenedWLAN") && DateTime.Now < end)
                {
                    Application.DoEvents();
                }
                Assert.True(ALVENEX.Wlan.WIFI.Lrd.WLAN.Entity.IsOpen);
                Assert.True(ALVENEX.Core.Configs.Settings.WLANSettingProfile.IsOpened);
                Assert.Equal(ALVENEX.Resources.StringsManager.GetString("ATC_WLAN_Msg_OpenedWLAN"), ssid.TailText);
            }
            // Closes the radio again so later tests start with it off.
            ALVENEX.Wlan.WIFI.Lrd.WLAN.Entity.Close();
        }
        [Fact]
        public void AccessPointFoundByTheScanThreadJoinsTheListOnTheUIThread()
        {
            ToolkitTests.EnsureDisplay();
            using (ALVENEX.UI.Setup.Communication.WLANAccessPointsForm form = new ALVENEX.UI.Setup.Communication.WLANAccessPointsForm())
            {
                // The handle must exist before the scan thread posts its update to the form.
                IntPtr handle = form.Handle;
                System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                System.Collections.Generic.List<ALVENEX.Wlan.WIFI.Lrd.WIFIAccessPoint> list = (System.Collections.Generic.List<ALVENEX.Wlan.WIFI.Lrd.WIFIAccessPoint>)form.GetType().GetField("accessPointList", flags).GetValue(form);
                System.Threading.Thread scan = new System.Threading.Thread(delegate()
                {
                    // The found handler runs on a thread that is not the UI thread, the way a scan
                    // would call it.
                    form.GetType().GetMethod("Entity_OnWLanAccesspointFound", flags).Invoke(form, new object[] { null, new ALVENEX.Wlan.WIFI.Lrd.WIFIAccessPoint() { SSID = "Lab" } });
                });
                scan.Start();
                // While the UI thread pages or clears the list, the scan thread leaves it alone.
                System.Threading.Thread.Sleep(500);
                // No messages are pumped during the sleep, so an add that waits for the UI thread
                // cannot have reached the list yet.
                Assert.Empty(list);
                // Pumping lets the queued add run on the UI thread, and the loop lasts until the
                // scan thread has finished.
                while (scan.IsAlive)
                {
                    Application.DoEvents();
                }
                Assert.Single(list);
            }
        }
    }
}
