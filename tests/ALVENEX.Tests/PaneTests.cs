using System;
using System.Collections.Generic;
using System.Windows.Forms;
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
            Assert.True(values.ContainsKey("before") && values["before"] == "------", values["output"]);
            Assert.Equal("7.5000", values["after"]);
        }
    }

    /// <summary>The main window's electricity pane on the board stand-in: CH1 is loaded as mA and the pane shows what the board reads.</summary>
    public static class ElectricityPaneProbe
    {
        public static void Run()
        {
            bool? initialized = null;
            Electricity.OnElectricityInitialized = ok => initialized = ok;
            Electricity.PowerOn();
            Electricity.StartInitializer(true);
            BoardRig.WaitFor(() => initialized != null, 30);
            Form form = new Form();
            ucElectricity pane = new ucElectricity();
            pane.Size = new System.Drawing.Size(640, 200);
            form.Controls.Add(pane);
            form.Show();
            Control pv = pane.Controls.Find("lblCHAPV", true)[0];
            Application.DoEvents();
            BoardRig.Print("before", pv.Text);
            Electricity.Entity.LoadChannels(ElectricalChannel.CHA_mA, new mAParams(ChannelGroup.CHA, Wires.Two), ElectricalChannel.CHB_None, ElectricalChannel.CHB_None.ChannelParams);
            for (int i = 0; i < 100 && pv.Text != "7.5000"; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(100);
            }
            BoardRig.Print("after", pv.Text);
        }
    }
}
