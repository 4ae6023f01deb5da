namespace ALVENEX.UI.Base.Sensors
{
    partial class SensorsDisplayMgrForm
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

        private void InitializeComponent()
        {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.liRTDDisplay = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liSPRTDisplay = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liCVDDisplay = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liThermistorDisplay = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liSmartDisplay = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liDecimalStyle = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = true;
            // 
            // liRTDDisplay
            // 
            this.liRTDDisplay.Border = true;
            this.liRTDDisplay.LocalizableHeadTextKeyword = "";
            this.liRTDDisplay.LocalizeableOptionsTextKeywords = null;
            this.liRTDDisplay.Location = new System.Drawing.Point(5, 115);
            this.liRTDDisplay.Name = "liRTDDisplay";
            this.liRTDDisplay.OptionsTexts = null;
            this.liRTDDisplay.Size = new System.Drawing.Size(530, 55);
            this.liRTDDisplay.TabIndex = 3;
            this.liRTDDisplay.Text = "ucListOptionsItem1";
            this.liRTDDisplay.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liRTDDisplay_OnOptionsSelectedChanged);
            // 
            // liSPRTDisplay
            // 
            this.liSPRTDisplay.Border = true;
            this.liSPRTDisplay.LocalizableHeadTextKeyword = "";
            this.liSPRTDisplay.LocalizeableOptionsTextKeywords = null;
            this.liSPRTDisplay.Location = new System.Drawing.Point(5, 170);
            this.liSPRTDisplay.Name = "liSPRTDisplay";
            this.liSPRTDisplay.OptionsTexts = null;
            this.liSPRTDisplay.Size = new System.Drawing.Size(530, 55);
            this.liSPRTDisplay.TabIndex = 4;
            this.liSPRTDisplay.Text = "ucListOptionsItem1";
            this.liSPRTDisplay.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liSPRTDisplay_OnOptionsSelectedChanged);
            // 
            // liCVDDisplay
            // 
            this.liCVDDisplay.Border = true;
            this.liCVDDisplay.LocalizableHeadTextKeyword = "";
            this.liCVDDisplay.LocalizeableOptionsTextKeywords = null;
            this.liCVDDisplay.Location = new System.Drawing.Point(5, 225);
            this.liCVDDisplay.Name = "liCVDDisplay";
            this.liCVDDisplay.OptionsTexts = null;
            this.liCVDDisplay.Size = new System.Drawing.Size(530, 55);
            this.liCVDDisplay.TabIndex = 4;
            this.liCVDDisplay.Text = "ucListOptionsItem1";
            this.liCVDDisplay.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liCVDDisplay_OnOptionsSelectedChanged);
            // 
            // liThermistorDisplay
            // 
            this.liThermistorDisplay.Border = true;
            this.liThermistorDisplay.LocalizableHeadTextKeyword = "";
            this.liThermistorDisplay.LocalizeableOptionsTextKeywords = null;
            this.liThermistorDisplay.Location = new System.Drawing.Point(5, 280);
            this.liThermistorDisplay.Name = "liThermistorDisplay";
            this.liThermistorDisplay.OptionsTexts = null;
            this.liThermistorDisplay.Size = new System.Drawing.Size(530, 55);
            this.liThermistorDisplay.TabIndex = 4;
            this.liThermistorDisplay.Text = "ucListOptionsItem1";
            this.liThermistorDisplay.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liThermistorDisplay_OnOptionsSelectedChanged);
            // 
            // liSmartDisplay
            // 
            this.liSmartDisplay.Border = true;
            this.liSmartDisplay.LocalizableHeadTextKeyword = "";
            this.liSmartDisplay.LocalizeableOptionsTextKeywords = null;
            this.liSmartDisplay.Location = new System.Drawing.Point(5, 335);
            this.liSmartDisplay.Name = "liSmartDisplay";
            this.liSmartDisplay.OptionsTexts = null;
            this.liSmartDisplay.Size = new System.Drawing.Size(530, 55);
            this.liSmartDisplay.TabIndex = 4;
            this.liSmartDisplay.Text = "ucListOptionsItem1";
            this.liSmartDisplay.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liSmartDisplay_OnOptionsSelectedChanged);
            // 
            // liDecimalStyle
            // 
            this.liDecimalStyle.Border = true;
            this.liDecimalStyle.HeadText = "Digital Display Format";
            this.liDecimalStyle.LocalizableHeadTextKeyword = "ATC_Sensor_DecimalStyle";
            this.liDecimalStyle.LocalizeableOptionsTextKeywords = new string[] {
        "ATC_Sensor_DecimalStyle_ScientificNotation",
        "ATC_Sensor_DecimalStyle_Decimals"};
            this.liDecimalStyle.Location = new System.Drawing.Point(5, 60);
            this.liDecimalStyle.Name = "liDecimalStyle";
            this.liDecimalStyle.OptionsTexts = new string[] {
        "Scientific",
        "Decimal"};
            this.liDecimalStyle.Size = new System.Drawing.Size(530, 55);
            this.liDecimalStyle.TabIndex = 6;
            this.liDecimalStyle.Text = "ucListOptionsItem1";
            this.liDecimalStyle.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liDecimalStyle_OnOptionsSelectedChanged);
            // 
            // SensorsDisplayMgrForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liDecimalStyle);
            this.Controls.Add(this.liSmartDisplay);
            this.Controls.Add(this.liThermistorDisplay);
            this.Controls.Add(this.liCVDDisplay);
            this.Controls.Add(this.liSPRTDisplay);
            this.Controls.Add(this.liRTDDisplay);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SensorsDisplayMgrForm";
            this.Text = "ATC_Setup_SensorsDisplayMgrForm";
            this.ResumeLayout(false);
        }

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.Windows.Forms.ucListOptionsItem liRTDDisplay;
        private ALVENEX.Windows.Forms.ucListOptionsItem liSPRTDisplay;
        private ALVENEX.Windows.Forms.ucListOptionsItem liCVDDisplay;
        private ALVENEX.Windows.Forms.ucListOptionsItem liThermistorDisplay;
        private ALVENEX.Windows.Forms.ucListOptionsItem liSmartDisplay;
        private ALVENEX.Windows.Forms.ucListOptionsItem liDecimalStyle;
    }
}
