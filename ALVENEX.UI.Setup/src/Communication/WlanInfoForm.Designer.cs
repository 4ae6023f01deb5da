namespace ALVENEX.UI.Setup.Communication {
    partial class WlanInfoForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.liWLANOnOff = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liSSID = new ALVENEX.Windows.Forms.ucListItem();
            this.liPort = new ALVENEX.Windows.Forms.ucListItem();
            this.liMAC = new ALVENEX.Windows.Forms.ucListItem();
            this.liWLANAdvanced = new ALVENEX.Windows.Forms.ucListItem();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liWLANOnOff
            // 
            this.liWLANOnOff.Border = true;
            this.liWLANOnOff.HeadText = "WLAN";
            this.liWLANOnOff.LocalizableHeadTextKeyword = "";
            this.liWLANOnOff.LocalizeableOptionsTextKeywords = new string[] {
        "ATC_On",
        "ATC_Off"};
            this.liWLANOnOff.Location = new System.Drawing.Point(5, 55);
            this.liWLANOnOff.Name = "liWLANOnOff";
            this.liWLANOnOff.OptionsTexts = new string[] {
        "ON",
        "OFF"};
            this.liWLANOnOff.Size = new System.Drawing.Size(530, 55);
            this.liWLANOnOff.TabIndex = 3;
            this.liWLANOnOff.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liWLANOnOff_SelectedChanged);
            // 
            // liSSID
            // 
            this.liSSID.HeadText = "SSID";
            this.liSSID.LocalizableHeadTextKeyword = "ATC_WLAN_SSID";
            this.liSSID.Location = new System.Drawing.Point(5, 110);
            this.liSSID.Name = "liSSID";
            this.liSSID.Size = new System.Drawing.Size(530, 55);
            this.liSSID.TabIndex = 4;
            this.liSSID.Tapped += new System.EventHandler(this.liSSID_Click);
            // 
            // liPort
            // 
            this.liPort.HeadText = "Network Port";
            this.liPort.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liPort.LocalizableHeadTextKeyword = "ATC_WLAN_NetwrokPort";
            this.liPort.Location = new System.Drawing.Point(5, 165);
            this.liPort.Name = "liPort";
            this.liPort.Size = new System.Drawing.Size(530, 55);
            this.liPort.TabIndex = 5;
            this.liPort.Text = "ucListItem1";
            // 
            // liMAC
            // 
            this.liMAC.HeadText = "MAC";
            this.liMAC.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liMAC.LocalizableHeadTextKeyword = "";
            this.liMAC.Location = new System.Drawing.Point(5, 220);
            this.liMAC.Name = "liMAC";
            this.liMAC.Size = new System.Drawing.Size(530, 55);
            this.liMAC.TabIndex = 6;
            // 
            // liWLANAdvanced
            // 
            this.liWLANAdvanced.HeadText = "Advanced";
            this.liWLANAdvanced.LocalizableHeadTextKeyword = "ATC_WLAN_Advanced";
            this.liWLANAdvanced.Location = new System.Drawing.Point(5, 275);
            this.liWLANAdvanced.Name = "liWLANAdvanced";
            this.liWLANAdvanced.Size = new System.Drawing.Size(530, 55);
            this.liWLANAdvanced.TabIndex = 7;
            this.liWLANAdvanced.Tapped += new System.EventHandler(this.liWLANAdvanced_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_WLAN_Title";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 9;
            this.titleBar.Title = "WLAN";
            this.titleBar.HomeButtonVisible = true;
            // 
            // WlanInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.liWLANAdvanced);
            this.Controls.Add(this.liMAC);
            this.Controls.Add(this.liPort);
            this.Controls.Add(this.liSSID);
            this.Controls.Add(this.liWLANOnOff);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WlanInfoForm";
            this.Text = "ATC_Setup_WlanInfoForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.WlanInfoForm_Closing);
            this.ResumeLayout(false);

        }
        #endregion
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListOptionsItem liWLANOnOff;
        private ALVENEX.Windows.Forms.ucListItem liSSID;
        private ALVENEX.Windows.Forms.ucListItem liPort;
        private ALVENEX.Windows.Forms.ucListItem liMAC;
        private ALVENEX.Windows.Forms.ucListItem liWLANAdvanced;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
    }
}
