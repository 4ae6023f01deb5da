/*
 * Tests the electric module in three ways. Some check HART frame encoding and channel parameter
 * cloning directly. Some hand a probe call to BoardRig, which builds a temporary folder with
 * serial pseudo-terminals and the electrical board stub, runs the probe in a child csharp process,
 * and turns its printed key=value lines into a dictionary. The probe classes, HartProbe and
 * ElectricityProbe, run only inside that child and report through BoardRig.Print and
 * BoardRig.WaitFor. The form tests open settings screens and drive their modal dialogs with a
 * WinForms timer and reflection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using ALVENEX.Core.Module;
using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HART.Device;
using ALVENEX.FieldBus.HARTDD;
using ALVENEX.FieldBus.HARTDD.Parser.Common;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.OS.Async;
using Xunit;

namespace ALVENEX.Tests
{
    // Tests that start child processes run one at a time.
    [Collection("Child processes")]
    public class ElectricityTests
    {
        /// <summary>
        /// Builds a request, checks its exact wire bytes, then builds a response and checks that
        /// TryParse accepts it whole, needs more bytes when it is one byte short, and rejects it
        /// after a bit flip.
        /// </summary>
        [Fact]
        public void HartFrameRoundTripsAndRejectsCorruption()
        {
            // Address 0x11 0x2A 0x00 0x01 0x02, command 13 and a null payload, so the byte count
            // on the wire is 0.
            HartFrame request = HartFrame.Request(new byte[] { 0x11, 0x2A, 0x00, 0x01, 0x02 }, 13, null);
            // The argument 5 gives the five leading 0xFF bytes in the expected array.
            byte[] bytes = request.ToBytes(5);
            // The first address byte goes out as 0x91, with its high bit set. The last byte is the
            // XOR of every byte from the delimiter on; the 0x00 address byte and the zero byte
            // count drop out of the expression because XOR with zero changes nothing.
            Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0x82, 0x91, 0x2A, 0x00, 0x01, 0x02, 13, 0, 0x82 ^ 0x91 ^ 0x2A ^ 0x01 ^ 0x02 ^ 13 }, bytes);

            // Response code 0, device status 0x40 and "TT-101" packed into 6 characters.
            HartFrame reply = HartFrame.Response(request, 0, 0x40, HartFrame.PackAscii("TT-101", 6));
            // Two preambles this time, so the same parser is also checked with a different
            // preamble count.
            byte[] replyBytes = reply.ToBytes(2);
            HartFrame parsed;
            // A complete frame makes TryParse return the number of bytes it used, here the whole
            // buffer.
            Assert.Equal(replyBytes.Length, HartFrame.TryParse(replyBytes, replyBytes.Length, out parsed));
            Assert.True(parsed.IsResponse && parsed.IsLongAddress);
            Assert.Equal(0x40, parsed.DeviceStatus);
            Assert.Equal("TT-101", HartFrame.UnpackAscii(parsed.Payload, 0, 6));
            // One byte short gives 0, meaning the frame is incomplete, not invalid.
            Assert.Equal(0, HartFrame.TryParse(replyBytes, replyBytes.Length - 1, out parsed));

            // With two preambles, index 12 lies past the header inside the frame body, so flipping
            // bit 2 breaks only the checksum.
            replyBytes[12] ^= 0x04;
            // A checksum mismatch gives -1, which is distinct from the incomplete result 0.
            Assert.Equal(-1, HartFrame.TryParse(replyBytes, replyBytes.Length, out parsed));
        }

        /// <summary>
        /// ChannelCode is derived from the item, group and wires that Parse was given. The clone
        /// must carry it over, otherwise the edited copy reports another channel.
        /// </summary>
        [Fact]
        public void ResistanceSettingsKeepTheirChannelCodeWhenCloned()
        {
            // The channel settings screen edits a clone of the channel's parameters.
            ElectricChannelParams fourWire = ElectricChannelParams.Parse(ElectricalChannelItem.R400, ChannelGroup.CHA, Wires.Four);

            // R400 in group CHA with four wires maps to R400_4W_1.
            Assert.Equal(ElectricalChannelCode.R400_4W_1, fourWire.Clone().ChannelCode);
        }

        [Fact]
        public void HartMasterPollsTheStandInTransmitterAndReadsItThroughItsDescription()
        {
            // The board starts with its block at 50; the probe polls address 0 on COM1.
            Dictionary<string, string> values = BoardRig.Run("ALVENEX.Tests.HartProbe.Run();", "block=50\n");
            // Device type 0x0037 revision 3 is made the device class of 011.
            Assert.Equal("VDD_0037_3709_03", values["class"]);
            // The tag, range and unit come from reads made through the device description, not
            // from fixed values in the probe.
            Assert.Equal("TT-101", values["tag"]);
            Assert.Equal("0~100 degC", values["range"]);
            Assert.Equal("degC", values["pvunit"]);
            // The upper range value written as 150 is read back from the device, and LRV and unit
            // stay as they were.
            Assert.Equal("0~150 degC", values["rerange"]);
        }

        [Fact]
        public void ElectricityReadsChannelsSwitchAndHartFromTheBoardStandIn()
        {
            // The state file sets the block to 50, the current source to 12 mA and the switch
            // point to 40.
            Dictionary<string, string> values = BoardRig.Run("ALVENEX.Tests.ElectricityProbe.Run();", "block=50\nmA=12\nswitch=40\n");
            // On failure the whole probe output is shown as the assertion message.
            Assert.True(values.ContainsKey("init") && values["init"] == "True", values["output"]);
            // CH1: a Pt100 in the block at 50 °C, read as 4-wire resistance and shown in °C; CH2: 12 mA.
            Assert.InRange(double.Parse(values["ch1"], CultureInfo.InvariantCulture), 49.95, 50.05);
            Assert.Equal("℃", values["ch1unit"]);
            Assert.InRange(double.Parse(values["ch2"], CultureInfo.InvariantCulture), 11.999, 12.001);
            // The switch set at 40 °C opens when the block falls to 30 °C.
            Assert.Equal("Open", values["switch"]);
            // HART: the transmitter on the loop is found, its tag and range read, and its PV follows the block.
            Assert.Equal("TT-101", values["tag"]);
            // GetHartRange yields doubles, so the range is printed without a unit.
            Assert.Equal("0~100", values["range"]);
            // The probe rewrites the state file to block=30 before the HART part, so the PV is
            // expected near 30.
            Assert.InRange(double.Parse(values["pv"], CultureInfo.InvariantCulture), 29.9, 30.1);
        }

        [Fact]
        public void ChannelLoadedAloneLeavesTheReferenceChannelAsItWas()
        {
            // No switch value in the state file, because only the reference channel is read.
            Dictionary<string, string> values = BoardRig.Run("ALVENEX.Tests.ElectricityProbe.LoadOneChannel();", "block=50\nmA=12\n");
            // "after" is missing if LoadChannels threw, so the output is shown instead.
            Assert.True(values.ContainsKey("after"), values["output"]);
            Assert.Equal(values["before"], values["after"]);
        }

        [Fact]
        public void HartWorkerDisposedWhileItsThreadRunsLeavesTheProgramRunning()
        {
            // The probe prints "disposed" only after all 20 disposals and a further half-second
            // pause.
            Dictionary<string, string> values = BoardRig.Run("ALVENEX.Tests.ElectricityProbe.DisposeRunningWorkers();", "block=50\n");
            // Any value but "20", or no line at all, means the child process did not reach the
            // end.
            Assert.True(values.ContainsKey("disposed") && values["disposed"] == "20", values["output"]);
        }

        [Fact]
        public void SignalResolutionPickedBackToTheStoredOneIsTheOneKept()
        {
            // The settings form needs a display.
            ToolkitTests.EnsureDisplay();
            // The stored setting is an index from 0 to 4 into this list of resolution labels.
            string stored = new string[] { "1", "0.1", "0.01", "0.001", "0.0001" }[ElectricitySettings.CurrentVoltageResolution];
            // The other pick always differs from the stored one, so the second pick really changes
            // the value back.
            string other = stored == "0.01" ? "0.1" : "0.01";
            using (ALVENEX.UI.Base.Main.ElectricitySettingsForm form = new ALVENEX.UI.Base.Main.ElectricitySettingsForm())
            {
                // The second argument of Find makes it search nested controls as well.
                ALVENEX.Windows.Forms.ucListItem row = (ALVENEX.Windows.Forms.ucListItem)form.Controls.Find("liElectricSignalResolution", true)[0];
                // The click handler is private, so reflection calls it as a tap on the row would.
                System.Reflection.MethodInfo click = form.GetType().GetMethod("liElectricSignalResolution_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                // Picks the other resolution, then the stored one. The row must end up showing the
                // stored value, and the mA channel's decimals must follow the setting.
                foreach (string pick in new string[] { other, stored })
                {
                    // The resolution list opens as a dialog; a tap on the option closes it.
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                    // The tick runs on the UI thread inside the modal dialog's message loop, so it
                    // can find and press the open list.
                    timer.Tick += delegate
                    {
                        foreach (System.Windows.Forms.Form open in System.Windows.Forms.Application.OpenForms)
                        {
                            // Forms other than the radio list, such as the settings form itself,
                            // are skipped.
                            if (!(open is ALVENEX.UI.Components.RadioListForm)) continue;
                            // Stopping the timer marks the dialog as handled; the retry loop below
                            // reads that through timer.Enabled.
                            timer.Stop();
                            foreach (System.Windows.Forms.Control option in AllControls(open))
                            {
                                // OnClick is protected on Control, so reflection raises the click
                                // that closes the list.
                                if (option is ALVENEX.Windows.Forms.ucRadioButton && option.Text == pick)
                                    typeof(System.Windows.Forms.Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(option, new object[] { EventArgs.Empty });
                            }
                            // Only the first radio list found is handled.
                            break;
                        }
                    };
                    // Started before the click, because the click blocks in ShowDialog until the
                    // dialog closes.
                    timer.Start();
                    // Mono's ShowDialog now and then returns before the dialog is up: open it again.
                    for (int i = 0; i < 3 && timer.Enabled; i++)
                        click.Invoke(form, new object[] { row, EventArgs.Empty });
                    // Disposed after each pick, so a timer left over never fires into the next
                    // dialog.
                    timer.Dispose();
                }
                // TailText shows the label of the chosen resolution.
                Assert.Equal(stored, row.TailText);
                // The setting and the channel's decimals use the same index, so they must be equal
                // after the round trip.
                Assert.Equal(ElectricitySettings.CurrentVoltageResolution, ElectricalChannel.CHA_mA.Decimals);
            }
        }

        [Fact]
        public void StandardFixedCJCTypedInFahrenheitIsStoredInCelsiusAndShownAsTyped()
        {
            ToolkitTests.EnsureDisplay();
            // The system unit is global; it is saved here and restored in finally, so later tests
            // see it unchanged.
            TemperatureUnit unit = ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit;
            ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit = TemperatureUnit.F;
            try
            {
                using (ALVENEX.UI.Base.Block.BlockStandardMeasureSetupForm form = new ALVENEX.UI.Base.Block.BlockStandardMeasureSetupForm())
                {
                    System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
                    // CHType is non-public, so reflection sets the thermocouple page.
                    form.GetType().GetProperty("CHType", flags).SetValue(form, ALVENEX.UI.Base.Block.ChannelType.TC, null);
                    // The channel's own CJC is Automatic; a sensor picked then gives the form new params, on which Fixed is tapped.
                    TCParams own = (TCParams)form.CurrentParams;
                    own.CJCType = CJCType.Auto;
                    // Replaces the params with a new Fixed TCParams that keeps the group, fixed
                    // value and sensor of the channel's own, Automatic ones.
                    form.GetType().GetProperty("CurrentParams").SetValue(form, new TCParams(own.IsCHAGroup, CJCType.Fixed, own.FixedCelsius, own.Sensor), null);
                    // 68 °F entered in the numeric box that the fixed value row opens.
                    System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                    timer.Tick += delegate
                    {
                        foreach (System.Windows.Forms.Form open in System.Windows.Forms.Application.OpenForms)
                        {
                            ALVENEX.UI.Components.NumericBox box = open as ALVENEX.UI.Components.NumericBox;
                            if (box == null) continue;
                            timer.Stop();
                            // 68 °F is (68 − 32) × 5 / 9 = 20 °C, the value asserted below.
                            box.Value = 68;
                            // Setting DialogResult closes the modal box and makes the form accept
                            // the value.
                            box.DialogResult = System.Windows.Forms.DialogResult.OK;
                            break;
                        }
                    };
                    // Started before the click, because the click blocks in ShowDialog until the
                    // dialog closes.
                    timer.Start();
                    // Mono's ShowDialog now and then returns before the dialog is up: open it again.
                    for (int i = 0; i < 3 && timer.Enabled; i++)
                        form.GetType().GetMethod("liCJCFixedValue_Click", flags).Invoke(form, new object[] { form, EventArgs.Empty });
                    // Disposed here so it cannot fire after the form is gone.
                    timer.Dispose();
                    // Stored in Celsius: 20, compared to three decimal places.
                    Assert.Equal(20, ((TCParams)form.CurrentParams).FixedCelsius, 3);
                    // The CJC type list must still show the Fixed entry that was tapped, not the
                    // channel's own Automatic.
                    Assert.Equal(1, ((ALVENEX.Windows.Forms.ucListOptionsItem)form.Controls.Find("liCJCType", true)[0]).SelectedIndex);
                    // Shown in the system unit as typed, with two decimals.
                    Assert.Equal("68.00", ((ALVENEX.Windows.Forms.ucListItem)form.Controls.Find("liCJCFixedValue", true)[0]).TailText);
                }
            }
            finally
            {
                // Runs even when an assertion fails.
                ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit = unit;
            }
        }

        /// <summary>
        /// Collects every control below parent depth first, each parent before its children. The
        /// parent itself is left out.
        /// </summary>
        private static System.Windows.Forms.Control[] AllControls(System.Windows.Forms.Control parent)
        {
            List<System.Windows.Forms.Control> all = new List<System.Windows.Forms.Control>();
            foreach (System.Windows.Forms.Control c in parent.Controls)
            {
                all.Add(c);
                all.AddRange(AllControls(c));
            }
            return all.ToArray();
        }
    }

    /// <summary>
    /// The electrical board stand-in (stubs/ElectricalBoard) behind socat pseudo-terminals linked as COM0 and
    /// COM1 in a fresh data folder, and a probe run there in a child Mono process that has the stubs'
    /// LD_PRELOAD library, as the program has (Mono's SerialPort sets modem lines a pseudo-terminal refuses).
    /// The probe prints key=value lines.
    /// </summary>
    public static class BoardRig
    {
        /// <summary>
        /// Four directory levels above the test binaries, the folder that holds stubs/.
        /// </summary>
        static string Root
        {
            get { return Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../..")); }
        }

        /// <summary>
        /// Both output streams are redirected so the caller can collect them. The entries in env
        /// are added to or override the inherited environment.
        /// </summary>
        static Process Start(string file, string args, string dir, Dictionary<string, string> env)
        {
            // UseShellExecute must be false for redirection and for the environment entries.
            ProcessStartInfo info = new ProcessStartInfo(file, args) { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            if (env != null)
                foreach (KeyValuePair<string, string> pair in env) info.EnvironmentVariables[pair.Key] = pair.Value;
            return Process.Start(info);
        }

        /// <summary>
        /// Runs one probe call against the board stub and returns its key=value lines, plus the raw
        /// text under "output". Every process started here is killed and the folder is deleted,
        /// even on failure.
        /// </summary>
        public static Dictionary<string, string> Run(string probeCall, string state)
        {
            // A unique folder per run, so runs never share ports or state files.
            string dir = Path.Combine(Path.GetTempPath(), "electric-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            // The board reads boards.state; a probe can rewrite it mid-run to change what the
            // board reports.
            File.WriteAllText(Path.Combine(dir, "boards.state"), state);
            List<Process> processes = new List<Process>();
            try
            {
                // Each socat pairs two pseudo-terminals: COMn for the program and COMn.board for
                // the board.
                foreach (string port in new[] { "COM0", "COM1" })
                    processes.Add(Start("socat", string.Format("pty,link={0}/{1},raw,echo=0 pty,link={0}/{1}.board,raw,echo=0", dir, port), dir, null));
                // Waits up to 50 × 100 ms, 5 s, for both board-side links. It goes on regardless
                // after that, and the board then fails to open a missing port.
                for (int i = 0; i < 50 && !(File.Exists(Path.Combine(dir, "COM0.board")) && File.Exists(Path.Combine(dir, "COM1.board"))); i++)
                    Thread.Sleep(100);
                // The board is started only after the links exist, because it opens them by name.
                processes.Add(Start("mono", string.Format("{0}/stubs/ElectricalBoard/bin/Debug/ElectricalBoard.exe COM0.board COM1.board boards.state", Root), dir, null));

                // The probe loads the test assembly from here, and MONO_PATH lets it resolve its
                // dependencies.
                string bin = AppDomain.CurrentDomain.BaseDirectory;
                // The HART worker pumps window messages, so the probe needs a display: Xvfb where there is none.
                string probeArgs = string.Format("-r:{0} -e \"{1}\"", Path.Combine(bin, "ALVENEX.Tests.dll"), probeCall);
                // With DISPLAY unset, xvfb-run -a starts a server on a free display number.
                bool hasDisplay = !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY"));
                // CEPATHS_ROOT points the preloaded library at the temporary folder; the probe's
                // working directory is that same folder.
                Process probe = Start(hasDisplay ? "csharp" : "xvfb-run", hasDisplay ? probeArgs : "-a csharp " + probeArgs, dir,
                    new Dictionary<string, string> { { "MONO_PATH", bin }, { "LD_PRELOAD", Root + "/stubs/build/libcepaths.so" }, { "CEPATHS_ROOT", dir } });
                // Both streams go into one buffer.
                StringBuilder output = new StringBuilder();
                // The handlers run on other threads, so the lock keeps lines from interleaving
                // mid-append. A null Data marks the end of a stream and is dropped.
                DataReceivedEventHandler collect = (sender, e) => { if (e.Data != null) lock (output) output.AppendLine(e.Data); };
                probe.OutputDataReceived += collect;
                probe.ErrorDataReceived += collect;
                // Reading starts only after the handlers are attached, so no early line is lost.
                probe.BeginOutputReadLine();
                probe.BeginErrorReadLine();
                // Mono now and then hangs at the end of the probe, after its last line: end it and its children.
                if (!probe.WaitForExit(120000))
                {
                    // pkill -P kills the probe's children, such as csharp under xvfb-run, before
                    // the probe itself.
                    Process.Start("pkill", "-P " + probe.Id).WaitForExit();
                    probe.Kill();
                }
                // Up to five more seconds for the probe to end after a kill.
                probe.WaitForExit(5000);

                Dictionary<string, string> values = new Dictionary<string, string>();
                foreach (string line in output.ToString().Split('\n'))
                {
                    // Splits at the first '=' only, so a value may hold '=' itself. Lines without
                    // '=' are skipped, and a key printed twice keeps its last value.
                    string[] kv = line.Trim().Split(new[] { '=' }, 2);
                    if (kv.Length == 2) values[kv[0]] = kv[1];
                }
                // Added last, so it replaces any "output" key the probe printed.
                values["output"] = output.ToString();
                return values;
            }
            finally
            {
                // Killed in reverse start order: board first, then the socat pairs. Killing a
                // process that has already exited throws InvalidOperationException, which is
                // ignored.
                for (int i = processes.Count - 1; i >= 0; i--)
                {
                    try { processes[i].Kill(); } catch (InvalidOperationException) { }
                }
                // Recursive, so the links and the state file go too.
                Directory.Delete(dir, true);
            }
        }

        /// <summary>
        /// Checks condition every 100 ms, seconds × 10 times, and returns true as soon as it holds.
        /// It returns false on timeout, and at once without checking when seconds is 0 or less.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int seconds)
        {
            for (int i = 0; i < seconds * 10; i++)
            {
                if (condition()) return true;
                Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>
        /// Invariant culture writes doubles with '.', which the tests read back with
        /// InvariantCulture. A null value prints an empty string after '='.
        /// </summary>
        public static void Print(string key, object value)
        {
            Console.WriteLine(key + "=" + Convert.ToString(value, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>The HART master on COM1 polls address 0, reads tag, range and PV unit through the device's description and writes a new range.</summary>
    public static class HartProbe
    {
        public static void Run()
        {
            // COM1 is the program side of the second socat pair.
            Hart hart = new Hart("COM1");
            // Null when nothing answers at address 0 or the device is not a description-based
            // device, and then only an empty class line is printed.
            HartDDDevice device = hart.Poll(0) as HartDDDevice;
            BoardRig.Print("class", device == null ? null : device.GetType().Name);
            if (device == null) return;
            foreach (string name in new[] { "Tag", "URV", "PV" })
                device.SendCommand(device.FindParam(name).ReadCommand);
            BoardRig.Print("tag", device.FindParam("Tag"));
            BoardRig.Print("range", device.FindParam("LRV") + "~" + device.FindParam("URV") + " " + device.FindParam("RangeUnit"));
            BoardRig.Print("pvunit", device.FindParam("PVUnit"));
            // A new upper range value goes out with command 35 together with the unit and LRV it keeps.
            Param urv = device.FindParam("URV").Clone();
            urv.SetValue(150f);
            device.SendCommand(urv.WriteCommand, urv.WriteCommand.GetRequestData());
            // Reads URV back, so the printed range is what the device now holds.
            device.SendCommand(device.FindParam("URV").ReadCommand);
            BoardRig.Print("rerange", device.FindParam("LRV") + "~" + device.FindParam("URV") + " " + device.FindParam("RangeUnit"));
        }
    }

    /// <summary>Drives Electricity in the child process and prints what it read as key=value lines.</summary>
    public static class ElectricityProbe
    {
        public static void Run()
        {
            bool? initialized = null;
            // Set before StartInitializer, so the result cannot be reported before anything
            // listens.
            Electricity.OnElectricityInitialized = ok => initialized = ok;
            Electricity.PowerOn();
            Electricity.StartInitializer(true);
            // Waits at most 30 s; on timeout initialized stays null.
            BoardRig.WaitFor(() => initialized != null, 30);
            BoardRig.Print("init", initialized);
            // A null result from a timeout and a false result both end the probe after the "init"
            // line.
            if (initialized != true) return;
            Electricity electricity = Electricity.Entity;

            // Pt100 with the 385 curve and 100 Ω at 0 °C, read as four-wire resistance on CH1.
            RTDParams rtd = new RTDParams(ChannelGroup.CHA, Wires.Four, new RTD(RTD.Pt100_385, 100d, "Pt100", string.Empty, string.Empty));
            electricity.LoadChannels(ElectricalChannel.CHA_RTD, rtd, ElectricalChannel.CHB_mA, new mAParams(ChannelGroup.CHB, Wires.Two));
            double ch1 = double.NaN, ch2 = double.NaN;
            // Keeps only the latest pair. The NaN start fails the check below until a first
            // reading arrives.
            electricity.OnMeasuringValueChanged += (sender, a, b, cjcA, cjcB) => { ch1 = a; ch2 = b; };
            // The values are printed even when the wait times out, so the test shows what was
            // read.
            BoardRig.WaitFor(() => Math.Abs(ch1 - 50) < 0.5 && Math.Abs(ch2 - 12) < 0.1, 10);
            BoardRig.Print("ch1", ch1);
            BoardRig.Print("ch1unit", electricity.CHA.Unit.Name);
            BoardRig.Print("ch2", ch2);

            SwitchStatus? switched = null;
            // The switch channel takes its temperature from this delegate: 30 °C with 2 decimals.
            Electricity.GetTemperatureValuesForSwitch = () => new[] { new TUnitValue(new TValue(30, 2), TemperatureUnit.C) };
            // CHB is set to none, so only the switch channel is measured.
            electricity.LoadChannels(ElectricalChannel.CHA_Switch, new SwitchParams(ChannelGroup.CHA, Wires.Two, SwitchCategory.Switch), ElectricalChannel.CHB_None, ElectricalChannel.CHB_None.ChannelParams);
            // Subscribed after loading, so the first status reported is the one from the 50 °C
            // block.
            ElectricalChannel.CHA_Switch.OnSwitchStatusChanged += (object sender, ref SwitchAction action) => switched = action.Status;
            // At 50 °C the switch set at 40 °C reads closed; the change to watch is its opening.
            BoardRig.WaitFor(() => switched == SwitchStatus.Closed, 10);
            // Cleared so that only a change after the state rewrite is seen.
            switched = null;
            // A relative path, so it hits the state file the board reads in the working folder;
            // the block falls to 30.
            File.WriteAllText("boards.state", "block=30\nmA=12\nswitch=40\n");
            BoardRig.WaitFor(() => switched != null, 10);
            // Prints an empty value if no change arrived within 10 s.
            BoardRig.Print("switch", switched);

            ElectricalHartChannel hart = ElectricalChannel.CHA_HART;
            // Loads the HART channel on CHA, with CHB left as it is.
            electricity.LoadChannels(hart, new HartParams(ChannelGroup.CHA, Wires.Two));
            hart.StartToPollDevice();
            // Waits up to 20 s for both the connection and the process information.
            BoardRig.WaitFor(() => hart.IsHartConnected && hart.IsHartProcessInfoInitialled, 20);
            double lower, upper;
            Unit unit;
            hart.GetHartRange(out lower, out upper, out unit);
            // An empty tag is printed when no device is connected.
            BoardRig.Print("tag", hart.ConnectedDevice == null ? null : hart.ConnectedDevice.Tag);
            BoardRig.Print("range", lower + "~" + upper);
            // The block is at 30 °C since the state rewrite, so the PV should settle there.
            BoardRig.WaitFor(() => Math.Abs(hart.PV - 30) < 0.5, 10);
            BoardRig.Print("pv", hart.PV);
        }

        /// <summary>CH1 is loaded alone, as a task or SCPI does, while the reference channel is off; its item is printed before and after.</summary>
        public static void LoadOneChannel()
        {
            // Printed before LoadChannels, so the test can compare the reference channel with its
            // state after.
            BoardRig.Print("before", Electricity.Entity.CHRef.Item);
            Electricity.Entity.LoadChannels(ElectricalChannel.CHA_mA, new mAParams(ChannelGroup.CHA, Wires.Two));
            BoardRig.Print("after", Electricity.Entity.CHRef.Item);
        }

        /// <summary>Disposes workers whose thread is busy with a standing call; a line is printed only if the process lives on.</summary>
        public static void DisposeRunningWorkers()
        {
            // Counts finished disposals; it reaches 20 only if every Dispose returns.
            int disposed = 0;
            for (; disposed < 20; disposed++)
            {
                // Interval 0: the worker runs its call again without pausing.
                XaAsyncWorker worker = new XaAsyncWorker { Interval = 0 };
                worker.AddA(new XAsyncCall(null, delegate(XAsyncCall call, out XAsyncCallResult result) { result = XAsyncCallResult.Succeed; }, -1));
                // The 30 ms sleep lets the thread start and enter the call before Dispose.
                worker.Start();
                Thread.Sleep(30);
                worker.Dispose();
            }
            // Gives any failure from the disposed threads time to end the process before the line
            // is printed.
            Thread.Sleep(500);
            BoardRig.Print("disposed", disposed);
        }
    }
}
