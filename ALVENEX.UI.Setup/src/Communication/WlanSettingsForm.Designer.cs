namespace ALVENEX.UI.Setup.Communication
{
    partial class WlanSettingsForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.liGateWay = new ALVENEX.Windows.Forms.ucListItem();
            this.liSubnetMask = new ALVENEX.Windows.Forms.ucListItem();
            this.liIPAddress = new ALVENEX.Windows.Forms.ucListItem();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.liRadioMode = new ALVENEX.Windows.Forms.ucListItem();
            this.liAddressType = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liGateWay
            // 
            this.liGateWay.HeadText = "Gateway";
            this.liGateWay.LocalizableHeadTextKeyword = "ATC_WLAN_Advanced_Gateway";
            this.liGateWay.Location = new System.Drawing.Point(5, 280);
            this.liGateWay.Name = "liGateWay";
            this.liGateWay.Size = new System.Drawing.Size(530, 55);
            this.liGateWay.TabIndex = 8;
            this.liGateWay.Text = "ucListItem1";
            this.liGateWay.Tapped += new System.EventHandler(this.liIPAddress_Click);
            // 
            // liSubnetMask
            // 
            this.liSubnetMask.HeadText = "Subnet Mask";
            this.liSubnetMask.LocalizableHeadTextKeyword = "ATC_WLAN_Advanced_SubnetMask";
            this.liSubnetMask.Location = new System.Drawing.Point(5, 225);
            this.liSubnetMask.Name = "liSubnetMask";
            this.liSubnetMask.Size = new System.Drawing.Size(530, 55);
            this.liSubnetMask.TabIndex = 7;
            this.liSubnetMask.Tapped += new System.EventHandler(this.liIPAddress_Click);
            // 
            // liIPAddress
            // 
            this.liIPAddress.HeadText = "IP Address";
            this.liIPAddress.LocalizableHeadTextKeyword = "ATC_Ethernet_IP";
            this.liIPAddress.Location = new System.Drawing.Point(5, 170);
            this.liIPAddress.Name = "liIPAddress";
            this.liIPAddress.Size = new System.Drawing.Size(530, 55);
            this.liIPAddress.TabIndex = 6;
            this.liIPAddress.Tapped += new System.EventHandler(this.liIPAddress_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_WLAN_Advanced_Title";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 9;
            this.titleBar.Title = "WLAN Advanced";
            this.titleBar.HomeButtonVisible = true;
            // 
            // liRadioMode
            // 
            this.liRadioMode.HeadText = "Radio Mode";
            this.liRadioMode.LocalizableHeadTextKeyword = "ATC_WLAN_RadioMode";
            this.liRadioMode.Location = new System.Drawing.Point(5, 60);
            this.liRadioMode.Name = "liRadioMode";
            this.liRadioMode.Size = new System.Drawing.Size(530, 55);
            this.liRadioMode.TabIndex = 8;
            this.liRadioMode.Tapped += new System.EventHandler(this.liRadioMode_Tapped);
            // 
            // liAddressType
            // 
            this.liAddressType.Border = true;
            this.liAddressType.HeadText = "Address Type";
            this.liAddressType.LocalizableHeadTextKeyword = "ATC_WLAN_Advanced_AddressType";
            this.liAddressType.LocalizeableOptionsTextKeywords = new string[] {
        "ATC_WLAN_Advanced_AddressType_DHCP",
        "ATC_WLAN_Advanced_AddressType_Static"};
            this.liAddressType.Location = new System.Drawing.Point(5, 115);
            this.liAddressType.Name = "liAddressType";
            this.liAddressType.OptionsTexts = new string[] {
        "DHCP",
        "Static"};
            this.liAddressType.Size = new System.Drawing.Size(530, 55);
            this.liAddressType.TabIndex = 10;
            this.liAddressType.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liAddressType_OnOptionsSelectedChanged);
            // 
            // WlanSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liGateWay);
            this.Controls.Add(this.liSubnetMask);
            this.Controls.Add(this.liIPAddress);
            this.Controls.Add(this.liRadioMode);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.liAddressType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WlanSettingsForm";
            this.Text = "ATC_Setup_WifiSettingsForm";
            this.ResumeLayout(false);

        }

        #endregion

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListItem liRadioMode;
        private ALVENEX.Windows.Forms.ucListItem liGateWay;
        private ALVENEX.Windows.Forms.ucListItem liSubnetMask;
        private ALVENEX.Windows.Forms.ucListItem liIPAddress;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.Windows.Forms.ucListOptionsItem liAddressType;


    }
}
