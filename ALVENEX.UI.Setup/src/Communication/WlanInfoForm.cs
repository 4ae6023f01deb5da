/*
 * Shows the state of the shared WLAN connection and lets the user turn it on or off, pick an
 * access point and open the advanced IP settings. The constructor fills the rows from WLAN.Entity
 * and the shared WIFIAdapter, subscribes to connection-status and IP-address events, and then
 * replays the current status through the same handler. WLAN_OnWLanConnectionStatusChanged is the
 * one place that maps a status to the SSID row's texts, its style and whether the on/off toggle is
 * enabled. The tap handlers and the toggle hand off to modal dialogs or to WLAN's async open,
 * close and connect calls. Their results come back through the status event, and the Closing
 * handler unsubscribes both events.
 */
using System;
using System.Windows.Forms;
using ALVENEX.Module.Power;
using ALVENEX.Wlan.WIFI.Lrd;
using SelreFen.OS;
using ALVENEX.Resources;
using ALVENEX.Module.Electric;
using SelreFen.OS.Net;

namespace ALVENEX.UI.Setup.Communication {
    public partial class WlanInfoForm :ALVENEX.Windows.Forms.ucForm{
        
        /// <summary>
        /// Shared adapter instance that supplies the MAC address, the DHCP flag, the adapter name
        /// for native lookups and the static IP address.
        /// </summary>
        private Wlan.WIFI.Lrd.WIFIAdapter adapter = Wlan.WIFI.Lrd.WIFIAdapter.Entity;
        public WlanInfoForm() {
            InitializeComponent();
            base.SuspendLayout();
            // Index 0 is the "ON" option and 1 is "OFF", matching the order of OptionsTexts in the
            // designer.
            liWLANOnOff.SelectedIndex = WLANOnOffSelectedIndex;
            // While WLAN is closed, the SSID row gets style None instead of Next.
            if (WLANOnOffSelectedIndex == 1) {
                this.liSSID.ItemStyle = Windows.Forms.ListItemStyle.None;
            } else {
                this.liSSID.ItemStyle = Windows.Forms.ListItemStyle.Next;
            }
            this.liSSID.TailAdditionalText = WLAN.Entity.SSID;
            this.liSSID.Update();
            WLAN.Entity.OnWLanConnectionStatusChanged += new Wlan.WIFI.Lrd.OnWLanConnectionStatusChangedEventHandler(WLAN_OnWLanConnectionStatusChanged);
            // Subscribing first and then replaying the current status means the row shows the real
            // state at once, and a change that happens in between is still delivered.
            WLAN_OnWLanConnectionStatusChanged(WLAN.Entity,WLAN.Entity.ConnectionStatus);
            // The port is a fixed text and is not read from the adapter.
            this.liPort.TailText = "8000";
            this.liMAC.TailText = this.adapter.PhysicalAddress;
            // The mode text is set here and refreshed only after the advanced settings dialog
            // returns OK.
            this.liWLANAdvanced.TailText = this.adapter.DhcpEnabled ? "DHCP" : "Static";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            EthernetClass.OnIPAddressChanged += new OnIPAddressChangedEventHandler(WIFI_OnIPAddressChanged);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Runs on the UI thread through UIThreadSafe and only while Associated or Connected. With
        /// DHCP it shows the first address from the native adapter info, looked up by adapter name.
        /// Otherwise it shows the adapter's configured static address.
        /// </summary>
        private void WIFI_OnIPAddressChanged() {
            UIHelper.UIThreadSafe(this, () => {
                if (WLAN.Entity.ConnectionStatus == WLANConnectionStatus.Associated || WLAN.Entity.ConnectionStatus == WLANConnectionStatus.Connected ) {
                    SelreFen.OS.IP_ADAPTER_INFO ip = SelreFen.OS.Native.GetAdapterInfo(this.adapter.AdapterName);
                    this.liSSID.TailText = this.adapter.DhcpEnabled ? ip.IpAddressList.IpAddress.Address : this.adapter.IpAddress;
                }
            });
        }

        /// <summary>
        /// Derived from WLAN.Entity.IsOpen each time it is read, so it never goes stale: an open
        /// WLAN gives 0 and a closed one gives 1.
        /// </summary>
        private int WLANOnOffSelectedIndex {
            get {
                return WLAN.Entity.IsOpen ? 0 : 1;
            }
        }
        /// <summary>
        /// Closed and Opened also move the toggle to OFF or ON. Opening, Closing and Connecting
        /// disable the toggle until a settled state arrives. Connected replaces the status message
        /// with the IP address and keeps the SSID as additional text.
        /// </summary>
        private void WLAN_OnWLanConnectionStatusChanged(object sender,WLANConnectionStatus connectionStatus) {
            UIHelper.UIThreadSafe(this, () => 
            {
                switch (connectionStatus) {
                    case WLANConnectionStatus.Closed:
                        this.liWLANOnOff.Enabled = true;
                        this.liSSID.TailText = StringsManager.GetString("ATC_WLAN_Msg_ClosedWLAN");
                        this.liSSID.TailAdditionalText = string.Empty;
                        this.liSSID.ItemStyle = Windows.Forms.ListItemStyle.None;
                        this.liWLANOnOff.SelectedIndex = 1;
                        break;
                    case WLANConnectionStatus.Opened:
                        this.liWLANOnOff.Enabled = true;
                        this.liSSID.TailText = StringsManager.GetString("ATC_WLAN_Msg_OpenedWLAN");
                        this.liSSID.TailAdditionalText = string.Empty;
                        this.liSSID.ItemStyle = Windows.Forms.ListItemStyle.Next;
                        this.liWLANOnOff.SelectedIndex = 0;
                        break;
                    case WLANConnectionStatus.Opening:
                        this.liWLANOnOff.Enabled = false;
                        this.liSSID.TailText = StringsManager.GetString("ATC_WLAN_Msg_OpeningWLAN");
                        this.liSSID.TailAdditionalText = string.Empty;
                        this.liSSID.ItemStyle = Windows.Forms.ListItemStyle.None;
                        break;
                    case WLANConnectionStatus.Closing:
                        this.liWLANOnOff.Enabled = false;
                        this.liSSID.TailText = StringsManager.GetString("ATC_WLAN_Msg_ClosingWLAN");
                        this.liSSID.TailAdditionalText = string.Empty;
                        this.liSSID.ItemStyle = Windows.Forms.ListItemStyle.None;
                        break;
                    case WLANConnectionStatus.Connecting:
                        this.liWLANOnOff.Enabled = false;
                        this.liSSID.TailText = StringsManager.GetString("ATC_WLAN_Msg_Connecting");
                        this.liSSID.TailAdditionalText = string.Empty;
                        this.liSSID.ItemStyle = Windows.Forms.ListItemStyle.Next;
                        break;
                    case WLANConnectionStatus.Associated:
                        this.liWLANOnOff.Enabled = true;
                        this.liSSID.TailText = StringsManager.GetString("ATC_WLAN_Associated");
                        this.liSSID.TailAdditionalText = WLAN.Entity.SSID;
                        this.liSSID.ItemStyle = Windows.Forms.ListItemStyle.Next;
                        break;
                    case WLANConnectionStatus.Connected:
                        // This is the same DHCP-or-static address choice that
                        // WIFI_OnIPAddressChanged makes.
                        SelreFen.OS.IP_ADAPTER_INFO ip = SelreFen.OS.Native.GetAdapterInfo(this.adapter.AdapterName);
                        this.liSSID.TailText = this.adapter.DhcpEnabled ? ip.IpAddressList.IpAddress.Address : this.adapter.IpAddress;
                        this.liWLANOnOff.Enabled = true;
                        this.liSSID.TailAdditionalText = WLAN.Entity.SSID;
                        this.liSSID.ItemStyle = Windows.Forms.ListItemStyle.Next;
                        break;
                    case WLANConnectionStatus.Failed:
                        this.liWLANOnOff.Enabled = true;
                        this.liSSID.TailText = StringsManager.GetString("ATC_WLAN_Msg_ConnectionFailed");
                        this.liSSID.TailAdditionalText = string.Empty;
                        this.liSSID.ItemStyle = Windows.Forms.ListItemStyle.Next;
                        break;
                    // For any status not listed, both texts are cleared and the row style follows
                    // IsOpen, as in the constructor.
                    default:
                        this.liWLANOnOff.Enabled = true;
                        liSSID.TailText = String.Empty;
                        liSSID.TailAdditionalText = String.Empty;
                        if (WLANOnOffSelectedIndex == 1) {
                            this.liSSID.ItemStyle = Windows.Forms.ListItemStyle.None;
                        } else {
                            this.liSSID.ItemStyle = Windows.Forms.ListItemStyle.Next;
                        }
                        break;
                }
            }
            );
        }
        private static  Wlan.WIFI.Lrd.WLAN.AyncCallBack en;
        /// <summary>
        /// OK applies the adapter configuration chosen in the access-point dialog. On cancel, a
        /// Failed connection is retried. Any other status is replayed so the SSID row is redrawn
        /// from the current state.
        /// </summary>
        private void liSSID_Click(object sender, EventArgs e) {
            WLANAccessPointsForm form = new WLANAccessPointsForm();
            DialogResult result=form.ShowDialog();
            if (result == DialogResult.OK) {
                this.adapter.Apply();
            } else {
                if (WLAN.Entity.ConnectionStatus == Wlan.WIFI.Lrd.WLANConnectionStatus.Failed) {
                    WLAN.AsyncConnect(null);
                }else{
                    WLAN_OnWLanConnectionStatusChanged(WLAN.Entity, WLAN.Entity.ConnectionStatus);
                }
            }
            form.Dispose();
        }
        /// <summary>
        /// The mode text is refreshed only on OK. Whatever the dialog result, an open and connected
        /// WLAN reconnects so that the settings take effect.
        /// </summary>
        private void liWLANAdvanced_Click(object sender, EventArgs e) {
            using (WlanSettingsForm form = new WlanSettingsForm()) {
                if (DialogResult.OK == form.ShowDialog()) {
                    this.liWLANAdvanced.TailText = this.adapter.DhcpEnabled ? "DHCP" : "Static";
                }
                if (WLAN.Entity.IsOpen && WLAN.Entity.IsConnected) {
                    WLAN.AsyncConnect(null);
                }
            }
        }
        private void liWLANOnOff_SelectedChanged(object sender, EventArgs e) {
            // OFF (index 1) maps to false, and any other index maps to true.
            bool enable=this.liWLANOnOff.SelectedIndex==1?false:true;
            EnableWLAN(enable);
        }
        /// <summary>
        /// Opening is asynchronous: the callback's argument is cast to bool, and only true starts a
        /// connect. Closing passes no callback, and the resulting state reaches the form only
        /// through the status event.
        /// </summary>
        private void EnableWLAN(bool enabled) {
            if (enabled) {
                WLAN.AsyncOpen(delegate(object obj) {
                    if ((bool)obj) {
                        WLAN.AsyncConnect(null);
                    }
                });
            } else {
                WLAN.AsyncClose(null);
            }
        }

        /// <summary>
        /// Removing a newly created delegate works because delegate equality compares target and
        /// method, so this form stops receiving both events once it closes.
        /// </summary>
        private void WlanInfoForm_Closing(object sender, System.ComponentModel.CancelEventArgs e){
            WLAN.Entity.OnWLanConnectionStatusChanged -= new Wlan.WIFI.Lrd.OnWLanConnectionStatusChangedEventHandler(WLAN_OnWLanConnectionStatusChanged);
            EthernetClass.OnIPAddressChanged -= WIFI_OnIPAddressChanged;
        }
    }
}
