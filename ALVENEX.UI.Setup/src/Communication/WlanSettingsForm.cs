/*
 * Lets the user choose DHCP or static addressing for the Wi-Fi adapter, edit the static IP, subnet
 * mask and gateway, and change the radio mode. The address values live only in the rows' tail
 * texts until OK runs Ok_Click, which disconnects WLAN, writes the settings to the adapter and
 * applies them. A radio mode change takes effect at once instead: after a password dialog and a
 * mode list, it updates the WLAN default and the saved profile and reopens the radio.
 */
using System;
using ALVENEX.Wlan.WIFI.Lrd;
using SelreFen.OS.Net;
using ALVENEX.Core;
using ALVENEX.Core.Configs;
using Microsoft.Win32;
using ALVENEX.UI.Components;
namespace ALVENEX.UI.Setup.Communication
{
    public partial class WlanSettingsForm : ALVENEX.Windows.Forms.ucForm
    {
        /// <summary>
        /// Read once when the form is built; both the address display and Ok_Click work on this
        /// same adapter instance.
        /// </summary>
        EthernetClass adapter = WIFIAdapter.Entity;
        public WlanSettingsForm()
        {
            InitializeComponent();
            toolBar.BottomButton.Tapped += new EventHandler(Ok_Click);
        }

        private void liAddressType_OnOptionsSelectedChanged(object sender, EventArgs e)
        {
            // Index 0 is DHCP and 1 is Static, following the designer's OptionsTexts order; DHCP
            // hides the three address rows.
            if (liAddressType.SelectedIndex == 0)
            {
                liIPAddress.Visible = liSubnetMask.Visible = liGateWay.Visible = false;
            }
            else
            {
                liIPAddress.Visible = liSubnetMask.Visible = liGateWay.Visible = true;
                // Each time Static is chosen, the rows are refilled from the adapter's current
                // values, replacing any earlier edits.
                liIPAddress.TailText = adapter.IpAddress;
                liSubnetMask.TailText = adapter.SubnetMask;
                liGateWay.TailText = adapter.Gateway;
                liIPAddress.ItemStyle = liSubnetMask.ItemStyle = liGateWay.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            // The link is dropped before the addressing changes; Apply below decides the result.
            WLAN.Entity.DisConnect();
            adapter.SetDHCPEnabled(liAddressType.SelectedIndex == 0 ? true : false);
            // Only static mode writes addresses, taken from the rows' tail text, and then flushes
            // HKLM so the registry changes are written out.
            if (liAddressType.SelectedIndex == 1)
            {
                adapter.SetIpAddress(liIPAddress.TailText);
                adapter.SetSubnetMask(liSubnetMask.TailText);
                adapter.SetDefaultGateway(liGateWay.TailText);
                Registry.LocalMachine.Flush();
            }
            // Setting DialogResult closes this modal form; a failed Apply beeps and returns
            // Cancel.
            if (!adapter.Apply())
            {
                ALVENEX.Core.Sound.Error();
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            else
            {
                this.DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        private void liIPAddress_Click(object sender, EventArgs e)
        {
            // The IP, subnet mask and gateway rows all share this handler. The sender picks the
            // row, and only its tail text changes until OK.
            var item = sender as ALVENEX.Windows.Forms.ucListItem;
            if (item != null)
            {
                var inputForm = new ALVENEX.UI.Components.IPEditBoxForm(item.HeadText, item.TailText);
                if (inputForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    item.TailText = inputForm.IPAddressText;
                }
                inputForm.Dispose();
            }
        }

        private void liRadioMode_Tapped(object sender, EventArgs e)
        {
            string macPri = ALVENEX.Core.AuthorityManager.DataPassword;
            string hidden = ALVENEX.Core.AuthorityManager.FacturerAdminPassword;
            string engineerPassword = ALVENEX.Core.AuthorityManager.EngineerPassword;
            string[] passwordArray = new string[] { hidden, engineerPassword };
            // The box checks the entry through ComparePassword against the first password and the
            // two in the array; the mode list opens only on OK.
            ALVENEX.UI.Components.NumericBox numeric = new NumericBox(ALVENEX.Core.AuthorityManager.ComparePassword, macPri, passwordArray);
            numeric.Title = liRadioMode.HeadText;
            if (numeric.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ALVENEX.UI.Components.RadioListForm.RadioListItem[] items = new ALVENEX.UI.Components.RadioListForm.RadioListItem[]
                {
                    new ALVENEX.UI.Components.RadioListForm.RadioListItem("B", 0),
                    new ALVENEX.UI.Components.RadioListForm.RadioListItem("BG", 1),
                    new ALVENEX.UI.Components.RadioListForm.RadioListItem("G", 2),
                    new ALVENEX.UI.Components.RadioListForm.RadioListItem("ABG", 5),
                    new ALVENEX.UI.Components.RadioListForm.RadioListItem("GN", 8),
                    new ALVENEX.UI.Components.RadioListForm.RadioListItem("AN", 9),
                    new ALVENEX.UI.Components.RadioListForm.RadioListItem("ABGN", 10),
                    new ALVENEX.UI.Components.RadioListForm.RadioListItem("BGAN", 11),
                    new ALVENEX.UI.Components.RadioListForm.RadioListItem("BGN", 12)
                };
                using (ALVENEX.UI.Components.RadioListForm form = new ALVENEX.UI.Components.RadioListForm(liRadioMode.HeadText, items))
                {
                    if (form.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        // All three updates use form.SelectedIndex: it is cast to WifiRadioMode
                        // for the label, to the SDK RADIOMODE for the default, and saved as an int
                        // in the profile.
                        liRadioMode.TailText = ((WifiRadioMode)form.SelectedIndex).ToString();
                        WLAN.DefaultRadioMode = (Laird.WIFI.SDK.RADIOMODE)form.SelectedIndex;
                        ALVENEX.Core.Configs.Settings.WLANSettingProfile.RadioMode = form.SelectedIndex;
                        // The callback's object is a success flag; a connect starts only when it
                        // is true.
                        WLAN.AsyncOpen((obj) =>
                        {
                            if ((bool)obj)
                            {
                                WLAN.AsyncConnect(null);
                            }
                        });
                    }
                }
            }
            numeric.Dispose();
        }
    }
}
