namespace ALVENEX.UI.Base.Main
{
    partial class ElectricitySettingsForm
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.pnlList = new ALVENEX.Windows.Forms.ucPanel();
            this.liRTDSignalResolution = new ALVENEX.Windows.Forms.ucListItem();
            this.liChannelAttachableOptions = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.lblElectricSignalTitle = new ALVENEX.Windows.Forms.ucLabel();
            this.lblSensorTitle = new ALVENEX.Windows.Forms.ucLabel();
            this.liStabilityTime = new ALVENEX.Windows.Forms.ucListItem();
            this.liStabilityTolerance = new ALVENEX.Windows.Forms.ucListItem();
            this.liElectricSignalResolution = new ALVENEX.Windows.Forms.ucListItem();
            this.liTemperatureResolution = new ALVENEX.Windows.Forms.ucListItem();
            this.liCH2 = new ALVENEX.Windows.Forms.ucListItem();
            this.liCH1 = new ALVENEX.Windows.Forms.ucListItem();
            this.pnlList.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "ATC_Electricity_Settings_Title";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "UUT Settings";
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // pnlList
            // 
            this.pnlList.AutoScroll = true;
            this.pnlList.Controls.Add(this.liRTDSignalResolution);
            this.pnlList.Controls.Add(this.liChannelAttachableOptions);
            this.pnlList.Controls.Add(this.lblElectricSignalTitle);
            this.pnlList.Controls.Add(this.lblSensorTitle);
            this.pnlList.Controls.Add(this.liStabilityTime);
            this.pnlList.Controls.Add(this.liStabilityTolerance);
            this.pnlList.Controls.Add(this.liElectricSignalResolution);
            this.pnlList.Controls.Add(this.liTemperatureResolution);
            this.pnlList.Controls.Add(this.liCH2);
            this.pnlList.Controls.Add(this.liCH1);
            this.pnlList.Location = new System.Drawing.Point(0, 55);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new System.Drawing.Size(540, 425);
            // 
            // liRTDSignalResolution
            // 
            this.liRTDSignalResolution.HeadText = "RTD Resolution";
            this.liRTDSignalResolution.LocalizableHeadTextKeyword = "ATC_Electricity_Settings_RTDSignal_Resolution";
            this.liRTDSignalResolution.Location = new System.Drawing.Point(5, 465);
            this.liRTDSignalResolution.Name = "liRTDSignalResolution";
            this.liRTDSignalResolution.Size = new System.Drawing.Size(530, 55);
            this.liRTDSignalResolution.TabIndex = 3;
            this.liRTDSignalResolution.Text = "ucListItem1";
            this.liRTDSignalResolution.Tapped += new System.EventHandler(this.liRTDSignalResolution_Tapped);
            // 
            // liChannelAttachableOptions
            // 
            this.liChannelAttachableOptions.Border = true;
            this.liChannelAttachableOptions.HeadText = "CH1&CH2 Attachable";
            this.liChannelAttachableOptions.ItemStyle = ALVENEX.Windows.Forms.ListOptionsItemStyle.ImageEdit;
            this.liChannelAttachableOptions.LocalizableHeadTextKeyword = "ATC_Electricity_Settings_ChannelAttachable";
            this.liChannelAttachableOptions.LocalizeableOptionsTextKeywords = new string[0];
            this.liChannelAttachableOptions.Location = new System.Drawing.Point(5, 0);
            this.liChannelAttachableOptions.Name = "liChannelAttachableOptions";
            this.liChannelAttachableOptions.OptionsTexts = new string[] {
        null,
        null};
            this.liChannelAttachableOptions.Size = new System.Drawing.Size(530, 55);
            this.liChannelAttachableOptions.TabIndex = 2;
            this.liChannelAttachableOptions.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liChannelAttachableOptions_OnOptionsSelectedChanged);
            // 
            // lblElectricSignalTitle
            // 
            this.lblElectricSignalTitle.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblElectricSignalTitle.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblElectricSignalTitle.LocalizableTextKeyword = "ATC_Electricity_Settings_ElectricSignal";
            this.lblElectricSignalTitle.Location = new System.Drawing.Point(6, 375);
            this.lblElectricSignalTitle.Name = "lblElectricSignalTitle";
            this.lblElectricSignalTitle.Size = new System.Drawing.Size(529, 35);
            this.lblElectricSignalTitle.TabIndex = 1;
            this.lblElectricSignalTitle.Text = "Electric Signal";
            this.lblElectricSignalTitle.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblSensorTitle
            // 
            this.lblSensorTitle.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblSensorTitle.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.lblSensorTitle.LocalizableTextKeyword = "ATC_Electricity_Settings_SensorUnderTest";
            this.lblSensorTitle.Location = new System.Drawing.Point(5, 170);
            this.lblSensorTitle.Name = "lblSensorTitle";
            this.lblSensorTitle.Size = new System.Drawing.Size(529, 35);
            this.lblSensorTitle.TabIndex = 1;
            this.lblSensorTitle.Text = "Sensor Under Test";
            this.lblSensorTitle.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // liStabilityTime
            // 
            this.liStabilityTime.HeadText = "Stability Time";
            this.liStabilityTime.LocalizableHeadTextKeyword = "ATC_Electricity_Settings_Sensor_StabilityTime";
            this.liStabilityTime.Location = new System.Drawing.Point(5, 315);
            this.liStabilityTime.Name = "liStabilityTime";
            this.liStabilityTime.Size = new System.Drawing.Size(530, 55);
            this.liStabilityTime.TabIndex = 0;
            this.liStabilityTime.Text = "ucListItem1";
            this.liStabilityTime.Tapped += new System.EventHandler(this.liStabilityTime_Click);
            // 
            // liStabilityTolerance
            // 
            this.liStabilityTolerance.HeadText = "Stability Tolerance";
            this.liStabilityTolerance.LocalizableHeadTextKeyword = "ATC_Electricity_Settings_Sensor_StabilityTolerance";
            this.liStabilityTolerance.Location = new System.Drawing.Point(5, 260);
            this.liStabilityTolerance.Name = "liStabilityTolerance";
            this.liStabilityTolerance.Size = new System.Drawing.Size(530, 55);
            this.liStabilityTolerance.TabIndex = 0;
            this.liStabilityTolerance.Text = "ucListItem1";
            this.liStabilityTolerance.Tapped += new System.EventHandler(this.liStabilityTolerance_Click);
            // 
            // liElectricSignalResolution
            // 
            this.liElectricSignalResolution.HeadText = "mA/V Resolution";
            this.liElectricSignalResolution.LocalizableHeadTextKeyword = "ATC_Electricity_Settings_ElectricSignal_Resolution";
            this.liElectricSignalResolution.Location = new System.Drawing.Point(5, 410);
            this.liElectricSignalResolution.Name = "liElectricSignalResolution";
            this.liElectricSignalResolution.Size = new System.Drawing.Size(530, 55);
            this.liElectricSignalResolution.TabIndex = 0;
            this.liElectricSignalResolution.Text = "ucListItem1";
            this.liElectricSignalResolution.Tapped += new System.EventHandler(this.liElectricSignalResolution_Click);
            // 
            // liTemperatureResolution
            // 
            this.liTemperatureResolution.HeadText = "Temperature Resolution";
            this.liTemperatureResolution.LocalizableHeadTextKeyword = "ATC_Electricity_Settings_Sensor_Resolution";
            this.liTemperatureResolution.Location = new System.Drawing.Point(5, 205);
            this.liTemperatureResolution.Name = "liTemperatureResolution";
            this.liTemperatureResolution.Size = new System.Drawing.Size(530, 55);
            this.liTemperatureResolution.TabIndex = 0;
            this.liTemperatureResolution.Text = "ucListItem1";
            this.liTemperatureResolution.Tapped += new System.EventHandler(this.liTemperatureResolution_Click);
            // 
            // liCH2
            // 
            this.liCH2.HeadText = "CH2";
            this.liCH2.LocalizableHeadTextKeyword = "ATC_Electricity_Settings_CH2Item";
            this.liCH2.Location = new System.Drawing.Point(5, 110);
            this.liCH2.Name = "liCH2";
            this.liCH2.Size = new System.Drawing.Size(530, 55);
            this.liCH2.TabIndex = 0;
            this.liCH2.Text = "ucListItem1";
            this.liCH2.Tapped += new System.EventHandler(this.liCH2_Click);
            // 
            // liCH1
            // 
            this.liCH1.HeadText = "CH1";
            this.liCH1.LocalizableHeadTextKeyword = "";
            this.liCH1.Location = new System.Drawing.Point(5, 55);
            this.liCH1.Name = "liCH1";
            this.liCH1.Size = new System.Drawing.Size(530, 55);
            this.liCH1.TabIndex = 0;
            this.liCH1.Text = "ucListItem1";
            this.liCH1.Tapped += new System.EventHandler(this.liCH1_Click);
            // 
            // ElectricitySettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlList);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ElectricitySettingsForm";
            this.Text = "ElectricitySettingsForm";
            this.pnlList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Components.ucTitleBar titleBar;
        private Components.ucToolBar toolBar;
        private Windows.Forms.ucPanel pnlList;
        private Windows.Forms.ucListItem liCH1;
        private Windows.Forms.ucListItem liCH2;
        private Windows.Forms.ucLabel lblSensorTitle;
        private Windows.Forms.ucListItem liTemperatureResolution;
        private Windows.Forms.ucListItem liStabilityTolerance;
        private Windows.Forms.ucListItem liStabilityTime;
        private Windows.Forms.ucLabel lblElectricSignalTitle;
        private Windows.Forms.ucListItem liElectricSignalResolution;
        private Windows.Forms.ucListOptionsItem liChannelAttachableOptions;
        private Windows.Forms.ucListItem liRTDSignalResolution;
    }
}
