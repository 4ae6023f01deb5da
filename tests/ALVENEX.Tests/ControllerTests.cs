using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using ALVENEX.Apps.Annealing;
using ALVENEX.Module.Controller;
using SelreFen.Application.Core;
using Xunit;

namespace ALVENEX.Tests
{
    // Tests that start child processes run one at a time.
    [Collection("Child processes")]
    public class ControllerTests
    {
        internal static bool WaitFor(Func<bool> condition, int milliseconds)
        {
            DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
            while (!condition() && DateTime.Now < end)
                Thread.Sleep(100);
            return condition();
        }

        /// <summary>
        /// Mono's SerialPort needs the modem-line ioctls that stubs/build/libcepaths.so answers on a
        /// pseudo-terminal; without it in this process the test runs itself again under it.
        /// </summary>
        internal static bool RunUnderPreload(string testName)
        {
            if (File.ReadAllText("/proc/self/maps").Contains("libcepaths"))
                return false;
            string root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../.."));
            ProcessStartInfo info = new ProcessStartInfo("dotnet", string.Format("test \"{0}\" --no-build --filter FullyQualifiedName~{1}",
                Path.Combine(root, "tests/ALVENEX.Tests/ALVENEX.Tests.csproj"), testName)) { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory };
            info.EnvironmentVariables["LD_PRELOAD"] = Path.Combine(root, "stubs/build/libcepaths.so");
            // The CE folders the controller writes (profiles) land in a data folder outside the tree, fresh each
            // run, holding the device's folders as stubs/start.sh makes them.
            string data = Path.Combine(Path.GetTempPath(), "alvenex-controller-test-" + Guid.NewGuid().ToString("N"));
            foreach (string folder in new[] { "FlashDisk/ALVENEX/userdata/Profiles", "Hard Disk", "Storage_Card", "Temp", "Windows" })
                Directory.CreateDirectory(Path.Combine(data, folder));
            info.EnvironmentVariables["CEPATHS_ROOT"] = data;
            try
            {
                Process child = Process.Start(info);
                string output = child.StandardOutput.ReadToEnd();
                child.WaitForExit();
                Assert.True(child.ExitCode == 0 && output.Contains("Passed!"), output);
            }
            finally
            {
                Directory.Delete(data, true);
            }
            return true;
        }

        /// <summary>
        /// The controller on the board stand-in over a socat pseudo-terminal pair: COM3 in the working
        /// folder (where Mono opens the port name) is the program's end.
        /// </summary>
        [Fact]
        public void ControllerInitialisesAndControlsTheBlockOnTheStandIn()
        {
            if (RunUnderPreload("ControllerTests"))
                return;
            string dir = Environment.CurrentDirectory;
            string boardEnd = Path.Combine(dir, "COM3.board");
            string standIn = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/ControllerBoard/bin/Debug/ControllerBoard.exe"));
            Process socat = Process.Start(new ProcessStartInfo("socat", string.Format("-d -d pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", Path.Combine(dir, "COM3"), boardEnd)) { UseShellExecute = false, RedirectStandardError = true });
            Process board = null;
            try
            {
                Assert.True(WaitFor(() => File.Exists(Path.Combine(dir, "COM3")) && File.Exists(boardEnd), 5000));
                board = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\"", standIn, boardEnd)) { UseShellExecute = false });
                // The initializer's retries span a few seconds; a cold start of the stand-in takes longer, so
                // the controller starts once the board answers.
                string sn;
                Assert.True(WaitFor(() => (Controller.CommClient.IsOpen || Controller.CommClient.Connect()) && Controller.Commands.GetSerialNumber(out sn), 120000));

                Controller.PowerOn();
                Controller.StartInitializer();
                Assert.True(Controller.ControllerInitializeFinishedEvent.WaitOne(30000));
                Assert.True(Controller.IsControllerInitializedOk);
                Controller controller = Controller.Entity;
                Assert.StartsWith("ALVENEX-LC", controller.SWVersion.Text);
                Assert.Equal(ControllerType.LowTemperatureDryBlock, controller.ControllerType);
                Assert.Equal(-40f, controller.InnerLRV);
                Assert.Equal(155f, controller.InnerURV);

                // A fast slew (20 °C/s) and no dwell, so the block gets there and settles at once.
                ControlOptions fast = new ControlOptions(controller.CtrlOptions);
                fast.SlewRatePerMintue = 1200;
                fast.StabilizationDwellMinutes = 0;
                Assert.True(controller.SetControlParams(fast));
                int pvChanges = 0;
                bool arrived = false;
                controller.OnPVValueChanged += (ch, v) => pvChanges++;
                controller.OnTargetArrivalChanged += (ch, a) => arrived |= a;
                double start = controller.PV;

                Assert.True(controller.SetTargetValue(100));
                Assert.True(controller.SetControl());
                Assert.True(WaitFor(() => Math.Abs(controller.PV - 100) < 0.01 && arrived, 20000));
                Assert.True(start < 50 && pvChanges > 1);
                Assert.True(controller.IsControlling);

                controller.TemperatureUnit = TemperatureUnit.F;
                Assert.True(WaitFor(() => Math.Abs(controller.PV - 212) < 0.02, 5000));
                Assert.Equal(311, controller.URV, 3);
                Assert.Equal(311, controller.SetpointUpper, 3);
                controller.TemperatureUnit = TemperatureUnit.C;

                // Annealing heats at 30 °C/min: the board is sent 0.5 °C/s.
                AnnealingManager annealing = new AnnealingManager(new AnnealingConfig("ANX") { AnnealingTemperature = 60, CoolingTemperature = 50, AnnealingTime = TimeSpan.FromMinutes(1) });
                annealing.Start();
                Assert.True(WaitFor(() => annealing.Status == AnnealingProcess.Heating && controller.Livedata.TargetSlewRate == 0.5f, 10000));
                annealing.Stop();

                Assert.True(controller.SetMeasure());
                Assert.True(WaitFor(() => controller.Status == ControlStatus.Measure && controller.Livedata.Status == ControlStatus.Measure, 5000));
                Assert.False(controller.IsControlling);

                // The control time-out action reads back as it was set.
                uint outTime;
                ControlStatus outStatus;
                float outTarget;
                Assert.True(Controller.Commands.SetControlTimeOutAction(600, ControlStatus.Measure, 25f));
                Assert.True(Controller.Commands.GetControlTimeOutAction(out outTime, out outStatus, out outTarget));
                Assert.Equal(600u, outTime);

                // The board lost: reported as a failed initialisation, the readings no longer held.
                board.Kill();
                Assert.True(WaitFor(() => !Controller.IsControllerInitializedOk && double.IsNaN(controller.PV), 60000));
            }
            finally
            {
                Controller.Entity.Stop();
                Controller.CommClient.Close();
                if (board != null && !board.HasExited) board.Kill();
                if (!socat.HasExited) socat.Kill();
            }
        }
    }
}
