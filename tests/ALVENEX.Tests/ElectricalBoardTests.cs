using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using ALVENEX.Core.Module;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature.RTDS;
using Xunit;

namespace ALVENEX.Tests
{
    /// <summary>Electricity on the electrical board stand-in (BoardRig).</summary>
    public class ElectricalBoardTests
    {
        [Fact]
        public void ElectricityReadsChannelsSwitchAndHartFromTheBoardStandIn()
        {
            Dictionary<string, string> values = BoardRig.Run("ALVENEX.Tests.ElectricityProbe.Run();", "block=50\nmA=12\nswitch=40\n");
            Assert.True(values.ContainsKey("init") && values["init"] == "True", values["output"]);
            // CH1: a Pt100 in the block at 50 °C, read as 4-wire resistance and shown in °C; CH2: 12 mA.
            Assert.InRange(double.Parse(values["ch1"], CultureInfo.InvariantCulture), 49.95, 50.05);
            Assert.Equal("℃", values["ch1unit"]);
            Assert.InRange(double.Parse(values["ch2"], CultureInfo.InvariantCulture), 11.999, 12.001);
            // The switch set at 40 °C opens when the block falls to 30 °C.
            Assert.Equal("Open", values["switch"]);
            // HART: the transmitter on the loop is found, its tag and range read, and its PV follows the block.
            Assert.Equal("TT-101", values["tag"]);
            Assert.Equal("0~100", values["range"]);
            Assert.InRange(double.Parse(values["pv"], CultureInfo.InvariantCulture), 29.9, 30.1);
        }
    }

    /// <summary>Drives Electricity in the child process and prints what it read as key=value lines.</summary>
    public static class ElectricityProbe
    {
        public static void Run()
        {
            bool? initialized = null;
            Electricity.OnElectricityInitialized = ok => initialized = ok;
            Electricity.PowerOn();
            Electricity.StartInitializer(true);
            BoardRig.WaitFor(() => initialized != null, 30);
            BoardRig.Print("init", initialized);
            if (initialized != true) return;
            Electricity electricity = Electricity.Entity;

            RTDParams rtd = new RTDParams(ChannelGroup.CHA, Wires.Four, new RTD(RTD.Pt100_385, 100d, "Pt100", string.Empty, string.Empty));
            electricity.LoadChannels(ElectricalChannel.CHA_RTD, rtd, ElectricalChannel.CHB_mA, new mAParams(ChannelGroup.CHB, Wires.Two));
            double ch1 = double.NaN, ch2 = double.NaN;
            electricity.OnMeasuringValueChanged += (sender, a, b, cjcA, cjcB) => { ch1 = a; ch2 = b; };
            BoardRig.WaitFor(() => Math.Abs(ch1 - 50) < 0.5 && Math.Abs(ch2 - 12) < 0.1, 10);
            BoardRig.Print("ch1", ch1);
            BoardRig.Print("ch1unit", electricity.CHA.Unit.Name);
            BoardRig.Print("ch2", ch2);

            SwitchStatus? switched = null;
            Electricity.GetTemperatureValuesForSwitch = () => new[] { new TUnitValue(new TValue(30, 2), TemperatureUnit.C) };
            electricity.LoadChannels(ElectricalChannel.CHA_Switch, new SwitchParams(ChannelGroup.CHA, Wires.Two, SwitchCategory.Switch), ElectricalChannel.CHB_None, ElectricalChannel.CHB_None.ChannelParams);
            ElectricalChannel.CHA_Switch.OnSwitchStatusChanged += (object sender, ref SwitchAction action) => switched = action.Status;
            // At 50 °C the switch set at 40 °C reads closed; the change to watch is its opening.
            BoardRig.WaitFor(() => switched == SwitchStatus.Closed, 10);
            switched = null;
            File.WriteAllText("boards.state", "block=30\nmA=12\nswitch=40\n");
            BoardRig.WaitFor(() => switched != null, 10);
            BoardRig.Print("switch", switched);

            ElectricalHartChannel hart = ElectricalChannel.CHA_HART;
            electricity.LoadChannels(hart, new HartParams(ChannelGroup.CHA, Wires.Two));
            hart.StartToPollDevice();
            BoardRig.WaitFor(() => hart.IsHartConnected && hart.IsHartProcessInfoInitialled, 20);
            double lower, upper;
            Unit unit;
            hart.GetHartRange(out lower, out upper, out unit);
            BoardRig.Print("tag", hart.ConnectedDevice == null ? null : hart.ConnectedDevice.Tag);
            BoardRig.Print("range", lower + "~" + upper);
            BoardRig.WaitFor(() => Math.Abs(hart.PV - 30) < 0.5, 10);
            BoardRig.Print("pv", hart.PV);
        }
    }
}
