using System.Collections.Generic;
using ALVENEX.SDC;
using SDCModule;
using SDCModule.SDCDrawClass;
using Xunit;

namespace ALVENEX.Tests
{
    [Collection("Child processes")]
    public class SDCTests
    {
        [Fact]
        public void SDCManagerConnectsToTheHartTransmitterAndWritesItsRange()
        {
            Dictionary<string, string> values = BoardRig.Run("ALVENEX.Tests.SDCProbe.Run();", "block=50\n");
            Assert.True(values.ContainsKey("started") && values["started"] == "True", values["output"]);
            Assert.Equal("TT-101", values["tag"]);
            Assert.Equal("0", values["write"]);
            // The value shown is the one read back from the device after command 35.
            Assert.Equal("150 degC", values["urv"]);
        }
    }

    /// <summary>Starts an SDC session as its caller does (the connecting dialog closes itself once the device is read) and writes the upper range value.</summary>
    public static class SDCProbe
    {
        public static void Run()
        {
            SDCManager manager = SDCManager.Entity;
            manager.DeviceID = new DeviceIdentity(0);
            BoardRig.Print("started", manager.StartUpSDCModule());
            SDCDrawBase setup = SDCModule.SDCModule.SDCInstance.RootMenu.DrawList.Find(item => item.GetLabel() == "Device setup");
            ((SDCDrawMenu)setup).FillButton();
            BoardRig.Print("tag", setup.DrawList.Find(item => item.GetLabel() == "Tag").GetDisplayValue());
            SDCDrawBase urv = setup.DrawList.Find(item => item.GetLabel() == "PV URV");
            SDCVariable variable = new SDCVariable(urv.GetItem());
            variable.InitialVariable();
            BoardRig.Print("write", variable.SetValue("150"));
            BoardRig.Print("urv", urv.GetDisplayValue());
            manager.CloseSDCModule();
        }
    }
}
