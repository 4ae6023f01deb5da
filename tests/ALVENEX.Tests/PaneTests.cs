/*
 * Shows the main window's electricity and controller panes against simulated boards. Each test
 * hands a probe call and board settings to BoardRig.Run and checks the key/value pairs the probe
 * reports through BoardRig.Print; the "output" entry serves as the failure message. The probes
 * drive the real Controller and Electricity singletons: they power on, start the initializer, wait
 * for it, then build the pane in a shown Form and pump messages until its labels change.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.UI.Base.Main;
using Xunit;

namespace ALVENEX.Tests
{
    // Tests that start child processes run one at a time.
    [Collection("Child processes")]
    public class PaneTests
    {
        [Fact]
        public void ElectricityPaneShowsTheReadingOfTheChannelLoaded()
        {
            Dictionary<string, string> values = BoardRig.Run("ALVENEX.Tests.ElectricityPaneProbe.Run();", "block=50\nmA=7.5\n");
            // Before any channel is loaded the PV label shows six dashes.
            Assert.True(values.ContainsKey("before") && values["before"] == "------", values["output"]);
            // The block settings give 7.5 mA, and the pane is expected to show it with four
            // decimals.
            Assert.Equal("7.5000", values["after"]);
        }

        [Fact]
        public void ControllerPaneMadeAfterStartUpShowsTheBoardLostAndBack()
        {
            Dictionary<string, string> values = BoardRig.Run("ALVENEX.Tests.ControllerPaneProbe.Run();", "block=23\n");
            // Once the board process is killed the PV label falls back to dashes and the standby
            // button is hidden; a fresh board answering on the same port (block=23) brings back
            // "23.00" and the button.
            Assert.True(values.ContainsKey("lost") && values["lost"] == "------ False", values["output"]);
            Assert.Equal("23.00 True", values["back"]);
        }
    }

    /// <summary>
    /// The main window's controller pane, made after the controller started on its board stand-in (COM3, as
    /// stubs/start.sh links it): the board stops answering, then a new stand-in answers on the same port.
    /// </summary>
    public static class ControllerPaneProbe
    {
        public static void Run()
        {
            // Goes up four folders from the test assembly's folder to reach the ControllerBoard
            // build output.
            string standIn = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ControllerPaneProbe).Assembly.Location), "../../../../stubs/ControllerBoard/bin/Debug/ControllerBoard.exe"));
            // Makes the profile folder exist under the working folder before the controller
            // starts.
            Directory.CreateDirectory("FlashDisk/ALVENEX/userdata/Profiles");
            // socat joins two linked ptys: the program opens COM3 and the board program opens
            // COM3.board.
            Process socat = Process.Start("socat", "pty,raw,echo=0,link=COM3 pty,raw,echo=0,link=COM3.board");
            Process board = null;
            try
            {
                BoardRig.WaitFor(() => File.Exists("COM3") && File.Exists("COM3.board"), 5);
                board = Process.Start("mono", standIn + " COM3.board");
                string sn;
                // Connect is only tried while the port is closed, and the wait ends once the board
                // answers a serial-number request.
                BoardRig.WaitFor(() => (Controller.CommClient.IsOpen || Controller.CommClient.Connect()) && Controller.Commands.GetSerialNumber(out sn), 120);
                Controller.PowerOn();
                Controller.StartInitializer();
                // The result of WaitOne is ignored, so after the 30000 ms timeout the probe goes
                // on even if initializing never finished.
                Controller.ControllerInitializeFinishedEvent.WaitOne(30000);
                Form form = new Form();
                ucController pane = new ucController();
                // The pane is given a size and put in a shown form so that its child controls
                // exist and can update.
                pane.Size = new System.Drawing.Size(640, 230);
                form.Controls.Add(pane);
                form.Show();
                // The true flag searches all nested controls; the first match is taken for each
                // name.
                Control pv = pane.Controls.Find("lblPV", true)[0], button = pane.Controls.Find("btnStandby", true)[0];
                board.Kill();
                // Polls for up to 600 × 100 ms = 60 s, pumping messages so the pane can refresh
                // its label.
                for (int i = 0; i < 600 && pv.Text != "------"; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(100); }
                BoardRig.Print("lost", pv.Text + " " + button.Visible);
                board = Process.Start("mono", standIn + " COM3.board");
                for (int i = 0; i < 600 && pv.Text != "23.00"; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(100); }
                BoardRig.Print("back", pv.Text + " " + button.Visible);
            }
            finally
            {
                // Stops the controller and kills both child processes even on failure, so later
                // tests find the serial links gone.
                Controller.Entity.Stop();
                if (board != null && !board.HasExited) board.Kill();
                socat.Kill();
            }
        }
    }

    /// <summary>The main window's electricity pane on the board stand-in: CH1 is loaded as mA and the pane shows what the board reads.</summary>
    public static class ElectricityPaneProbe
    {
        public static void Run()
        {
            bool? initialized = null;
            // null means the initializer has not reported yet; the callback stores true or false.
            Electricity.OnElectricityInitialized = ok => initialized = ok;
            Electricity.PowerOn();
            Electricity.StartInitializer(true);
            // Waits until a result arrives, whether it succeeded or not.
            BoardRig.WaitFor(() => initialized != null, 30);
            Form form = new Form();
            ucElectricity pane = new ucElectricity();
            pane.Size = new System.Drawing.Size(640, 200);
            form.Controls.Add(pane);
            form.Show();
            Control pv = pane.Controls.Find("lblCHAPV", true)[0];
            // A single message pump lets the pane draw its first value before the channel is
            // loaded.
            Application.DoEvents();
            BoardRig.Print("before", pv.Text);
            // CHA is loaded as two-wire mA and CHB as no channel, using CHB's own parameters.
            Electricity.Entity.LoadChannels(ElectricalChannel.CHA_mA, new mAParams(ChannelGroup.CHA, Wires.Two), ElectricalChannel.CHB_None, ElectricalChannel.CHB_None.ChannelParams);
            // Up to 100 × 100 ms = 10 s for the label to show the board's reading.
            for (int i = 0; i < 100 && pv.Text != "7.5000"; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
            BoardRig.Print("after", pv.Text);
        }
    }
}
