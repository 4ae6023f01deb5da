using System;
using System.Drawing;
using System.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.Update.ControllingInfo
{
    partial class ControllerRunningInfoForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.pnlList = new ALVENEX.Windows.Forms.ucPanel();
            this.liOtherInfo = new ALVENEX.Windows.Forms.ucListItem();
            this.liAcHeatErrorFlag = new ALVENEX.Windows.Forms.ucListItem();
            this.liIntHeatPwm = new ALVENEX.Windows.Forms.ucListItem();
            this.liBlenderCurrent = new ALVENEX.Windows.Forms.ucListItem();
            this.liCompressorFrequency = new ALVENEX.Windows.Forms.ucListItem();
            this.liMixingSpeed = new ALVENEX.Windows.Forms.ucListItem();
            this.liExtHeatPwm = new ALVENEX.Windows.Forms.ucListItem();
            this.liRoomTemp = new ALVENEX.Windows.Forms.ucListItem();
            this.liNetPower = new ALVENEX.Windows.Forms.ucListItem();
            this.liExtRef = new ALVENEX.Windows.Forms.ucListItem();
            this.liKCoupleTemp = new ALVENEX.Windows.Forms.ucListItem();
            this.liIntTemp = new ALVENEX.Windows.Forms.ucListItem();
            this.liTargetTemperature = new ALVENEX.Windows.Forms.ucListItem();
            this.liConfiguration = new ALVENEX.Windows.Forms.ucListItem();
            this.liControlStatus = new ALVENEX.Windows.Forms.ucListItem();
            this.liHeatBoardTemperature = new ALVENEX.Windows.Forms.ucListItem();
            this.liMainFanSpeed = new ALVENEX.Windows.Forms.ucListItem();
            this.pnlList.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 0;
            this.titleBar.Title = "Controller Running Info";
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
            this.pnlList.Controls.Add(this.liOtherInfo);
            this.pnlList.Controls.Add(this.liMainFanSpeed);
            this.pnlList.Controls.Add(this.liHeatBoardTemperature);
            this.pnlList.Controls.Add(this.liAcHeatErrorFlag);
            this.pnlList.Controls.Add(this.liIntHeatPwm);
            this.pnlList.Controls.Add(this.liBlenderCurrent);
            this.pnlList.Controls.Add(this.liCompressorFrequency);
            this.pnlList.Controls.Add(this.liMixingSpeed);
            this.pnlList.Controls.Add(this.liExtHeatPwm);
            this.pnlList.Controls.Add(this.liRoomTemp);
            this.pnlList.Controls.Add(this.liNetPower);
            this.pnlList.Controls.Add(this.liExtRef);
            this.pnlList.Controls.Add(this.liKCoupleTemp);
            this.pnlList.Controls.Add(this.liIntTemp);
            this.pnlList.Controls.Add(this.liTargetTemperature);
            this.pnlList.Controls.Add(this.liConfiguration);
            this.pnlList.Controls.Add(this.liControlStatus);
            this.pnlList.Location = new System.Drawing.Point(0, 55);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new System.Drawing.Size(540, 422);
            // 
            // liOtherInfo
            // 
            this.liOtherInfo.HeadText = "Other Info";
            this.liOtherInfo.LocalizableHeadTextKeyword = "";
            this.liOtherInfo.Location = new System.Drawing.Point(0, 640);
            this.liOtherInfo.Name = "liOtherInfo";
            this.liOtherInfo.Size = new System.Drawing.Size(536, 55);
            this.liOtherInfo.TabIndex = 0;
            this.liOtherInfo.Tapped += new System.EventHandler(this.liOtherInfo_Tapped);
            // 
            // liAcHeatErrorFlag
            // 
            this.liAcHeatErrorFlag.HeadText = @"Ac Heat Fault Flag ";
            this.liAcHeatErrorFlag.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liAcHeatErrorFlag.LocalizableHeadTextKeyword = "";
            this.liAcHeatErrorFlag.Location = new System.Drawing.Point(0, 520);
            this.liAcHeatErrorFlag.Name = "liAcHeatFaultFlag";
            this.liAcHeatErrorFlag.Size = new System.Drawing.Size(536, 40);
            this.liAcHeatErrorFlag.TabIndex = 0;
            // 
            // liHeatBoardTemperature
            // 
            this.liHeatBoardTemperature.HeadText = @"HeatBoardTemperature ";
            this.liHeatBoardTemperature.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liHeatBoardTemperature.LocalizableHeadTextKeyword = "";
            this.liHeatBoardTemperature.Location = new System.Drawing.Point(0, 560);
            this.liHeatBoardTemperature.Name = "liHeatboardTemperature";
            this.liHeatBoardTemperature.Size = new System.Drawing.Size(536, 40);
            this.liHeatBoardTemperature.TabIndex = 0;
            // 
            // liMainFanSpeed
            // 
            this.liMainFanSpeed.HeadText = "MainFanSpeed";
            this.liMainFanSpeed.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liMainFanSpeed.LocalizableHeadTextKeyword = "";
            this.liMainFanSpeed.Location = new System.Drawing.Point(0, 600);
            this.liMainFanSpeed.Name = "liMainFanSpeed";
            this.liMainFanSpeed.Size = new System.Drawing.Size(536, 40);
            this.liMainFanSpeed.TabIndex = 0;
            // 
            // liIntHeatPwm
            // 
            this.liIntHeatPwm.HeadText = "IntHeatPwm";
            this.liIntHeatPwm.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liIntHeatPwm.LocalizableHeadTextKeyword = "";
            this.liIntHeatPwm.Location = new System.Drawing.Point(0, 440);
            this.liIntHeatPwm.Name = "liIntHeatPwm";
            this.liIntHeatPwm.Size = new System.Drawing.Size(536, 40);
            this.liIntHeatPwm.TabIndex = 0;
            // 
            // liBlenderCurrent
            // 
            this.liBlenderCurrent.HeadText = "BlenderCurrent";
            this.liBlenderCurrent.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liBlenderCurrent.LocalizableHeadTextKeyword = "";
            this.liBlenderCurrent.Location = new System.Drawing.Point(0, 320);
            this.liBlenderCurrent.Name = "liBlenderCurrent";
            this.liBlenderCurrent.Size = new System.Drawing.Size(536, 40);
            this.liBlenderCurrent.TabIndex = 0;
            // 
            // liCompressorFrequency
            // 
            this.liCompressorFrequency.HeadText = "CompressorFrequecy";
            this.liCompressorFrequency.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liCompressorFrequency.LocalizableHeadTextKeyword = "";
            this.liCompressorFrequency.Location = new System.Drawing.Point(0, 480);
            this.liCompressorFrequency.Name = "liCompressorFrequecy";
            this.liCompressorFrequency.Size = new System.Drawing.Size(536, 40);
            this.liCompressorFrequency.TabIndex = 0;
            // 
            // liMixingSpeed
            // 
            this.liMixingSpeed.HeadText = @"MixingSpeed (0 ~ 12000)";
            this.liMixingSpeed.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liMixingSpeed.LocalizableHeadTextKeyword = "";
            this.liMixingSpeed.Location = new System.Drawing.Point(0, 360);
            this.liMixingSpeed.Name = "liMixingSpeed";
            this.liMixingSpeed.Size = new System.Drawing.Size(536, 40);
            this.liMixingSpeed.TabIndex = 0;
            // 
            // liExtHeatPwm
            // 
            this.liExtHeatPwm.HeadText = "ExtHeatPwm";
            this.liExtHeatPwm.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liExtHeatPwm.LocalizableHeadTextKeyword = "";
            this.liExtHeatPwm.Location = new System.Drawing.Point(0, 400);
            this.liExtHeatPwm.Name = "liExtHeatPwm";
            this.liExtHeatPwm.Size = new System.Drawing.Size(536, 40);
            this.liExtHeatPwm.TabIndex = 0;
            // 
            // liRoomTemp
            // 
            this.liRoomTemp.HeadText = "RoomTemperature";
            this.liRoomTemp.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liRoomTemp.LocalizableHeadTextKeyword = "";
            this.liRoomTemp.Location = new System.Drawing.Point(0, 280);
            this.liRoomTemp.Name = "liRoomTemp";
            this.liRoomTemp.Size = new System.Drawing.Size(536, 40);
            this.liRoomTemp.TabIndex = 0;
            // 
            // liNetPower
            // 
            this.liNetPower.HeadText = "NetPower(-1~1)";
            this.liNetPower.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liNetPower.LocalizableHeadTextKeyword = "";
            this.liNetPower.Location = new System.Drawing.Point(0, 200);
            this.liNetPower.Name = "liNetPower";
            this.liNetPower.Size = new System.Drawing.Size(536, 40);
            this.liNetPower.TabIndex = 0;
            // 
            // liExtRef
            // 
            this.liExtRef.HeadText = "ExtRef (°C)";
            this.liExtRef.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liExtRef.LocalizableHeadTextKeyword = "";
            this.liExtRef.Location = new System.Drawing.Point(0, 240);
            this.liExtRef.Name = "liExtRef";
            this.liExtRef.Size = new System.Drawing.Size(536, 40);
            this.liExtRef.TabIndex = 0;
            // 
            // liKCoupleTemp
            // 
            this.liKCoupleTemp.HeadText = "KCouple (°C)";
            this.liKCoupleTemp.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liKCoupleTemp.LocalizableHeadTextKeyword = "";
            this.liKCoupleTemp.Location = new System.Drawing.Point(0, 160);
            this.liKCoupleTemp.Name = "liKCoupleTemp";
            this.liKCoupleTemp.Size = new System.Drawing.Size(536, 40);
            this.liKCoupleTemp.TabIndex = 0;
            // 
            // liIntTemp
            // 
            this.liIntTemp.HeadText = "IntRef(°C)";
            this.liIntTemp.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liIntTemp.LocalizableHeadTextKeyword = "";
            this.liIntTemp.Location = new System.Drawing.Point(0, 120);
            this.liIntTemp.Name = "liIntRefTemp";
            this.liIntTemp.Size = new System.Drawing.Size(536, 40);
            this.liIntTemp.TabIndex = 0;
            this.liIntTemp.Text = "ucListItem1";
            // 
            // liTargetTemperature
            // 
            this.liTargetTemperature.HeadText = "TargetTemperature";
            this.liTargetTemperature.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liTargetTemperature.LocalizableHeadTextKeyword = "";
            this.liTargetTemperature.Location = new System.Drawing.Point(0, 80);
            this.liTargetTemperature.Name = "liTargetTemperature";
            this.liTargetTemperature.Size = new System.Drawing.Size(536, 40);
            this.liTargetTemperature.TabIndex = 0;
            this.liTargetTemperature.Text = "ucListItem1";
            // 
            // liConfiguration
            // 
            this.liConfiguration.HeadText = "Configuration";
            this.liConfiguration.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liConfiguration.LocalizableHeadTextKeyword = "";
            this.liConfiguration.Location = new System.Drawing.Point(0, 40);
            this.liConfiguration.Name = "liConfiguration";
            this.liConfiguration.Size = new System.Drawing.Size(536, 40);
            this.liConfiguration.TabIndex = 0;
            this.liConfiguration.Text = "ucListItem1";
            // 
            // liControlStatus
            // 
            this.liControlStatus.HeadText = "Control Status";
            this.liControlStatus.ItemStyle = ALVENEX.Windows.Forms.ListItemStyle.None;
            this.liControlStatus.LocalizableHeadTextKeyword = "";
            this.liControlStatus.Location = new System.Drawing.Point(0, 0);
            this.liControlStatus.Name = "liControlStatus";
            this.liControlStatus.Size = new System.Drawing.Size(536, 40);
            this.liControlStatus.TabIndex = 0;
            this.liControlStatus.Text = "ucListItem1";
            // 
            // ControllerRunningInfoForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.pnlList);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControllerRunningInfoForm";
            this.pnlList.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private ALVENEX.UI.Components.ucTitleBar titleBar;
        private ALVENEX.UI.Components.ucToolBar toolBar;
        private ALVENEX.Windows.Forms.ucPanel pnlList;
        private ALVENEX.Windows.Forms.ucListItem liConfiguration;
        private ALVENEX.Windows.Forms.ucListItem liControlStatus;
        private ALVENEX.Windows.Forms.ucListItem liTargetTemperature;
        private ALVENEX.Windows.Forms.ucListItem liIntTemp;
        private ALVENEX.Windows.Forms.ucListItem liKCoupleTemp;
        private ALVENEX.Windows.Forms.ucListItem liNetPower;
        private ALVENEX.Windows.Forms.ucListItem liExtRef;
        private ALVENEX.Windows.Forms.ucListItem liRoomTemp;
        private ALVENEX.Windows.Forms.ucListItem liBlenderCurrent;
        private ALVENEX.Windows.Forms.ucListItem liMixingSpeed;
        private ALVENEX.Windows.Forms.ucListItem liExtHeatPwm;
        private ALVENEX.Windows.Forms.ucListItem liIntHeatPwm;
        private ALVENEX.Windows.Forms.ucListItem liCompressorFrequency;
        private ALVENEX.Windows.Forms.ucListItem liAcHeatErrorFlag;
        private ALVENEX.Windows.Forms.ucListItem liOtherInfo;
        private ALVENEX.Windows.Forms.ucListItem liMainFanSpeed;
        private ALVENEX.Windows.Forms.ucListItem liHeatBoardTemperature;
    }
}
