/*
 * Message form that lists the conditions set in the device status byte held by SDCModule's single
 * instance. OnLoad tests the eight bits from high to low and puts the matching labels into the
 * message box, one per line. When no bit is set, it shows a localized normal-status text instead.
 * The constructor localizes the title and hides the tool bar's device status button.
 */
using System;
using System.Collections.Generic;
using ALVENEX.SDCControls.Resources;

namespace ALVENEX.SDCControls.Forms
{
    /// <summary>Shows the field device status bits of the device's last reply.</summary>
    public class SDCDeviceStatusForm : SDCMessageForm
    {
        /// <summary>
        /// The array order is tied to the mask walk in OnLoad, so reordering it changes which label
        /// a bit shows. These labels are not localized.
        /// </summary>
        protected static string[] standardDeviceStatusLabels = { "Field device malfunction", "Configuration changed", "Cold start", "More status available", "Loop current fixed", "Loop current saturated", "Non-primary variable out of limits", "Primary variable out of limits" };

        public SDCDeviceStatusForm()
        {
            this.MessageTitle.Title = SDCControlResourceManager.GetString("SDC_Device_Status_Title");
            this.sdcToolBar.ButtonDeviceStatus.Visible = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            SDCModule.SDCModule module = SDCModule.SDCModule.SDCInstance;
            List<string> lines = new List<string>();
            // Row i is bit 7-i of the status byte, as in the communication status form.
            for (int i = 0, mask = 0x80; i < 8; i++, mask >>= 1)
            {
                // Example: DeviceStatus 0x41 matches mask 0x40 at i=1 and mask 0x01 at i=7, which
                // gives "Configuration changed" and "Primary variable out of limits".
                if ((module.DeviceStatus & mask) != 0)
                {
                    lines.Add(standardDeviceStatusLabels[i]);
                }
            }
            this.MessageBox.Text = lines.Count > 0 ? string.Join(Environment.NewLine, lines.ToArray()) : SDCControlResourceManager.GetString("SDC_Device_Status_Normal");
        }
    }
}
