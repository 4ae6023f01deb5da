namespace ALVENEX.UI.Base.Main
{
    partial class ControllerSettingForm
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
            this.tabControl = new ALVENEX.Windows.Forms.ucTabControl();
            this.pageControlSetting = new ALVENEX.Windows.Forms.ucTabPage();
            this.liTRate = new ALVENEX.Windows.Forms.ucListItem();
            this.liLimits = new ALVENEX.Windows.Forms.ucListItem();
            this.liTargetTolerance = new ALVENEX.Windows.Forms.ucListItem();
            this.liStabilizationTime = new ALVENEX.Windows.Forms.ucListItem();
            this.liStabilityTolerance = new ALVENEX.Windows.Forms.ucListItem();
            this.liSetpointLimitEnable = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liCoolingMode = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.pageRefSensor = new ALVENEX.Windows.Forms.ucTabPage();
            this.liDiffTem = new ALVENEX.Windows.Forms.ucListItem();
            this.liAutoExtSelect = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.liExtDecimal = new ALVENEX.Windows.Forms.ucListItem();
            this.liControlDecimal = new ALVENEX.Windows.Forms.ucListItem();
            this.liExSensorInfo = new ALVENEX.Windows.Forms.ucListItem();
            this.liSensorSignal_EX = new ALVENEX.Windows.Forms.ucListItem();
            this.liSensorSignal = new ALVENEX.Windows.Forms.ucListItem();
            this.liSensorSelect = new ALVENEX.Windows.Forms.ucListOptionsItem();
            this.lblEXTRefHead = new ALVENEX.Windows.Forms.ucLabel();
            this.lblINTRefHead = new ALVENEX.Windows.Forms.ucLabel();
            this.btnRestorePara = new ALVENEX.Windows.Forms.ucToolButton();
            this.tabControl.SuspendLayout();
            this.pageControlSetting.SuspendLayout();
            this.pageRefSensor.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btnRestorePara);
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // tabControl
            // 
            this.tabControl.AutoScroll = true;
            this.tabControl.Controls.Add(this.pageControlSetting);
            this.tabControl.Controls.Add(this.pageRefSensor);
            this.tabControl.HeadAlignment = System.Windows.Forms.HorizontalAlignment.Center;
            this.tabControl.Location = new System.Drawing.Point(4, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 1;
            this.tabControl.Size = new System.Drawing.Size(534, 480);
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // pageControlSetting
            // 
            this.pageControlSetting.AutoScroll = true;
            this.pageControlSetting.Controls.Add(this.liCoolingMode);
            this.pageControlSetting.Controls.Add(this.liTRate);
            this.pageControlSetting.Controls.Add(this.liLimits);
            this.pageControlSetting.Controls.Add(this.liTargetTolerance);
            this.pageControlSetting.Controls.Add(this.liStabilizationTime);
            this.pageControlSetting.Controls.Add(this.liStabilityTolerance);
            this.pageControlSetting.Controls.Add(this.liSetpointLimitEnable);
            this.pageControlSetting.LocalizableTitleKeyword = "ATC_Controller_ControlParams";
            this.pageControlSetting.Location = new System.Drawing.Point(0, 55);
            this.pageControlSetting.Name = "pageControlSetting";
            this.pageControlSetting.Size = new System.Drawing.Size(534, 425);
            this.pageControlSetting.TitleText = "Control Program";
            // 
            // liTRate
            // 
            this.liTRate.LocalizableHeadTextKeyword = "";
            this.liTRate.Location = new System.Drawing.Point(1, 170);
            this.liTRate.Name = "liTRate";
            this.liTRate.Size = new System.Drawing.Size(530, 55);
            this.liTRate.TabIndex = 14;
            this.liTRate.Text = "ucListOptionsItem1";
            this.liTRate.Tapped += new System.EventHandler(this.liTRate_Tapped);
            // 
            // liCoolingMode
            // 
            this.liCoolingMode.Border = true;
            this.liCoolingMode.LocalizableHeadTextKeyword = "ATC_Controller_CoolingMode";
            this.liCoolingMode.LocalizeableOptionsTextKeywords = new string[] {
        "ATC_Controller_CoolingRoutine",
        "ATC_Controller_CoolingRapid"};
            this.liCoolingMode.Location = new System.Drawing.Point(1, 225);
            this.liCoolingMode.Name = "liCoolingMode";
            this.liCoolingMode.OptionsTexts = new string[] {
        "",
        ""};
            this.liCoolingMode.Size = new System.Drawing.Size(530, 55);
            this.liCoolingMode.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liCoolingMode_OnOptionsSelectedChanged);
            // 
            // liLimits
            // 
            this.liLimits.HeadText = "Restriction Range";
            this.liLimits.LocalizableHeadTextKeyword = "ATC_Controller_SetPointRestriction";
            this.liLimits.Location = new System.Drawing.Point(1, 335);
            this.liLimits.Name = "liLimits";
            this.liLimits.Size = new System.Drawing.Size(530, 55);
            this.liLimits.TabIndex = 5;
            this.liLimits.Tapped += new System.EventHandler(this.liLimits_Click);
            // 
            // liTargetTolerance
            // 
            this.liTargetTolerance.HeadText = "Set Point Tolerance";
            this.liTargetTolerance.LocalizableHeadTextKeyword = "ATC_Controller_TargetTolerance";
            this.liTargetTolerance.Location = new System.Drawing.Point(1, 115);
            this.liTargetTolerance.Name = "liTargetTolerance";
            this.liTargetTolerance.Size = new System.Drawing.Size(530, 55);
            this.liTargetTolerance.TabIndex = 1;
            this.liTargetTolerance.Tapped += new System.EventHandler(this.liTargetTolerance_Click);
            // 
            // liStabilizationTime
            // 
            this.liStabilizationTime.HeadText = "Stabilization Time";
            this.liStabilizationTime.LocalizableHeadTextKeyword = "ATC_Controller_StabilizationTime";
            this.liStabilizationTime.Location = new System.Drawing.Point(1, 60);
            this.liStabilizationTime.Name = "liStabilizationTime";
            this.liStabilizationTime.Size = new System.Drawing.Size(530, 55);
            this.liStabilizationTime.TabIndex = 1;
            this.liStabilizationTime.Tapped += new System.EventHandler(this.liStabilizationTime_Click);
            // 
            // liStabilityTolerance
            // 
            this.liStabilityTolerance.HeadText = "Stability Tolerance";
            this.liStabilityTolerance.LocalizableHeadTextKeyword = "ATC_Controller_StabilityTolerance";
            this.liStabilityTolerance.Location = new System.Drawing.Point(1, 5);
            this.liStabilityTolerance.Name = "liStabilityTolerance";
            this.liStabilityTolerance.Size = new System.Drawing.Size(530, 55);
            this.liStabilityTolerance.TabIndex = 0;
            this.liStabilityTolerance.Tapped += new System.EventHandler(this.liFluctuation_Click);
            // 
            // liSetpointLimitEnable
            // 
            this.liSetpointLimitEnable.Border = true;
            this.liSetpointLimitEnable.HeadText = "Set Point Limit";
            this.liSetpointLimitEnable.LocalizableHeadTextKeyword = "ATC_Controller_Enable";
            this.liSetpointLimitEnable.LocalizeableOptionsTextKeywords = new string[] {
        "ATC_Enable",
        "ATC_Disable"};
            this.liSetpointLimitEnable.Location = new System.Drawing.Point(1, 280);
            this.liSetpointLimitEnable.Name = "liSetpointLimitEnable";
            this.liSetpointLimitEnable.OptionsTexts = new string[] {
        "",
        ""};
            this.liSetpointLimitEnable.Size = new System.Drawing.Size(530, 55);
            this.liSetpointLimitEnable.TabIndex = 6;
            this.liSetpointLimitEnable.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liSetpointLimitEnable_OnOptionsSelectedChanged);
            // 
            // pageRefSensor
            // 
            this.pageRefSensor.AutoScroll = true;
            this.pageRefSensor.Controls.Add(this.liDiffTem);
            this.pageRefSensor.Controls.Add(this.liAutoExtSelect);
            this.pageRefSensor.Controls.Add(this.liExtDecimal);
            this.pageRefSensor.Controls.Add(this.liControlDecimal);
            this.pageRefSensor.Controls.Add(this.liExSensorInfo);
            this.pageRefSensor.Controls.Add(this.liSensorSignal_EX);
            this.pageRefSensor.Controls.Add(this.liSensorSignal);
            this.pageRefSensor.Controls.Add(this.liSensorSelect);
            this.pageRefSensor.Controls.Add(this.lblEXTRefHead);
            this.pageRefSensor.Controls.Add(this.lblINTRefHead);
            this.pageRefSensor.LocalizableTitleKeyword = "ATC_Controller_ControlREF";
            this.pageRefSensor.Location = new System.Drawing.Point(0, 55);
            this.pageRefSensor.Name = "pageRefSensor";
            this.pageRefSensor.Size = new System.Drawing.Size(534, 425);
            this.pageRefSensor.TitleText = "Control Reference";
            // 
            // liDiffTem
            // 
            this.liDiffTem.HeadText = "Diff";
            this.liDiffTem.IsSpecial = false;
            this.liDiffTem.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liDiffTem.LocalizableHeadTextKeyword = "ATC_Calibration_TempField_DiffTemp";
            this.liDiffTem.Location = new System.Drawing.Point(1, 255);
            this.liDiffTem.Name = "liDiffTem";
            this.liDiffTem.Size = new System.Drawing.Size(530, 55);
            this.liDiffTem.TabIndex = 15;
            // 
            // liAutoExtSelect
            // 
            this.liAutoExtSelect.Border = true;
            this.liAutoExtSelect.HeadText = "Select Ext as reference automatically";
            this.liAutoExtSelect.LocalizableHeadTextKeyword = "ATC_Controller_AutoExt";
            this.liAutoExtSelect.LocalizeableOptionsTextKeywords = new string[] {
        "ATC_On",
        "ATC_Off"};
            this.liAutoExtSelect.Location = new System.Drawing.Point(1, 60);
            this.liAutoExtSelect.Name = "liAutoExtSelect";
            this.liAutoExtSelect.OptionsTexts = new string[] {
        "",
        ""};
            this.liAutoExtSelect.Size = new System.Drawing.Size(530, 55);
            this.liAutoExtSelect.TabIndex = 14;
            this.liAutoExtSelect.Text = "ucListOptionsItem1";
            // 
            // liExtDecimal
            // 
            this.liExtDecimal.HeadText = "Ext.Ref Resolution";
            this.liExtDecimal.LocalizableHeadTextKeyword = "ATC_Controller_EXTResolution";
            this.liExtDecimal.Location = new System.Drawing.Point(1, 395);
            this.liExtDecimal.Name = "liExtDecimal";
            this.liExtDecimal.Size = new System.Drawing.Size(530, 55);
            this.liExtDecimal.TabIndex = 13;
            this.liExtDecimal.Text = "ucListItem1";
            this.liExtDecimal.Tapped += new System.EventHandler(this.liExtDecimal_Click);
            // 
            // liControlDecimal
            // 
            this.liControlDecimal.HeadText = "Control resolution";
            this.liControlDecimal.LocalizableHeadTextKeyword = "ATC_Controller_ControlResolution";
            this.liControlDecimal.Location = new System.Drawing.Point(1, 145);
            this.liControlDecimal.Name = "liControlDecimal";
            this.liControlDecimal.Size = new System.Drawing.Size(530, 55);
            this.liControlDecimal.TabIndex = 13;
            this.liControlDecimal.Text = "ucListItem1";
            this.liControlDecimal.Tapped += new System.EventHandler(this.liControlDecimal_Click);
            // 
            // liExSensorInfo
            // 
            this.liExSensorInfo.HeadText = "Sensor Information";
            this.liExSensorInfo.LocalizableHeadTextKeyword = "ATC_SensorInfo";
            this.liExSensorInfo.Location = new System.Drawing.Point(1, 340);
            this.liExSensorInfo.Name = "liExSensorInfo";
            this.liExSensorInfo.Size = new System.Drawing.Size(530, 55);
            this.liExSensorInfo.TabIndex = 7;
            this.liExSensorInfo.Text = "ucListItem1";
            this.liExSensorInfo.Tapped += new System.EventHandler(this.liSensorInfo_EX_Click);
            // 
            // liSensorSignal_EX
            // 
            this.liSensorSignal_EX.HeadText = "Sensor Signal";
            this.liSensorSignal_EX.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liSensorSignal_EX.LocalizableHeadTextKeyword = "ATC_SensorSignal";
            this.liSensorSignal_EX.Location = new System.Drawing.Point(1, 450);
            this.liSensorSignal_EX.Name = "liSensorSignal_EX";
            this.liSensorSignal_EX.Size = new System.Drawing.Size(530, 55);
            this.liSensorSignal_EX.TabIndex = 6;
            this.liSensorSignal_EX.Text = "ucListItem1";
            // 
            // liSensorSignal
            // 
            this.liSensorSignal.HeadText = "Sensor Signal";
            this.liSensorSignal.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liSensorSignal.LocalizableHeadTextKeyword = "ATC_SensorSignal";
            this.liSensorSignal.Location = new System.Drawing.Point(1, 200);
            this.liSensorSignal.Name = "liSensorSignal";
            this.liSensorSignal.Size = new System.Drawing.Size(530, 55);
            this.liSensorSignal.TabIndex = 2;
            // 
            // liSensorSelect
            // 
            this.liSensorSelect.Border = true;
            this.liSensorSelect.HeadText = "Select Reference";
            this.liSensorSelect.LocalizableHeadTextKeyword = "ATC_Controller_SensorSelect";
            this.liSensorSelect.LocalizeableOptionsTextKeywords = null;
            this.liSensorSelect.Location = new System.Drawing.Point(1, 5);
            this.liSensorSelect.Name = "liSensorSelect";
            this.liSensorSelect.OptionsTexts = new string[] {
        "INT",
        "EXT",
        "TopEXT"};
            this.liSensorSelect.Size = new System.Drawing.Size(530, 55);
            this.liSensorSelect.TabIndex = 9;
            this.liSensorSelect.OnOptionsSelectedChanged += new ALVENEX.Windows.Forms.OnOptionsSelectedChangedHandler(this.liSensorSelect_OnOptionsSelectedChanged);
            // 
            // lblEXTRefHead
            // 
            this.lblEXTRefHead.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblEXTRefHead.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.lblEXTRefHead.Location = new System.Drawing.Point(1, 310);
            this.lblEXTRefHead.Name = "lblEXTRefHead";
            this.lblEXTRefHead.Size = new System.Drawing.Size(530, 30);
            this.lblEXTRefHead.TabIndex = 11;
            this.lblEXTRefHead.Text = "EXT";
            this.lblEXTRefHead.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblINTRefHead
            // 
            this.lblINTRefHead.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblINTRefHead.Font = new System.Drawing.Font("Lucida Sans Unicode", 16F, System.Drawing.FontStyle.Bold);
            this.lblINTRefHead.Location = new System.Drawing.Point(1, 115);
            this.lblINTRefHead.Name = "lblINTRefHead";
            this.lblINTRefHead.Size = new System.Drawing.Size(530, 30);
            this.lblINTRefHead.TabIndex = 11;
            this.lblINTRefHead.Text = "INT";
            this.lblINTRefHead.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // btnRestorePara
            // 
            this.btnRestorePara.IsDownBorder = true;
            this.btnRestorePara.Location = new System.Drawing.Point(10, 80);
            this.btnRestorePara.Name = "btnRestorePara";
            this.btnRestorePara.Size = new System.Drawing.Size(80, 80);
            this.btnRestorePara.TabIndex = 3;
            this.btnRestorePara.TransParent = true;
            this.btnRestorePara.Tapped += new System.EventHandler(this.btnRestorePara_Tapped);
            // 
            // ControllerSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.toolBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControllerSettingForm";
            this.Text = "ATC_Setup_ControllerSettingForm";
            this.Closed += new System.EventHandler(this.ControllerSettingForm_Closed);
            this.tabControl.ResumeLayout(false);
            this.pageControlSetting.ResumeLayout(false);
            this.pageRefSensor.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucTabControl tabControl;
        private ALVENEX.Windows.Forms.ucTabPage pageControlSetting;
        private ALVENEX.Windows.Forms.ucTabPage pageRefSensor;
        private ALVENEX.Windows.Forms.ucListItem liStabilizationTime;
        private ALVENEX.Windows.Forms.ucListItem liStabilityTolerance;
        private ALVENEX.Windows.Forms.ucListItem liSensorSignal;
        private ALVENEX.Windows.Forms.ucListItem liLimits;
        private ALVENEX.Windows.Forms.ucListOptionsItem liSetpointLimitEnable;
        private ALVENEX.Windows.Forms.ucListItem liTargetTolerance;
        private ALVENEX.Windows.Forms.ucListOptionsItem liCoolingMode;
        private ALVENEX.Windows.Forms.ucListItem liExSensorInfo;
        private ALVENEX.Windows.Forms.ucListItem liSensorSignal_EX;
        private ALVENEX.Windows.Forms.ucListOptionsItem liSensorSelect;
        private ALVENEX.Windows.Forms.ucLabel lblEXTRefHead;
        private ALVENEX.Windows.Forms.ucLabel lblINTRefHead;
        private ALVENEX.Windows.Forms.ucListItem liExtDecimal;
        private ALVENEX.Windows.Forms.ucListItem liTRate;
        private ALVENEX.Windows.Forms.ucListItem liControlDecimal;
        private ALVENEX.Windows.Forms.ucListOptionsItem liAutoExtSelect;
        private ALVENEX.Windows.Forms.ucListItem liDiffTem;
        private ALVENEX.Windows.Forms.ucToolButton btnRestorePara;
    }
}
