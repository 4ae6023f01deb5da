/*
 * Fills a read-only product information page. The constructor reads model, serial number, range
 * and app version from ALVENEXHost, and hardware and software versions from the controller,
 * electric, power, Wi-Fi and Bluetooth modules. It also reads kernel and board versions from the
 * registry and places everything as tail texts on the list items. Optional rows are shown only
 * when their module is enabled, online or available. The Wi-Fi and Bluetooth rows are moved to a
 * running nextTop so they follow the last visible board row.
 */
using System;
using System.Windows.Forms;
using ALVENEX.Windows.Forms;
using System.Runtime;
using ALVENEX.Core.Settings;
using ALVENEX.Resources;
using ALVENEX.Wlan.WIFI.Lrd;

namespace ALVENEX.UI.Setup
{
    public partial class InformationForm : ALVENEX.Windows.Forms.ucForm
    {
        public InformationForm()
        {
            this.InitializeComponent();

            this.SuspendLayout();

            // Both section headings are made opaque and given the theme's title colours so they
            // stand apart from the list rows.
            this.lblBasicInfo.Transparent = this.lblVersionInfo.Transparent = false;

            this.lblVersionInfo.BackColor = this.lblBasicInfo.BackColor = ThemesManager.Theme.LableTitleBackColor;
            this.lblVersionInfo.ForeColor = this.lblBasicInfo.ForeColor = ThemesManager.Theme.LableTitleForeColor; 

            //Host
            this.liModel.TailText = ALVENEXHost.Model;
            this.liMain.TailText = ALVENEXHost.SerialNumber;
            this.liRange.TailText = ALVENEXHost.GetRangeText();
            this.liHost.TailText = ALVENEXHost.AppVersion.ToString();

            //Controller
            this.liController.TailAdditionalText = Module.Controller.Controller.Entity.HWVersion.ToString();
            this.liController.TailText = Module.Controller.Controller.Entity.SWVersion.ToString();

            //Kernel
            string kerVersion, driverVersion;
            // The kernel version becomes the row's additional text and the board version its main
            // tail text.
            GetSystemVersion(out kerVersion, out driverVersion);
            this.liSystem.TailAdditionalText = kerVersion;
            this.liSystem.TailText = driverVersion;

            // nextTop starts below the controller row: 345 + 55 = 400. With the electric board
            // enabled it becomes 455, and with the power board online it becomes 510, the
            // designer's own Wi-Fi position; with neither, Wi-Fi moves up to 400.
            int nextTop = this.liController.Bottom;
            //Electric
            if (Module.Electric.Electricity.Enabled)
            {
                nextTop = this.liElectricity.Bottom;
                this.liElectricity.Visible = true;
                this.liElectricity.TailAdditionalText = Module.Electric.Electricity.Entity.HWVersion.ToString();
                this.liElectricity.TailText = Module.Electric.Electricity.Entity.SWVersion.ToString();
            }
            else
            {
                this.liElectricity.Visible = false;
            }
            //Power
            if (Module.Power.Power.Entity.IsOnline)
            {
                nextTop = this.liPower.Bottom;
                this.liPower.Visible = true;
                this.liPower.TailAdditionalText = Module.Power.Power.Entity.HWVersion.ToString();
                this.liPower.TailText = Module.Power.Power.Entity.SWVersion.ToString();
            }
            else
            {
                this.liPower.Visible = false;
            }
            //WIFI
            if (ALVENEXHost.WLANEnable)
            {
                this.liWifi.Top = nextTop;
                this.liWifi.TailAdditionalText = WLAN.Entity.HwVersion;
                this.liWifi.TailText = String.Format("{0}", WLAN.Entity.FwVersion);
                nextTop = this.liWifi.Bottom;
            }
            else
            {
                this.liWifi.Visible = false;
            }

            //BT
            if (ALVENEX.Communication.Comm.CommClients.BTAvaliable)
            {
                this.liBT.Top = nextTop;
                string hw = string.Empty, fw = string.Empty;
                // Stack versions come back through the ref strings; Trim('\0') below strips NUL
                // characters from their ends.
                Wlan.BT.Lrd.BT.Entity.GetStackVersions(ref hw, ref fw);
                byte[] LmpVersion = new byte[16];
                Int16[] LmpSubVersion = new Int16[16];
                byte[] HciVersion = new byte[16];
                Int16[] HciRevision = new Int16[16];
                Int16[] Manufacturer = new Int16[16];
                byte[] Features = new byte[16];
                Wlan.BT.Lrd.BT.BthReadLocalVersion(LmpVersion, LmpSubVersion, HciVersion, HciRevision, Manufacturer, Features);

                this.liBT.TailAdditionalText = hw.Trim('\0');
                this.liBT.TailText = fw.Trim('\0');
            }
            else if (ALVENEX.Communication.Comm.CommClients.BLEAvaliable && ALVENEX.BTLE.BLE.Entity.IsInitialize)
            {
                // This BLE path is taken only when classic Bluetooth is unavailable and the BLE
                // entity reports that it is initialized.
                this.liBT.Top = nextTop;

                this.liBT.TailAdditionalText = ALVENEX.BTLE.BLE.Entity.FwVersion;
                this.liBT.TailText = ALVENEX.BTLE.BLE.Entity.HwVersion;

                nextTop = this.liBT.Bottom;
            }
            else
            {
                this.liBT.Visible = false;
            }

            this.ResumeLayout(false);
        }

        /// <summary>
        /// Reads KernelVersion and BoardVersion from HKEY_LOCAL_MACHINE\Ident; a missing value
        /// yields the empty default. Any exception returns false, leaving both out strings empty,
        /// or only softVer set if the second read fails.
        /// </summary>
        private bool GetSystemVersion(out string softVer, out string hardVer)
        {
            softVer = string.Empty;
            hardVer = string.Empty;
            try
            {
                softVer = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\Ident", "KernelVersion", "").ToString();
                hardVer = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\Ident", "BoardVersion", "").ToString();
            }
            catch
            {
                return false;
            }
            return true;
        }
    }
}
