/*
 * Shows a service screen where a technician watches live controller and power readings laid over a
 * picture chosen by controller type, and can drive manual outputs, the setpoint and measuring. The
 * constructor builds the controls, then picks the picture, the visible labels and their positions
 * from ControllerType, and subscribes to controller events. OnLoad starts the power module if it
 * is online, and Closing detaches the events and stops it again. Each controller PV event
 * refreshes every reading label on the UI thread from both modules' live data. Tapping one of the
 * highlighted output labels opens a numeric box, stores the result in the shared manualParam and
 * sends it on, while the standby and manual buttons share a re-entry flag.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Components;
using SelreFen.OS;
using ALVENEX.Core;
using ALVENEX.Resources;
using System.ComponentModel;
using SelreFen.IO.Log;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using ALVENEX.UI.Base;
using ALVENEX.UI.Setup.Service.Update.Diagnosis;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Power;

namespace ALVENEX.UI.Setup.Service
{
    public partial class ControllerDataForm : ucForm
    {
        #region UF_Components
        private MainMenu mainMenu1;
        private ucToolBar toolBar;
        private ucTitleBar titleBar;
        private ucPanel pnlPicture;
        private ucToolButton btn_OilDrain;
        private ucToolButton btn_Rehydration;
        private ucPanel pnlBottom;
        private ucButton btn_ManualControl;
        /// <summary>
        /// Shows the controller's furnace status, with output power as Progress and fan speed as
        /// FanSpeed, all refreshed from PV events. Tapping it runs btnControl_Click.
        /// </summary>
        internal ucProgressFanButton btnStandby;
        /// <summary>
        /// Holds the controller's IntRefTemperatureText after each PV event. Its colour marks
        /// whether the target has been reached, and tapping it opens the setpoint dialog.
        /// </summary>
        internal ucNumericLabel lblPV;
        /// <summary>
        /// Holds the controller's TargetValueText. btnControl_Click parses this text back into the
        /// number it sends.
        /// </summary>
        internal ucNumericLabel lblSV;
        internal ucLabel lblTime;
        internal ucLabel lblUnit;
        internal ucLabel lblMotorPWM;
        internal ucLabel lblMotorSpeed;
        internal ucLabel lblHearRatio;
        internal ucLabel lblHearPower;
        internal ucLabel lblVoltage;
        internal ucLabel lblFrequency;
        internal ucLabel lblCurrent;
        internal ucLabel lblTair;
        internal ucLabel lblPWFanPWM;
        internal ucLabel lblPWFanSpeed;
        internal ucLabel lblExhaustTemp;
        internal ucLabel lblHighTemp;
        internal ucLabel lblLowerTemp;
        internal ucLabel lblFanPWM;
        internal ucLabel lblFanSpeed;
        internal ucLabel lblPumpPWM;
        internal ucLabel lblPumpSpeed;
        internal ucLabel lblTH;
        internal ucLabel lblTL;
        internal ucLabel lblTankLever;
        internal ucLabel lblTankTemp;
        internal ucLabel lblExpansionOpening;
        internal ucLabel lblSuctionPressure;
        internal ucLabel lblExhaustPressure;
        internal ucLabel lblCompressorSpeed;
        /// <summary>
        /// Holds every manual output value edited on this screen. Init creates it, and
        /// ManualControlParams_Tapped and ExecutePowerParams read and write it.
        /// </summary>
        private manualParam param = null;
        private IContainer components = null;
        /// <summary>
        /// Both modules are the static Entity instances. The form holds references to them and does
        /// not dispose either one.
        /// </summary>
        private Module.Controller.Controller controller = Module.Controller.Controller.Entity;
        private Power power = Power.Entity;
        /// <summary>
        /// _temDecimals sets the decimals for the high and low temperature readings. _paramDecimals
        /// sets them for most manual output labels.
        /// </summary>
        private int _temDecimals = 3;
        private int _paramDecimals = 2;
        /// <summary>
        /// tickCounter holds the last controller TickCounter for which Progress and FanSpeed were
        /// updated.
        /// </summary>
        private long tickCounter = 0;
        /// <summary>
        /// Guards btn_ManualControl_Tapped and btnControl_Click so that only one of them sends
        /// commands at a time.
        /// </summary>
        private bool _EntryFlag = false;
        #endregion

        #region FORM Events
        /// <summary>
        /// Disposes the components container when it exists and disposing is true, then lets the
        /// base form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The reading labels get no Location or Size here. ReLoadLocation sets those per
        /// controller type after this method runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolBar = new ALVENEX.UI.Components.ucToolBar();
            this.titleBar = new ALVENEX.UI.Components.ucTitleBar();
            this.pnlPicture = new ALVENEX.Windows.Forms.ucPanel();
            this.pnlBottom = new ALVENEX.Windows.Forms.ucPanel();
            this.btn_OilDrain = new ALVENEX.Windows.Forms.ucToolButton();
            this.btn_Rehydration = new ALVENEX.Windows.Forms.ucToolButton();
            this.btn_ManualControl = new ALVENEX.Windows.Forms.ucButton();
            this.btnStandby = new ALVENEX.UI.Components.ucProgressFanButton();
            this.lblPV = new ALVENEX.Windows.Forms.ucNumericLabel();
            this.lblSV = new ALVENEX.Windows.Forms.ucNumericLabel();
            this.lblTime = new ALVENEX.Windows.Forms.ucLabel();
            this.lblUnit = new ALVENEX.Windows.Forms.ucLabel();
            this.lblExpansionOpening = new ALVENEX.Windows.Forms.ucLabel();
            this.lblSuctionPressure = new ALVENEX.Windows.Forms.ucLabel();
            this.lblExhaustPressure = new ALVENEX.Windows.Forms.ucLabel();
            this.lblCompressorSpeed = new ALVENEX.Windows.Forms.ucLabel();
            this.lblMotorPWM = new ALVENEX.Windows.Forms.ucLabel();
            this.lblMotorSpeed = new ALVENEX.Windows.Forms.ucLabel();
            this.lblHearRatio = new ALVENEX.Windows.Forms.ucLabel();
            this.lblHearPower = new ALVENEX.Windows.Forms.ucLabel();
            this.lblVoltage = new ALVENEX.Windows.Forms.ucLabel();
            this.lblFrequency = new ALVENEX.Windows.Forms.ucLabel();
            this.lblCurrent = new ALVENEX.Windows.Forms.ucLabel();
            this.lblTair = new ALVENEX.Windows.Forms.ucLabel();
            this.lblPWFanPWM = new ALVENEX.Windows.Forms.ucLabel();
            this.lblPWFanSpeed = new ALVENEX.Windows.Forms.ucLabel();
            this.lblExhaustTemp = new ALVENEX.Windows.Forms.ucLabel();
            this.lblHighTemp = new ALVENEX.Windows.Forms.ucLabel();
            this.lblLowerTemp = new ALVENEX.Windows.Forms.ucLabel();
            this.lblFanPWM = new ALVENEX.Windows.Forms.ucLabel();
            this.lblFanSpeed = new ALVENEX.Windows.Forms.ucLabel();
            this.lblPumpPWM = new ALVENEX.Windows.Forms.ucLabel();
            this.lblPumpSpeed = new ALVENEX.Windows.Forms.ucLabel();
            this.lblTH = new ALVENEX.Windows.Forms.ucLabel();
            this.lblTL = new ALVENEX.Windows.Forms.ucLabel();
            this.lblTankLever = new ALVENEX.Windows.Forms.ucLabel();
            this.lblTankTemp = new ALVENEX.Windows.Forms.ucLabel();
            #region Layout
            //
            // toolBar
            //
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = ALVENEX.UI.Components.TitleButtons.LeftCustomRightCustom;
            this.toolBar.Controls.Add(this.btn_OilDrain);
            this.toolBar.Controls.Add(this.btn_Rehydration);
            //            
            //btn_OilDrain
            //
            this.btn_OilDrain.IsDownBorder = true;
            this.btn_OilDrain.Location = new System.Drawing.Point(8, 80);
            this.btn_OilDrain.Name = "btn_OilDrain";
            this.btn_OilDrain.Size = new System.Drawing.Size(80, 80);
            this.btn_OilDrain.TabIndex = 10;
            this.btn_OilDrain.TransParent = false;
            this.btn_OilDrain.Tapped += new EventHandler(btn_OilDrain_Tapped);
            //
            // btn_Rehydration
            //
            this.btn_Rehydration.IsDownBorder = true;
            this.btn_Rehydration.Location = new System.Drawing.Point(8, 160);
            this.btn_Rehydration.Name = "btn_Rehydration";
            this.btn_Rehydration.Size = new System.Drawing.Size(80, 80);
            this.btn_Rehydration.TabIndex = 11;
            this.btn_Rehydration.TransParent = false;
            this.btn_Rehydration.Tapped += new EventHandler(btn_Rehydration_Tapped);
            //
            // titleBar
            //
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            this.titleBar.HomeButtonVisible = false;
            this.titleBar.Visible = false;

            //
            // pnlPicture
            // 
            this.pnlPicture.AutoScroll = true;
            this.pnlPicture.Border = false;
            this.pnlPicture.Location = new System.Drawing.Point(0, 0);
            this.pnlPicture.Name = "pnlPicture";
            this.pnlPicture.Size = new System.Drawing.Size(540, 400);
            
            //
            //Form
            // 
            this.Controls.Add(this.lblMotorPWM);
            this.Controls.Add(this.lblMotorSpeed);
            this.Controls.Add(this.lblHearRatio);
            this.Controls.Add(this.lblHearPower);
            this.Controls.Add(this.lblVoltage);
            this.Controls.Add(this.lblFrequency);
            this.Controls.Add(this.lblCurrent);            
            this.Controls.Add(this.lblTair);
            this.Controls.Add(this.lblPWFanPWM);
            this.Controls.Add(this.lblPWFanSpeed);
            this.Controls.Add(this.lblExhaustTemp);
            this.Controls.Add(this.lblHighTemp);
            this.Controls.Add(this.lblLowerTemp);
            this.Controls.Add(this.lblFanPWM);
            this.Controls.Add(this.lblFanSpeed);
            this.Controls.Add(this.lblPumpPWM);
            this.Controls.Add(this.lblPumpSpeed);
            this.Controls.Add(this.lblTH);
            this.Controls.Add(this.lblTL);
            this.Controls.Add(this.lblTankLever);
            this.Controls.Add(this.lblTankTemp);
            this.Controls.Add(this.lblExpansionOpening);
            this.Controls.Add(this.lblSuctionPressure);
            this.Controls.Add(this.lblExhaustPressure);
            this.Controls.Add(this.lblCompressorSpeed);
            //
            // lblMotorPWM
            //
            this.lblMotorPWM.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblMotorPWM.Name = "lblMotorPWM";
            this.lblMotorPWM.TabIndex = 0;
            this.lblMotorPWM.Text = "PWM";
            this.lblMotorPWM.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblMotorSpeed
            //
            this.lblMotorSpeed.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblMotorSpeed.Name = "lblMotorSpeed";
            this.lblMotorSpeed.TabIndex = 1;
            this.lblMotorSpeed.Text = "Speed";
            this.lblMotorSpeed.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblHearRatio
            //
            this.lblHearRatio.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblHearRatio.Name = "lblHearRatio";
            this.lblHearRatio.TabIndex = 2;
            this.lblHearRatio.Text = "Ratio";
            this.lblHearRatio.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblHearPower
            //
            this.lblHearPower.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblHearPower.Name = "lblHearPower";
            this.lblHearPower.TabIndex = 3;
            this.lblHearPower.Text = "Power";
            this.lblHearPower.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblVoltage
            //
            this.lblVoltage.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblVoltage.Name = "lblVoltage";
            this.lblVoltage.TabIndex = 4;
            this.lblVoltage.Text = "Volt";
            this.lblVoltage.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblFrequency
            //
            this.lblFrequency.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblFrequency.Name = "lblFrequency";
            this.lblFrequency.TabIndex = 5;
            this.lblFrequency.Text = "Frequen";
            this.lblFrequency.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblCurrent
            //
            this.lblCurrent.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblCurrent.Name = "lblCurrent";
            this.lblCurrent.TabIndex = 6;
            this.lblCurrent.Text = "Current";
            this.lblCurrent.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblTair
            //
            this.lblTair.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblTair.Name = "lblTair";
            this.lblTair.TabIndex = 7;
            this.lblTair.Text = "Tair";
            this.lblTair.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblPWFanPWM
            //
            this.lblPWFanPWM.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblPWFanPWM.Name = "lblPWFanPWM";
            this.lblPWFanPWM.TabIndex = 8;
            this.lblPWFanPWM.Text = "PWM";
            this.lblPWFanPWM.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblPWFanSpeed
            //
            this.lblPWFanSpeed.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblPWFanSpeed.Name = "lblPWFanSpeed";
            this.lblPWFanSpeed.TabIndex = 9;
            this.lblPWFanSpeed.Text = "Speed";
            this.lblPWFanSpeed.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblExhaustTemp
            //
            this.lblExhaustTemp.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblExhaustTemp.Name = "lblExhaustTemp";
            this.lblExhaustTemp.TabIndex = 10;
            this.lblExhaustTemp.Text = "Exha";
            this.lblExhaustTemp.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblHighTemp
            //
            this.lblHighTemp.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblHighTemp.Name = "lblHighTemp";
            this.lblHighTemp.TabIndex = 10;
            this.lblHighTemp.Text = "HTemp";
            this.lblHighTemp.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblLowerTemp
            //
            this.lblLowerTemp.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblLowerTemp.Name = "lblLowerTemp";
            this.lblLowerTemp.TabIndex = 11;
            this.lblLowerTemp.Text = "LTemp";
            this.lblLowerTemp.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblFanPWM
            //
            this.lblFanPWM.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblFanPWM.Name = "lblFanPWM";
            this.lblFanPWM.TabIndex = 12;
            this.lblFanPWM.Text = "PWM";
            this.lblFanPWM.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblFanSpeed
            //
            this.lblFanSpeed.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblFanSpeed.Name = "lblFanSpeed";
            this.lblFanSpeed.TabIndex = 13;
            this.lblFanSpeed.Text = "Speed";
            this.lblFanSpeed.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblPumpPWM
            //
            this.lblPumpPWM.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblPumpPWM.Name = "lblPumpPWM";
            this.lblPumpPWM.TabIndex = 14;
            this.lblPumpPWM.Text = "PWM";
            this.lblPumpPWM.AutoAdjustmentFont = true;
            this.lblPumpPWM.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblPumpSpeed
            //
            this.lblPumpSpeed.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblPumpSpeed.Name = "lblPumpSpeed";
            this.lblPumpSpeed.TabIndex = 15;
            this.lblPumpSpeed.Text = "Speed";
            this.lblPumpSpeed.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblTH
            //
            this.lblTH.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblTH.Name = "lblTH";
            this.lblTH.TabIndex = 16;
            this.lblTH.Text = "T0H";
            this.lblTH.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblTL
            //
            this.lblTL.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblTL.Name = "lblTL";
            this.lblTL.TabIndex = 17;
            this.lblTL.Text = "T0L";
            this.lblTL.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblTankLever
            //
            this.lblTankLever.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblTankLever.Name = "lblTankLever";
            this.lblTankLever.TabIndex = 18;
            this.lblTankLever.Text = "Lever";
            this.lblTankLever.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblTankLever.AutoAdjustmentFont = true;
            //
            // lblTankTemp
            //
            this.lblTankTemp.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblTankTemp.Name = "lblTankTemp";
            this.lblTankTemp.TabIndex = 19;
            this.lblTankTemp.Text = "TankTemp";
            this.lblTankTemp.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblExpansionOpening
            //
            this.lblExpansionOpening.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblExpansionOpening.Name = "lblExpansionOpening";
            this.lblExpansionOpening.TabIndex = 20;
            this.lblExpansionOpening.Text = "Open";
            this.lblExpansionOpening.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblSuctionPressure
            //
            this.lblSuctionPressure.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblSuctionPressure.Name = "lblSuctionPressure";
            this.lblSuctionPressure.TabIndex = 21;
            this.lblSuctionPressure.Text = "SuctionP";
            this.lblSuctionPressure.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblExhaustPressure
            //
            this.lblExhaustPressure.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblExhaustPressure.Name = "lblExhaustPressure";
            this.lblExhaustPressure.TabIndex = 22;
            this.lblExhaustPressure.Text = "ExhaustP";
            this.lblExhaustPressure.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblCompressorSpeed
            //
            this.lblCompressorSpeed.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblCompressorSpeed.Name = "lblCompressorSpeed";
            this.lblCompressorSpeed.TabIndex = 23;
            this.lblCompressorSpeed.Text = "Compressor";
            this.lblCompressorSpeed.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;

            //
            // pnlBottom
            //
            this.pnlBottom.AutoScroll = true;
            this.pnlBottom.Border = false;
            this.pnlBottom.Location = new System.Drawing.Point(0, 400);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(540, 80);
            this.pnlBottom.Controls.Add(this.btn_ManualControl);
            this.pnlBottom.Controls.Add(this.btnStandby);
            this.pnlBottom.Controls.Add(this.lblPV);
            this.pnlBottom.Controls.Add(this.lblTime);
            this.pnlBottom.Controls.Add(this.lblUnit);
            this.pnlBottom.Controls.Add(this.lblSV);
     
            //
            // btn_ManualControl
            //
            this.btn_ManualControl.Location = new System.Drawing.Point(440, 0);
            this.btn_ManualControl.Name = "btn_ManualControl";
            this.btn_ManualControl.Size = new System.Drawing.Size(100, 60);
            this.btn_ManualControl.TabIndex = 3;
            this.btn_ManualControl.TransParent = true;
            this.btn_ManualControl.Tapped += new System.EventHandler(this.btn_ManualControl_Tapped);
            //
            // btnStandby
            //
            this.btnStandby.BackColor = System.Drawing.Color.Black;
            this.btnStandby.FanSpeed = 0;
            this.btnStandby.Location = new System.Drawing.Point(340, 0);
            this.btnStandby.Size = new System.Drawing.Size(70, 70);
            this.btnStandby.Name = "btnStandby";
            this.btnStandby.Progress = 0;
            this.btnStandby.TabIndex = 12;
            this.btnStandby.Text = "ucProgressButton1";
            this.btnStandby.TransParent = true;
            this.btnStandby.Tapped += new EventHandler(this.btnControl_Click);
            //
            // lblPV
            //
            this.lblPV.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleRight;
            this.lblPV.Location = new System.Drawing.Point(80, 10);
            this.lblPV.Name = "lblPV";
            this.lblPV.Size = new System.Drawing.Size(200, 58);
            this.lblPV.TabIndex = 11;
            this.lblPV.Text = "0.0000";
            this.lblPV.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblPV.Tapped += new EventHandler(this.lblSetPoint_Click);
            //
            // lblSV
            //
            this.lblSV.Alignment = Alignment.MiddleRight;
            this.lblSV.Location = new System.Drawing.Point(5, 0);
            this.lblSV.Name = "lblPV";
            this.lblSV.Size = new System.Drawing.Size(60, 58);
            this.lblSV.TabIndex = 11;
            this.lblSV.Text = "0";
            this.lblSV.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            //
            // lblTime
            //
            this.lblTime.Alignment = ALVENEX.Windows.Forms.Alignment.TopLeft;
            this.lblTime.Location = new System.Drawing.Point(0, 0);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(90, 20);
            this.lblTime.TabIndex = 15;
            this.lblTime.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // lblUnit
            //
            this.lblUnit.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleLeft;
            this.lblUnit.Location = new System.Drawing.Point(285, 0);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(55, 30);
            this.lblUnit.TabIndex = 14;
            this.lblUnit.Text = "°C";
            this.lblUnit.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            //
            // ControllerDataForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);            
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.Name = "ControllerDataForm";
            this.Text = "Setup_ControllerDataForm";
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.titleBar);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.pnlPicture);
            this.Controls.Add(this.pnlBottom);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None; 
            this.Closing += new System.ComponentModel.CancelEventHandler(ControllerDataHighForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.pnlPicture.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.ResumeLayout(false);
            #endregion
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ControllerDataForm()
        {
            // The controls must exist before Init runs, because Init writes text, colours and
            // images straight into them.
            InitializeComponent();

            // Layout stays suspended across Init, ReloadVisibleState and ReLoadLocation, so the
            // labels are shown, hidden and moved in one layout pass.
            this.SuspendLayout();

            // Init must run before RegisterEvents, because ManualControlParams_Tapped writes into
            // param, which stays null until Init creates it.
            Init();
            ReloadVisibleState();
            // ReloadVisibleState and ReLoadLocation branch on the same HighTemperatureDryBlock
            // test as Init, so the picture, the visible labels and the positions all follow one
            // controller type.
            ReLoadLocation();
            RegisterEvents(true);

            // ResumeLayout(false) ends the suspension without forcing an immediate layout, so the
            // new positions take effect on the next layout pass.
            this.ResumeLayout(false);
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            // titleBar is hidden in InitializeComponent, so setting Title only stores the text
            // until the title bar is made visible.
            get { return titleBar.Title; }
            set { titleBar.Title = value; }
        }

        /// <summary>
        /// 根据温控器类型进行布局
        /// </summary>
        private ControllerType ControllerType
        {
            get
            {
                // This is read from controller.CtrlFeature on every access and is never cached.
                // Init, ReloadVisibleState and ReLoadLocation each read it separately.
                return controller.CtrlFeature.ControllerType;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void Init()
        {
            // All manual outputs start at zero, and the labels below show those zeros until the
            // technician edits them.
            param = new manualParam(0, 0, 0, 0, 0, 0, 0, 0);
            // Apart from the expansion valve, each label here uses the same decimals that its case
            // in ManualControlParams_Tapped uses, so the text looks the same before and after an
            // edit.
            lblHearRatio.Text = param.HeatingOutput.Format(_paramDecimals);
            lblPumpPWM.Text = param.CirculatingPumpSpeed.Format(0);
            lblMotorPWM.Text = param.MixingMotorSpeed.Format(_paramDecimals);
            lblFanPWM.Text = param.FanSpeed.Format(_paramDecimals);
            lblPWFanPWM.Text = param.PWFanSpeed.Format(_paramDecimals);
            lblExpansionOpening.Text = string.Format("{0}%", param.ExpansionValveOpening.Format(0));
            lblCompressorSpeed.Text = param.CompressorSpeed.Format(_paramDecimals);
            
            // The seven labels given the focus colour are exactly the ones wired to
            // ManualControlParams_Tapped in RegisterEvents.
            lblCompressorSpeed.ForeColor = lblPumpPWM.ForeColor = lblExpansionOpening.ForeColor = lblMotorPWM.ForeColor =
            lblHearRatio.ForeColor = lblPWFanPWM.ForeColor = lblFanPWM.ForeColor = ThemesManager.Theme.ButtonFocusColor;
            // The rehydration button is hidden, so btn_Rehydration_Tapped can't be reached from
            // the screen. The oil drain button stays visible on the tool bar.
            btn_OilDrain.Image = ImagesManager.Zero;
            btn_Rehydration.Image = ImagesManager.Add;
            btn_Rehydration.Visible = false;
            btn_ManualControl.Text = "Manual";
            btn_ManualControl.Border = true;
            btn_ManualControl.ForeColor = ThemesManager.Theme.ButtonFocusColor;

            // PV uses the small PV font, so the setpoint, unit, standby and manual controls fit
            // beside it in the 80-pixel bottom panel.
            lblPV.Font = ThemesManager.Theme.PVSmallFont;
            lblUnit.Font = ThemesManager.Theme.PVUnitBigFont;

            // High gets its own background picture. Every other ControllerType shares the Low
            // picture and the layout branch below.
            if (ControllerType == ControllerType.HighTemperatureDryBlock)
            {
                pnlPicture.Image = ImagesManager.Setup_Services_ControllerDataHigh;                
            }
            else
            {
                pnlPicture.Image = ImagesManager.Setup_Services_ControllerDataLow;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base OnLoad runs first, so the form's Load subscribers run before the power
            // module is started.
            base.OnLoad(e);
            // Polling starts only when the power module reports itself online. Until then the
            // voltage, frequency, current and power labels show whatever power.Livedata holds.
            if (power.IsOnline)
            {
                power.Start();
            }
        }

        /// <summary>
        /// Only the Visible flags change here. The compressor, valve and pressure labels are
        /// positioned only in the non-High branch of ReLoadLocation, which matches their being
        /// hidden for High.
        /// </summary>
        private void ReloadVisibleState()
        {
            // High shows the exhaust temperature label and hides the compressor, expansion valve
            // and pressure labels. Every other type does the opposite.
            if (ControllerType == ControllerType.HighTemperatureDryBlock)
            {
                this.lblExhaustTemp.Visible = true;
                this.lblCompressorSpeed.Visible = this.lblExpansionOpening.Visible = 
                this.lblSuctionPressure.Visible = this.lblExhaustPressure.Visible = false;
            }
            else
            {
                this.lblExhaustTemp.Visible = false;
                this.lblCompressorSpeed.Visible = this.lblExpansionOpening.Visible =
                this.lblSuctionPressure.Visible = this.lblExhaustPressure.Visible = true;
            }
        }

        /// <summary>
        /// 根据型号重新定位
        /// </summary>       
        private void ReLoadLocation()
        {
            // Green is the ForeColor for read-only readings. The seven editable output labels
            // never get it here, so they keep the focus colour that Init gave them.
            Color c = System.Drawing.Color.Green;

            // The reading labels are children of the form, not of pnlPicture, so these positions
            // are form client coordinates inside the 540x400 area that pnlPicture covers.
            if (ControllerType == ControllerType.HighTemperatureDryBlock)
            {
                // Motor PWM gets a red background in both branches instead of a ForeColor, so it
                // keeps the editable focus colour as its text colour.
                this.lblMotorPWM.Location = new System.Drawing.Point(40, 40);
                this.lblMotorPWM.Size = new System.Drawing.Size(100, 20);
                this.lblMotorPWM.BackColor = Color.Red;

                this.lblMotorSpeed.Location = new System.Drawing.Point(40, 80);
                this.lblMotorSpeed.Size = new System.Drawing.Size(100, 20);
                this.lblMotorSpeed.ForeColor = c;

                // The motor, voltage, frequency, current and Tair positions are the same in both
                // branches. The two layouts differ in the heater, PW fan, temperature, fan, pump,
                // TH, TL and tank positions.
                this.lblHearRatio.Location = new System.Drawing.Point(30, 215);
                this.lblHearRatio.Size = new System.Drawing.Size(80, 20);

                this.lblHearPower.Location = new System.Drawing.Point(30, 240);
                this.lblHearPower.Size = new System.Drawing.Size(80, 20);
                this.lblHearPower.ForeColor = c;

                this.lblVoltage.Location = new System.Drawing.Point(10, 290);
                this.lblVoltage.Size = new System.Drawing.Size(80, 20);
                this.lblVoltage.ForeColor = c;

                this.lblFrequency.Location = new System.Drawing.Point(100, 290);
                this.lblFrequency.Size = new System.Drawing.Size(70, 20);
                this.lblFrequency.ForeColor = c;

                this.lblCurrent.Location = new System.Drawing.Point(10, 340);
                this.lblCurrent.Size = new System.Drawing.Size(80, 20);
                this.lblCurrent.ForeColor = c;

                this.lblTair.Location = new System.Drawing.Point(100, 340);
                this.lblTair.Size = new System.Drawing.Size(70, 20);
                this.lblTair.ForeColor = c;

                this.lblPWFanPWM.Location = new System.Drawing.Point(180, 320);
                this.lblPWFanPWM.Size = new System.Drawing.Size(70, 20);

                this.lblPWFanSpeed.Location = new System.Drawing.Point(180, 350);
                this.lblPWFanSpeed.Size = new System.Drawing.Size(70, 20);
                this.lblPWFanSpeed.ForeColor = c;

                // Exhaust temperature is positioned only in this branch, the only one where
                // ReloadVisibleState shows it.
                this.lblExhaustTemp.Location = new System.Drawing.Point(250, 40);
                this.lblExhaustTemp.Size = new System.Drawing.Size(70, 20);
                this.lblExhaustTemp.ForeColor = c;
                
                this.lblHighTemp.Location = new System.Drawing.Point(200, 80);
                this.lblHighTemp.Size = new System.Drawing.Size(80, 20);
                this.lblHighTemp.ForeColor = c;

                this.lblLowerTemp.Location = new System.Drawing.Point(200, 230);
                this.lblLowerTemp.Size = new System.Drawing.Size(80, 20);
                this.lblLowerTemp.ForeColor = c;

                this.lblFanPWM.Location = new System.Drawing.Point(320, 40);
                this.lblFanPWM.Size = new System.Drawing.Size(70, 20);

                this.lblFanSpeed.Location = new System.Drawing.Point(320, 90);
                this.lblFanSpeed.Size = new System.Drawing.Size(70, 20);
                this.lblFanSpeed.ForeColor = c;

                this.lblPumpPWM.Location = new System.Drawing.Point(320, 180);
                this.lblPumpPWM.Size = new System.Drawing.Size(70, 20);

                this.lblPumpSpeed.Location = new System.Drawing.Point(320, 230);
                this.lblPumpSpeed.Size = new System.Drawing.Size(70, 20);
                this.lblPumpSpeed.ForeColor = c;
                
                // In this layout TH and TL are stacked in the right column at x 450, 100 pixels
                // apart.
                this.lblTH.Location = new System.Drawing.Point(450, 50);
                this.lblTH.Size = new System.Drawing.Size(70, 20);
                this.lblTH.ForeColor = c;
               
                this.lblTL.Location = new System.Drawing.Point(450, 150);
                this.lblTL.Size = new System.Drawing.Size(70, 20);
                this.lblTL.ForeColor = c;
               
                // The tank level label is 100 pixels wide, 30 more than most readings, and
                // InitializeComponent turns on AutoAdjustmentFont for it.
                this.lblTankLever.Location = new System.Drawing.Point(430, 310);
                this.lblTankLever.Size = new System.Drawing.Size(100, 20);
                this.lblTankLever.ForeColor = c;

                this.lblTankTemp.Location = new System.Drawing.Point(430, 350);
                this.lblTankTemp.Size = new System.Drawing.Size(70, 20);
                this.lblTankTemp.ForeColor = c;
            }
            else
            {
                // Covers every ControllerType other than HighTemperatureDryBlock and uses the
                // shared Low picture that Init selected.
                this.lblMotorPWM.Location = new System.Drawing.Point(40, 40);
                this.lblMotorPWM.Size = new System.Drawing.Size(100, 20);
                this.lblMotorPWM.BackColor = Color.Red;

                this.lblMotorSpeed.Location = new System.Drawing.Point(40, 80);
                this.lblMotorSpeed.Size = new System.Drawing.Size(100, 20);
                this.lblMotorSpeed.ForeColor = c;

                this.lblHearRatio.Location = new System.Drawing.Point(30, 200);
                this.lblHearRatio.Size = new System.Drawing.Size(80, 20);

                this.lblHearPower.Location = new System.Drawing.Point(30, 222);
                this.lblHearPower.Size = new System.Drawing.Size(80, 20);
                this.lblHearPower.ForeColor = c;

                this.lblVoltage.Location = new System.Drawing.Point(10, 290);
                this.lblVoltage.Size = new System.Drawing.Size(80, 20);
                this.lblVoltage.ForeColor = c;

                this.lblFrequency.Location = new System.Drawing.Point(100, 290);
                this.lblFrequency.Size = new System.Drawing.Size(70, 20);
                this.lblFrequency.ForeColor = c;

                this.lblCurrent.Location = new System.Drawing.Point(10, 340);
                this.lblCurrent.Size = new System.Drawing.Size(80, 20);
                this.lblCurrent.ForeColor = c;

                this.lblTair.Location = new System.Drawing.Point(100, 340);
                this.lblTair.Size = new System.Drawing.Size(70, 20);
                this.lblTair.ForeColor = c;

                this.lblPWFanPWM.Location = new System.Drawing.Point(190, 295);
                this.lblPWFanPWM.Size = new System.Drawing.Size(70, 20);

                this.lblPWFanSpeed.Location = new System.Drawing.Point(190, 320);
                this.lblPWFanSpeed.Size = new System.Drawing.Size(70, 20);
                this.lblPWFanSpeed.ForeColor = c;

                // TL moves to 460,160, on the same row as TH at 325,160. The two pressure labels
                // sit 30 pixels below them at y 190.
                this.lblTL.Location = new System.Drawing.Point(460, 160);
                this.lblTL.Size = new System.Drawing.Size(70, 20);
                this.lblTL.ForeColor = c;

                this.lblHighTemp.Location = new System.Drawing.Point(200, 50);
                this.lblHighTemp.Size = new System.Drawing.Size(80, 20);
                this.lblHighTemp.ForeColor = c;

                this.lblLowerTemp.Location = new System.Drawing.Point(200, 200);
                this.lblLowerTemp.Size = new System.Drawing.Size(80, 20);
                this.lblLowerTemp.ForeColor = c;

                this.lblFanPWM.Location = new System.Drawing.Point(460, 30);
                this.lblFanPWM.Size = new System.Drawing.Size(70, 20);

                this.lblFanSpeed.Location = new System.Drawing.Point(460, 70);
                this.lblFanSpeed.Size = new System.Drawing.Size(70, 20);
                this.lblFanSpeed.ForeColor = c;

                // The pump labels drop to the lower row here, at 340,315 and 340,345, where the
                // High layout has them at x 320 higher up.
                this.lblPumpPWM.Location = new System.Drawing.Point(340, 315);
                this.lblPumpPWM.Size = new System.Drawing.Size(70, 20);

                this.lblPumpSpeed.Location = new System.Drawing.Point(340, 345);
                this.lblPumpSpeed.Size = new System.Drawing.Size(70, 20);
                this.lblPumpSpeed.ForeColor = c;

                this.lblTH.Location = new System.Drawing.Point(325, 160);
                this.lblTH.Size = new System.Drawing.Size(70, 20);
                this.lblTH.ForeColor = c;

                this.lblTankLever.Location = new System.Drawing.Point(440, 310);
                this.lblTankLever.Size = new System.Drawing.Size(100, 20);
                this.lblTankLever.ForeColor = c;

                this.lblTankTemp.Location = new System.Drawing.Point(440, 350);
                this.lblTankTemp.Size = new System.Drawing.Size(70, 20);
                this.lblTankTemp.ForeColor = c;

                // The expansion valve, pressure and compressor labels are placed only in this
                // branch, because ReloadVisibleState hides them for High.
                this.lblExpansionOpening.Location = new System.Drawing.Point(340, 40);
                this.lblExpansionOpening.Size = new System.Drawing.Size(70, 20);

                this.lblSuctionPressure.Location = new System.Drawing.Point(325, 190);
                this.lblSuctionPressure.Size = new System.Drawing.Size(70, 20);
                this.lblSuctionPressure.ForeColor = c;

                this.lblExhaustPressure.Location = new System.Drawing.Point(460, 190);
                this.lblExhaustPressure.Size = new System.Drawing.Size(70, 20);
                this.lblExhaustPressure.ForeColor = c;

                // Compressor speed gets no ForeColor, because it is editable and keeps the focus
                // colour from Init.
                this.lblCompressorSpeed.Location = new System.Drawing.Point(405, 230);
                this.lblCompressorSpeed.Size = new System.Drawing.Size(70, 20);
            }
        }

        /// <summary>
        /// 添加事件处理函数
        /// </summary>
        /// <param name="bRegister"></param>
        private void RegisterEvents(bool bRegister)
        {
            // The label and oil-drain handlers are added without being removed first. The
            // constructor is the only caller that passes true.
            if (bRegister)
            {
                // All seven labels share one handler, which tells them apart by Name.
                this.lblPWFanPWM.Tapped += new EventHandler(ManualControlParams_Tapped);
                this.lblFanPWM.Tapped += new EventHandler(ManualControlParams_Tapped);
                this.lblMotorPWM.Tapped += new EventHandler(ManualControlParams_Tapped);
                this.lblHearRatio.Tapped += new EventHandler(ManualControlParams_Tapped);
                this.lblPumpPWM.Tapped += new EventHandler(ManualControlParams_Tapped);
                this.lblExpansionOpening.Tapped += new EventHandler(ManualControlParams_Tapped);
                this.lblCompressorSpeed.Tapped += new EventHandler(ManualControlParams_Tapped);

                this.btn_OilDrain.Tapped += new EventHandler(this.btn_OilDrain_Tapped);

                // Each handler is removed before it is added, so calling RegisterEvents(true)
                // again never attaches it twice. In .NET, removing a delegate that is not attached
                // does nothing.
                Module.Controller.Controller.Entity.OnPVValueChanged -= new Core.Module.OnPVValueChangedEventHandler(Controller_OnPVValueChanged);
                Module.Controller.Controller.Entity.OnPVValueChanged += new Core.Module.OnPVValueChangedEventHandler(Controller_OnPVValueChanged);
                this.controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                this.controller.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                this.controller.OnTargetArrivalChanged -= new Core.Module.OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);
                this.controller.OnTargetArrivalChanged += new Core.Module.OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);
                this.controller.OnTargetValueChanged -= new Core.Module.OnTargerValueChangedEventHandler(controller_OnTargetValueChanged);
                this.controller.OnTargetValueChanged += new Core.Module.OnTargerValueChangedEventHandler(controller_OnTargetValueChanged);

            }
            else
            {
                // The else branch runs from the Closing handler, after which the form no longer
                // reacts to taps or controller events.
                this.lblPWFanPWM.Tapped -= new EventHandler(ManualControlParams_Tapped);
                this.lblFanPWM.Tapped -= new EventHandler(ManualControlParams_Tapped);
                this.lblMotorPWM.Tapped -= new EventHandler(ManualControlParams_Tapped);
                this.lblHearRatio.Tapped -= new EventHandler(ManualControlParams_Tapped);
                this.lblPumpPWM.Tapped -= new EventHandler(ManualControlParams_Tapped);

                this.btn_OilDrain.Tapped -= new EventHandler(this.btn_OilDrain_Tapped);

                // controller was taken from Controller.Entity, the static instance. Leaving these
                // handlers attached would let that instance keep calling into this form after it
                // has closed.
                Module.Controller.Controller.Entity.OnPVValueChanged -= new Core.Module.OnPVValueChangedEventHandler(Controller_OnPVValueChanged);
                this.controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                this.controller.OnTargetArrivalChanged -= new Core.Module.OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);
                this.controller.OnTargetValueChanged -= new Core.Module.OnTargerValueChangedEventHandler(controller_OnTargetValueChanged);
            }
        }
        #endregion

        #region UI
        private void Controller_OnPVValueChanged(Core.Module.IChannel ch, params double[] value)
        {

            // Controller events may arrive off the UI thread, so every label update goes through
            // UIHelper.UIThread. The second delegate passed here detaches this handler from
            // Controller.Entity.
            UIHelper.UIThread(this, new UIThreadDelegate(delegate
            {
                // The controller live-data object is read once per event and shared by the labels
                // below. The ControlRelatedData values are read through the static LiveData path
                // instead.
                Module.Controller.LiveData controllerLd = controller.Livedata;

                // Speeds are shown with no decimals and followed by "/rpm". Temperatures are shown
                // with one decimal and "/℃", except the high and low readings, which use
                // _temDecimals, that is three.
                this.lblMotorSpeed.Text = string.Format("{0}/rpm", controllerLd.BlenderCurrentSpeed.Format(0, false));
                this.lblExhaustTemp.Text = string.Format("{0}/℃", Module.Controller.LiveData.ControlRelatedData.RehydrationTemp.Format(1, false));
                // The high and low readings come from KcoupleTemperature and IntRefTemperature.
                // IntRefTemperature also drives lblPV through IntRefTemperatureText.
                this.lblHighTemp.Text = string.Format("{0}/℃", controllerLd.KcoupleTemperature.Format(_temDecimals, false));
                this.lblLowerTemp.Text = string.Format("{0}/℃", controllerLd.IntRefTemperature.Format(_temDecimals, false));
                this.lblFanSpeed.Text = string.Format("{0}/rpm", Module.Controller.LiveData.ControlRelatedData.MainFanSpeed.Format(0, false));
                this.lblPumpSpeed.Text = string.Format("{0}/rpm", controllerLd.TargetTemperature.Format(0, false));
                // Tank level is shown in millimetres with one decimal, next to the drop tank
                // temperature.
                this.lblTankLever.Text = string.Format("{0}/mm", controllerLd.DropTankLiquidLevel.Format(1, false));
                this.lblTankTemp.Text = string.Format("{0}/℃", controllerLd.DropTankTemperature.Format(1, false));
                this.lblTair.Text = string.Format("{0}/℃", Module.Controller.LiveData.ControlRelatedData.AirInletTemp.Format(1, false));//Tair
                this.lblTL.Text = string.Format("{0}/℃", Module.Controller.LiveData.ControlRelatedData.ExhaustTemp.Format(1, false));//TL
                this.lblTH.Text = string.Format("{0}/℃", Module.Controller.LiveData.ControlRelatedData.SuctionTemp.Format(1, false));//TH
                // Both compressor pressures are divided by 100 for display, so a raw 250 shows as
                // 2.5/bar.
                this.lblSuctionPressure.Text = string.Format("{0}/bar", (Module.Controller.LiveData.ControlRelatedData.SuctionPressureByCompressor / 100f).Format(1, false));
                this.lblExhaustPressure.Text = string.Format("{0}/bar", (Module.Controller.LiveData.ControlRelatedData.ExhaustPressureByCompressor / 100f).Format(1, false));

                // The power readings come from power.Livedata, refreshed together with the
                // controller values on each controller PV event and shown with two decimals.
                this.lblVoltage.Text = string.Format("{0}/V", power.Livedata.Voltage.Format(2, false));
                this.lblFrequency.Text = string.Format("{0}/Hz", power.Livedata.Frequency.Format(2, false));
                this.lblCurrent.Text = string.Format("{0}/A", power.Livedata.HeatingCurrent.Format(2, false));
                this.lblHearPower.Text = string.Format("{0}/W", power.Livedata.HeatingPower.Format(2, false));
                // PowerFanSpeed is cast to float so that it uses the same Format extension as the
                // other readings.
                this.lblPWFanSpeed.Text = string.Format("{0}/rpm", ((float)power.Livedata.PowerFanSpeed).Format(0, false));

                // lblPV takes the controller's ready-made text instead of formatting a number
                // here.
                this.lblPV.Text = controller.IntRefTemperatureText;
                // The status is written before the Measuring test, so the button's status is up to
                // date even when Progress and FanSpeed are left alone.
                btnStandby.Status = controller.StatusFurnace;
                if (btnStandby.Status != ControlFurnaceStatus.Measuring)
                {
                    // Progress and FanSpeed change only when the controller's TickCounter has
                    // moved on, so repeated PV events for the same sample don't rewrite them. In
                    // Standby they keep their last values.
                    if (controllerLd.TickCounter != tickCounter)
                    {
                        btnStandby.Progress = controller.OutputPowerPercent;
                        btnStandby.FanSpeed = controller.FanSpeedPercent;
                        tickCounter = controllerLd.TickCounter;
                    }
                }
            }), delegate { Module.Controller.Controller.Entity.OnPVValueChanged -= new Core.Module.OnPVValueChangedEventHandler(Controller_OnPVValueChanged); });
        }

        private void controller_OnControllingStatusChanged(Module.Controller.Controller sender, ControlStatus status)
        {
            // The UI thread reads the controller's StatusFurnace, so the button shows the furnace
            // status and not the ControlStatus that the event carries.
            UIHelper.UIThread(this, new UIThreadDelegate(delegate
            {
                // The status is read from sender.StatusFurnace, not from the status argument.
                btnStandby.Status = sender.StatusFurnace;
            }));
        }

        private void controller_OnTargetArrivalChanged(Core.Module.BaseChannel ch, bool isArrival)
        {
            // The prompt sound plays on the thread that raised the event, before the colour change
            // is handed to the UI thread.
            if (isArrival)
            {
                Core.Sound.Prompt();
            }
            UIHelper.UIThread(this, new UIThreadDelegate(delegate
            {
                // lblPV turns StabledTextClr when the target is reached and HighlightTextClr when
                // it is not.
                lblPV.ForeColor = isArrival ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr;
            }));
        }

        private void controller_OnTargetValueChanged(Core.Module.IChannel ch, double target)
        {
            // lblSV takes the controller's formatted TargetValueText, which btnControl_Click later
            // parses back into a number.
            UIHelper.UIThread(this, new UIThreadDelegate(delegate
            {
                lblSV.Text = controller.TargetValueText;
            }));
        }

        /// <summary>
        /// 手动控制参数单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ManualControlParams_Tapped(object sender, EventArgs e)
        {
            // The hard cast holds because every label wired to this handler is a ucLabel. Any
            // other sender would throw here.
            ucLabel lbl = (ucLabel)sender;
            // The switch matches on the Name set in InitializeComponent, so renaming a label there
            // stops its case from matching.
            switch (lbl.Name)
            {
                case "lblMotorPWM":
                    // ShowNumericBox returns the current value when the dialog is cancelled. param
                    // then keeps its old value, but the label is reformatted and
                    // ExecuteControlParams still runs.
                    param.MixingMotorSpeed = ShowNumericBox(lblMotorPWM.Text, 0f, 11000f, param.MixingMotorSpeed);
                    lblMotorPWM.Text = param.MixingMotorSpeed.Format(_paramDecimals);
                    this.ExecuteControlParams();
                    break;
                case "lblHearRatio":
                    // Heating output is limited to 0 to 1. Compressor speed and PW fan speed below
                    // use the same range.
                    param.HeatingOutput = ShowNumericBox(lblHearRatio.Text, 0, 1f, param.HeatingOutput);
                    lblHearRatio.Text = param.HeatingOutput.Format(_paramDecimals);
                    this.ExecuteControlParams();
                    break;
                case "lblFanPWM":
                    // The fan's upper limit depends on the model: 3650 for High and 5100 for every
                    // other ControllerType.
                    param.FanSpeed = ShowNumericBox(lblFanPWM.Text, 0f, ControllerType == ControllerType.HighTemperatureDryBlock ? 3650 : 5100, param.FanSpeed);                    
                    // For example, on a High model an entry of 4000 is beyond the 3650 limit that
                    // the numeric box is given.
                    lblFanPWM.Text = param.FanSpeed.Format(_paramDecimals);
                    this.ExecuteControlParams();
                    break;
                case "lblPumpPWM":
                    // This is the only manual output with a negative range, -3000 to 3000. It is
                    // shown with no decimals.
                    param.CirculatingPumpSpeed = ShowNumericBox(lblPumpPWM.Text, -3000f, 3000f, param.CirculatingPumpSpeed);
                    lblPumpPWM.Text = param.CirculatingPumpSpeed.Format(0);
                    this.ExecuteControlParams();
                    break;
                case "lblExpansionOpening":
                    // This uses the Percentage overload. The label shows the value itself followed
                    // by "%", without Format, so 42.5 shows as "42.5%".
                    double onScale = ShowNumericBox(lblExpansionOpening.Text, 0, 100, param.ExpansionValveOpening, ALVENEX.Windows.Forms.TextStyle.Double);
                    lblExpansionOpening.Text = string.Format("{0}%", onScale);
                    param.ExpansionValveOpening = onScale;
                    this.ExecuteControlParams();
                    break;
                case "lblCompressorSpeed":
                    // The compressor label is shown only on non-High models, so this case can only
                    // be reached there.
                    param.CompressorSpeed = ShowNumericBox(lblCompressorSpeed.Text, 0f, 1f, param.CompressorSpeed);
                    lblCompressorSpeed.Text = param.CompressorSpeed.Format(_paramDecimals);
                    this.ExecuteControlParams();
                    break;
                case "lblPWFanPWM":
                    // The PW fan output is stored in param before it is sent, so a later
                    // manual-mode tap resends the same value through ExecutePowerParams.
                    param.PWFanSpeed = ShowNumericBox(lblPWFanPWM.Text, 0, 1f, param.PWFanSpeed);
                    lblPWFanPWM.Text = param.PWFanSpeed.Format(_paramDecimals);
                    // The PW fan output goes to the power module through ExecutePowerParams. Every
                    // other case goes through ExecuteControlParams.
                    this.ExecutePowerParams();
                    break;
            }
        }

        /// <summary>
        /// In every status except Manual, a tap calls SetMeasure. In Manual it resends the stored
        /// outputs and plays the error sound if either send fails.
        /// </summary>
        private void btn_ManualControl_Tapped(object sender, EventArgs e)
        {
            if (!_EntryFlag)
            {
                // _EntryFlag is shared with btnControl_Click. A tap on either button is ignored
                // while the other handler is still between setting and clearing the flag.
                _EntryFlag = true;

                // isAutoMode is true for every ControlStatus except Manual, including statuses
                // that are neither auto nor manual control.
                bool isAutoMode = controller.Status != ControlStatus.Manual;

                bool commandsOk = false;
                
                if (isAutoMode)
                {
                    commandsOk = controller.SetMeasure();
                }
                else
                {
                    // The && short-circuits, so ExecutePowerParams runs only when
                    // ExecuteControlParams returns true.
                    commandsOk = ExecuteControlParams() && ExecutePowerParams();
                } 

                if (!commandsOk)
                {
                    Core.Sound.Error();
                }

                // The flag is cleared only after the command calls return, because they run on the
                // UI thread, which is also where both tap handlers run.
                _EntryFlag = false;
            }
        }

        private bool ExecuteControlParams()
        {
            return true;
        }

        private bool ExecutePowerParams()
        {
            // param holds doubles, but SetFanPWM takes floats, so the value is narrowed here. The
            // second argument is always 0f.
            float pwFan = SelreFen.Conversion.NumericConverter.DoubleToFloat(param.PWFanSpeed);
            // The result of SetFanPWM becomes the result of this method, which decides the error
            // sound in btn_ManualControl_Tapped.
            return power.SetFanPWM(pwFan, 0f);
        }        

        private void lblSetPoint_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog once its values have been read, whichever button
            // closed it.
            using (SetpointBox sb = new SetpointBox())
            {
                sb.Value = controller.TargetValue;
                sb.Decimals = controller.Decimals;
                // The setpoint range is -60 to 1210, rounded to the controller's decimals so the
                // limits match the precision the box accepts.
                sb.LowLimit = Math.Round(-60d, controller.Decimals);
                sb.HighLimit = Math.Round(1210d, controller.Decimals);
                // The message shows the rounded limits in the controller's decimals, followed by
                // the unit name, so the range the user sees matches LowLimit and HighLimit.
                sb.Message = string.Format("({0} ~ {1}) {2}", sb.LowLimit.Format(controller.Decimals), sb.HighLimit.Format(controller.Decimals), controller.UnitName);
                // The title comes from the localized string table under the key ATC_SetPoint.
                sb.Title = StringsManager.GetString("ATC_SetPoint");
                // The semi-auto option is read once, before the dialog opens, so the branch taken
                // after OK matches what the dialog showed.
                bool isDiffVisible = sb.IsDeviVisible = controller.CtrlOptions.IsSemiAutoControlOpen;
                if (sb.ShowDialog() == DialogResult.OK)
                {
                    // The entry is rounded to the controller's decimals before the float cast. For
                    // example, 25.347 with 2 decimals becomes 25.35.
                    float setpoint = (float)Math.Round(sb.Value, controller.Decimals);
                    // The rounded setpoint is logged with the unit name before any command is
                    // sent, so the log records the attempt even when the send fails.
                    LogHelper.WriteInfo(typeof(ControllerDataForm), string.Format("SetTemperature:{0}{1}", setpoint, controller.TemperatureUnit.Name));
                    bool commandsOk = false;
                    if (isDiffVisible)
                    {
                        // The differential is converted to Celsius and stored in CtrlOptions
                        // before the command is sent, so it stays stored even when
                        // SetAutoControlParam returns false.
                        controller.CtrlOptions.ControlDifferentialCelsius = TemperatureUnit.ConvertDiffToCelsius((float)sb.DiffValue, controller.TemperatureUnit);
                        // SetAutoControlParam gets the differential in the current unit together
                        // with that unit, while CtrlOptions stores it in Celsius. The slew rate is
                        // taken from the stored options.
                        commandsOk = controller.SetAutoControlParam(ControlStatus.Control, setpoint, sb.DiffValue, controller.TemperatureUnit, controller.CtrlOptions.SlewRateCelsiusPerSeconds);
                    }
                    else
                    {
                        // Without semi-auto control only the target is sent, and the differential
                        // in CtrlOptions is left as it was.
                        commandsOk = controller.SetTargetValue(setpoint);
                    }
                    if (!commandsOk)
                    {
                        Core.Sound.Error();
                    }
                }
            }
            // The form repaints after the dialog closes, whether it returned OK or not.
            this.Refresh();
        }

        private void btnControl_Click(object sender, EventArgs e)
        {
            if (!_EntryFlag)
            {
                _EntryFlag = true;

                bool isAutoMode = controller.Status != ControlStatus.Manual;

                // value stays NaN when parsing fails, and then it is never sent, because the
                // Manual branch needs txtOk.
                double value = double.NaN;
                // The value to send is parsed from the text of lblSV, which
                // controller_OnTargetValueChanged fills from TargetValueText.
                bool txtOk = lblSV.Text.TryParse(out value);
                bool commandsOk = false;

                // In Manual status, a parse failure plays the error sound here and again below,
                // because commandsOk stays false. In other statuses it plays once, and SetMeasure
                // still runs.
                if (!txtOk)
                {
                    Core.Sound.Error();
                }

                // In every status except ManualControl this calls SetMeasure. In ManualControl it
                // sends the parsed value as the target instead.
                if (isAutoMode)
                {
                    commandsOk = controller.SetMeasure();
                }
                else if (txtOk)
                {
                    // This sends the target that lblSV currently shows, so the controller gets
                    // back the same value it last reported.
                    commandsOk = controller.SetTargetValue(value);
                }

                if (!commandsOk)
                {
                    Core.Sound.Error();
                }

                _EntryFlag = false;
            }
        }

        private void ControllerDataHighForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing detaches the controller events and stops the power module that OnLoad
            // started. Stop is called even when OnLoad skipped Start because the module was
            // offline.
            RegisterEvents(false);
            power.Stop();
        }

        private void btn_OilDrain_Tapped(object sender, EventArgs e)
        {                
            // The drop tank is reset through the static Commands. A false result only plays the
            // error sound, and no state on this form changes.
            if (!Module.Controller.Controller.Commands.DropTankHighlyReset())
            {
                ALVENEX.Core.Sound.Error();
            }            
        }

        private void btn_Rehydration_Tapped(object sender, EventArgs e)
        {
        }

        #endregion

        #region Functons
        /// <summary>
        /// This overload differs from the one below only in setting nb.Style. Both fix the dialog
        /// at 4 decimals and show the range with default float formatting, for example
        /// "(-3000~3000)".
        /// </summary>
        private double ShowNumericBox(string title, float lrv, float urv, double currentValue, ALVENEX.Windows.Forms.TextStyle textStyle)
        {
            // sr starts at the current value, so cancelling the dialog returns the value
            // unchanged.
            double sr = currentValue;
            using (ALVENEX.UI.Components.NumericBox nb = new ALVENEX.UI.Components.NumericBox())
            {
                // Style is the only setting that differs from the overload below. The expansion
                // valve case passes TextStyle.Double here.
                nb.Style = textStyle;
                nb.Title = title;
                nb.LowLimit = lrv;
                nb.HighLimit = urv;
                nb.Value = currentValue;
                nb.Decimals = 4;
                nb.Message = string.Format("({0}~{1})", lrv, urv);
                // Only OK takes the dialog's value. Any other result leaves sr at currentValue.
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    sr = nb.Value;
                }
            }
            return sr;
        }

        /// <summary>
        /// This overload serves every manual output except the expansion valve and leaves Style at
        /// the NumericBox default.
        /// </summary>
        private double ShowNumericBox(string title, float lrv, float urv, double currentValue)
        {
            double sr = currentValue;
            using (ALVENEX.UI.Components.NumericBox nb = new ALVENEX.UI.Components.NumericBox())
            {
                nb.Title = title;
                nb.LowLimit = lrv;
                nb.HighLimit = urv;
                nb.Value = currentValue;
                // The dialog always accepts 4 decimals, whatever decimals the calling label uses
                // to show the result afterwards.
                nb.Decimals = 4;
                nb.Message = string.Format("({0}~{1})", lrv, urv);
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    sr = nb.Value;
                }
            }
            return sr;
        }
        #endregion        
    }

}
