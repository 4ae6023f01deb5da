/*
 * Checks an SDC session against a HART transmitter by running probe code in a child process
 * through BoardRig.Run, which returns the named values the probe printed together with its output.
 * SDCProbe.Run starts the module, reads the Tag under Device setup and writes the PV URV.
 * SDCProbe.Notify starts the module and hands control to SDCNotifyProbe, which raises one
 * device-status notification and three response-code notifications, then counts the exception
 * boxes that are open. Both probes close the module before they return.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using ALVENEX.SDC;
using ALVENEX.SDCControls.Forms;
using ALVENEX.UI.Components;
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
            // The child's whole output is the failure message, so a start that fails shows why.
            Assert.True(values.ContainsKey("started") && values["started"] == "True", values["output"]);
            Assert.Equal("TT-101", values["tag"]);
            Assert.Equal("0", values["write"]);
            // The value shown is the one read back from the device after command 35.
            Assert.Equal("150 degC", values["urv"]);
        }

        [Fact]
        public void SDCManagerNotificationsShowTheDeviceStatusTextAndOneBoxForResponseCodesInQuickSuccession()
        {
            Dictionary<string, string> values = BoardRig.Run("ALVENEX.Tests.SDCProbe.Notify();", "block=50\n");
            Assert.True(values.ContainsKey("status") && values["status"] == "Primary variable out of limits", values["output"]);
            // Three identical response codes sent back to back must leave a single box open, not
            // three.
            Assert.Equal("1", values["responseBoxes"]);
        }
    }

    /// <summary>A manager whose notifications reach the session's main form, as while the form is shown.</summary>
    public class SDCNotifyProbe : SDCManager
    {
        public void Notify()
        {
            // Notifications are routed through sdcMainForm, and reading Handle makes the form
            // create its window before anything is posted to it.
            sdcMainForm = SDCMainForm.SDCMainFormInstance;
            IntPtr handle = sdcMainForm.Handle;
            sdcMainForm.IsRunning = true;
            // MinValue means no response code counts as shown recently, so the first of the three
            // always opens a box.
            lastResponseCodeDisplayTime = DateTime.MinValue;
            bool isIgnore = false;
            uint ignoreCount = 0;
            // As from the engine: each text is freed when the callback returns, before the UI thread runs.
            IntPtr text = Marshal.StringToHGlobalUni("Primary variable out of limits");
            NotifyUIAbnormalDeviceStatus(text, ref isIgnore, ref ignoreCount);
            Marshal.FreeHGlobal(text);
            for (int i = 0; i < 3; i++)
            {
                text = Marshal.StringToHGlobalUni("Invalid selection");
                NotifyErrorResponseCode(text);
                Marshal.FreeHGlobal(text);
            }
            // This runs the queued UI work so the boxes are open before they are counted. The
            // texts are already freed at this point, so each box must show its own copy of the
            // text.
            Application.DoEvents();
            // Message is a private instance field of IExceptionBox, so it is read by reflection.
            FieldInfo message = typeof(IExceptionBox).GetField("Message", BindingFlags.NonPublic | BindingFlags.Instance);
            int responseBoxes = 0;
            foreach (Form open in Application.OpenForms)
            {
                if (!(open is IExceptionBox)) continue;
                string shown = (string)message.GetValue(open);
                // Any box with other text is taken as the status box, and its text is printed for
                // the status assertion.
                if (shown == "Invalid selection") responseBoxes++;
                else BoardRig.Print("status", shown);
            }
            BoardRig.Print("responseBoxes", responseBoxes);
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
            // The variable wraps the URV item and is initialised before SetValue writes to the
            // device.
            variable.InitialVariable();
            BoardRig.Print("write", variable.SetValue("150"));
            BoardRig.Print("urv", urv.GetDisplayValue());
            manager.CloseSDCModule();
        }

        public static void Notify()
        {
            SDCManager manager = SDCManager.Entity;
            manager.DeviceID = new DeviceIdentity(0);
            manager.StartUpSDCModule();
            new SDCNotifyProbe().Notify();
            manager.CloseSDCModule();
        }
    }
}
