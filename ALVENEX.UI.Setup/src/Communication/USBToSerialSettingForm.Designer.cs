namespace ALVENEX.UI.Setup.Communication
{
    partial class USBToSerialSettingForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.liBaudRate = new ALVENEX.Windows.Forms.ucListItem();
            this.liParity = new ALVENEX.Windows.Forms.ucListItem();
            this.liDataBits = new ALVENEX.Windows.Forms.ucListItem();
            this.liStopBits = new ALVENEX.Windows.Forms.ucListItem();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_USBToSerial";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "USBToSerial";
            this.titleBar.HomeButtonVisible = true;
            // 
            // toolBar
            // 
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // liBaudRate
            // 
            this.liBaudRate.HeadText = "BaudRate";
            this.liBaudRate.LocalizableHeadTextKeyword = "ATC_Serialport_Baudrate";
            this.liBaudRate.Location = new System.Drawing.Point(5, 55);
            this.liBaudRate.Name = "liBaudRate";
            this.liBaudRate.Size = new System.Drawing.Size(530, 55);
            this.liBaudRate.TabIndex = 2;
            this.liBaudRate.Text = "ucListItem1";
            this.liBaudRate.Tapped += new System.EventHandler(this.liBaudRate_Tapped);
            // 
            // liParity
            // 
            this.liParity.HeadText = "Parity";
            this.liParity.LocalizableHeadTextKeyword = "ATC_Serialport_Parity";
            this.liParity.Location = new System.Drawing.Point(5, 110);
            this.liParity.Name = "liParity";
            this.liParity.Size = new System.Drawing.Size(530, 55);
            this.liParity.TabIndex = 3;
            this.liParity.Text = "ucListItem1";
            this.liParity.Tapped += new System.EventHandler(this.liParity_Tapped);
            // 
            // liDataBits
            // 
            this.liDataBits.HeadText = "DataBits";
            this.liDataBits.LocalizableHeadTextKeyword = "ATC_Serialport_Databits";
            this.liDataBits.Location = new System.Drawing.Point(5, 165);
            this.liDataBits.Name = "liDataBits";
            this.liDataBits.Size = new System.Drawing.Size(530, 55);
            this.liDataBits.TabIndex = 3;
            this.liDataBits.Text = "ucListItem1";
            this.liDataBits.Tapped += new System.EventHandler(this.liDataBits_Tapped);
            // 
            // liStopBits
            // 
            this.liStopBits.HeadText = "StopBits";
            this.liStopBits.LocalizableHeadTextKeyword = "ATC_Serialport_Stopbit";
            this.liStopBits.Location = new System.Drawing.Point(5, 220);
            this.liStopBits.Name = "liStopBits";
            this.liStopBits.Size = new System.Drawing.Size(530, 55);
            this.liStopBits.TabIndex = 3;
            this.liStopBits.Text = "ucListItem1";
            this.liStopBits.Tapped += new System.EventHandler(this.liStopBits_Tapped);
            // 
            // USBToSerialSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liStopBits);
            this.Controls.Add(this.liDataBits);
            this.Controls.Add(this.liParity);
            this.Controls.Add(this.liBaudRate);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "USBToSerialSettingForm";
            this.Text = "ATC_USBToSerial";
            this.ResumeLayout(false);
        }

        #endregion

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucListItem liBaudRate;
        private ALVENEX.Windows.Forms.ucListItem liParity;
        private ALVENEX.Windows.Forms.ucListItem liDataBits;
        private ALVENEX.Windows.Forms.ucListItem liStopBits;
    }
}
