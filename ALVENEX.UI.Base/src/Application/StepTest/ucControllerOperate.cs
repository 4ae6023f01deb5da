/*
 * A user control that shows the live state of the temperature controller from Controller.Entity
 * (process value, setpoint, unit, stabilization time, and furnace status, power and fan), and lets
 * the user change the display unit and the setpoint. The constructor builds the layout and view,
 * then RegisterEvents subscribes to controller events and calls most handlers once with current
 * values so the labels start populated. Every controller handler moves its label updates onto the
 * UI thread through UIHelper.UIThreadSafe. Painting is composed in an off-screen bitmap, with the
 * mode-dependent view drawn on top. Switching view mode drops the cached view so it is rebuilt
 * lazily, and tells the parent window to relayout.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.SPRTS;
using SelreFen.OS;

using ALVENEX;
using ALVENEX.Core;
using ALVENEX.Resources;
using ALVENEX.Wlan;
using ALVENEX.UI.Components;
using ALVENEX.Windows;
using ALVENEX.Windows.Forms;
using ALVENEX.Module.Controller;
using ALVENEX.Core.Module;
using SelreFen.IO.Log;
using System.Collections.Generic;
using ALVENEX.UI.Base.Main;
using ALVENEX.Core.Settings;
using ALVENEX.UI.Base.Sensors;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;
using SelreFen.Application.ExceptionV2;

namespace ALVENEX.UI.Base.Application.StepTest
{
    public class ucControllerOperate : ucUserControl
    {
        /// <summary>
        /// Every read, command and event subscription in this control goes through this controller
        /// instance.
        /// </summary>
        private Controller controller = Controller.Entity;
        /// <summary>
        /// Units offered by the unit picker, in the order shown; the dialog's selected index maps
        /// straight back into this list.
        /// </summary>
        private List<TemperatureUnit> units = new List<TemperatureUnit>()
        {
            TemperatureUnit.C,
            TemperatureUnit.F,
            TemperatureUnit.K
        };
        /// <summary>
        /// Last live-data tick applied to btnStandby's power and fan values; they are rewritten
        /// only when the controller's tick counter differs from this.
        /// </summary>
        private long tickCounter = 0;
        /// <summary>
        /// Holds the last flag passed to SetIfGettingIntoAutoStep.
        /// </summary>
        private bool isStep = false;

        public StepFunctionComponent StepFunctionComponent
        {
            get { return ucControllerOperateView.StepComponent; }
        }
        public ucControllerOperate() 
        {
            InitializeComponent();
            // InitializeComponent ends in the overridden ResumeLayout, which reaches View and
            // already creates a view lazily; this assignment replaces it with a freshly obtained
            // view for the current ViewMode.
            View = ucControllerOperateViewManager.GetView(ViewMode, this);
            this.SuspendLayout();

            lblOptions.Image = controller.RefImage;

            lblSetPoint.Image = ImagesManager.MainScreen_SetPoint;
            lblUnit.Text = controller.UnitName;
            // Only the unit label is wired here; the setpoint and PV taps are wired in
            // InitializeComponent.
            lblUnit.Tapped += new EventHandler(lblUnit_Click);
            // Runs while layout is suspended; it also replays current controller values into the
            // labels.
            RegisterEvents(true);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Does not touch lblUnit itself; the unit label text is refreshed by
        /// controller_OnPVUnitChanged.
        /// </summary>
        private void lblUnit_Click(object sender, EventArgs e)
        {
            List<string> unitNames = new List<string>();
            foreach (TemperatureUnit u in units)
            {
                unitNames.Add(u.Name);
            }
            // The current system unit is preselected by name; if its name is not in the list,
            // IndexOf gives -1 as the initial selection.
            using (RadioListForm form = new RadioListForm(StringsManager.GetString("ATC_Display_Unit"), unitNames.ToArray(), unitNames.IndexOf(SystemSettings.SystemTemperatureUnit.Name), false))
            {
                if (form.ShowDialog() == DialogResult.OK)
                {
                    // unitNames was built from units in the same order, so SelectedIndex indexes
                    // units directly.
                    TemperatureUnit u = units[form.SelectedIndex];
                    SystemSettings.SystemTemperatureUnit = u;
                }
            }
        }
        /// <summary>
        /// A new bitmap and Graphics are created on each paint and released at the end, and the
        /// screen receives the finished frame in a single DrawImage call.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap image = new Bitmap(Width, Height);
            Graphics gph = Graphics.FromImage(image);
            gph.Clear(this.BackColor);
            if (Border)
            {
                if (IsSimpleMode)
                {
                    Pen pen = new Pen(BorderColor, BorderWidth);
                    // In simple mode with a border, a top line is drawn; at a width of 539 it
                    // covers only the left half, otherwise the full width.
                    if (Width == 539) { gph.DrawLine(pen, 0, 0, Width / 2, 0); }
                    else { gph.DrawLine(pen, 0, 0, Width, 0); }
                    pen.Dispose();
                }
            }
            // The view draws after the border, so its graphics lie over it.
            if (View != null) View.OnDraw(gph);
            e.Graphics.DrawImage(image, 0, 0);
            gph.Dispose();
            image.Dispose();
        }
        protected override void OnParentChanged(EventArgs e)
        {
            // Sends the new parent this control's handle and the current view's sub-window count
            // so it can relayout, before base handling runs.
            if (Parent != null) Native.SendMessage(Parent.Handle, WM.RELAYOUT_MDICLIENT_NOTIFY, Handle, new IntPtr(SubWndCount));
            base.OnParentChanged(e);
        }

        /// <summary>
        /// Subscribes or unsubscribes every controller event this control uses; nothing happens at
        /// design time.
        /// </summary>
        private void RegisterEvents(bool bRegister)
        {
            if (!Utility.IsDesignTime)
            {
                if (bRegister)
                {
                    // Each handler is removed before it is added, so calling this with true more
                    // than once leaves a single subscription per event.
                    controller.OnPVValueChanged -= new OnPVValueChangedEventHandler(controller_OnPVValueChanged);
                    controller.OnPVValueChanged += new OnPVValueChangedEventHandler(controller_OnPVValueChanged);
                    controller.OnPVUnitChanged -= new OnPVUnitChangedEventHandler(controller_OnPVUnitChanged);
                    controller.OnPVUnitChanged += new OnPVUnitChangedEventHandler(controller_OnPVUnitChanged);
                    controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                    controller.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                    controller.OnTargetArrivalChanged -= new OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);
                    controller.OnTargetArrivalChanged += new OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);
                    controller.OnTargetValueChanged -= new OnTargerValueChangedEventHandler(controller_OnTargetValueChanged);
                    controller.OnTargetValueChanged += new OnTargerValueChangedEventHandler(controller_OnTargetValueChanged);
                    controller.OnResolutionChanged -= new OnResolutionChangedEventHandler(controller_OnResolutionChanged);
                    controller.OnResolutionChanged += new OnResolutionChangedEventHandler(controller_OnResolutionChanged);
                    controller.OnSetpointLimitsChanged -= new OnSetpointLimitsChangedEventHandler(controller_OnSetpointLimitsChanged);
                    controller.OnSetpointLimitsChanged += new OnSetpointLimitsChangedEventHandler(controller_OnSetpointLimitsChanged);
                    // Replays current values so the labels reflect the controller at once; PV
                    // value and setpoint limits are not replayed, so the PV text and the limit
                    // image wait for their first event.
                    controller_OnPVUnitChanged(controller, controller.Unit);
                    controller_OnControllingStatusChanged(controller, controller.Status);
                    controller_OnTargetArrivalChanged(controller, controller.TargetArrived);
                    controller_OnTargetValueChanged(controller, controller.TargetValue);
                    controller_OnResolutionChanged(controller, controller.Digits, controller.Decimals);
                }
                else
                {
                    controller.OnPVValueChanged -= new OnPVValueChangedEventHandler(controller_OnPVValueChanged);
                    controller.OnPVUnitChanged -= new OnPVUnitChangedEventHandler(controller_OnPVUnitChanged);
                    controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                    controller.OnTargetArrivalChanged -= new OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);
                    controller.OnTargetValueChanged -= new OnTargerValueChangedEventHandler(controller_OnTargetValueChanged);
                    controller.OnResolutionChanged -= new OnResolutionChangedEventHandler(controller_OnResolutionChanged);
                    controller.OnSetpointLimitsChanged -= new OnSetpointLimitsChangedEventHandler(controller_OnSetpointLimitsChanged);
                }
            }
        }

        /// <summary>
        /// lblPV shows the internal reference temperature text when the controller uses its
        /// internal reference, otherwise the external reference channel's PV text.
        /// </summary>
        private void controller_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                lblPV.Text = controller.IsInternalReference ? controller.IntRefTemperatureText : ExternalReferenceChannel.Entity.PVText;
                btnStandby.Status = controller.StatusFurnace;
                // While the furnace status is Measuring, neither power, fan nor tickCounter is
                // updated, so the first event after leaving Measuring with a new tick writes them.
                if (btnStandby.Status != ControlFurnaceStatus.Measuring)
                {
                    if (controller.Livedata.TickCounter != tickCounter)
                    {
                        btnStandby.Progress = controller.OutputPowerPercent;
                        btnStandby.FanSpeed = controller.FanSpeedPercent;
                        tickCounter = controller.Livedata.TickCounter;
                    }
                }

                lblTime.Text = controller.StabledTimeText;
                // The time label turns to the stabled color once the target is reached, otherwise
                // it uses the info color.
                lblTime.ForeColor = controller.TargetArrived ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.InfoTextClr;

            });
        }

        private void controller_OnTargetArrivalChanged(BaseChannel ch, bool isArrival)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                // The PV value switches to the stabled color on arrival and back to the highlight
                // color when the target is lost.
                lblPV.ForeColor = isArrival ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr;
            });
        }

        private void controller_OnPVUnitChanged(IChannel ch, Unit unit)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                // Both labels are re-read from the controller, so the setpoint text follows a unit
                // change as well.
                lblUnit.Text = controller.UnitName;
                lblSetPoint.Text = controller.TargetValueText;
            });
        }
        private void controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                // Status comes from the sender passed in, not from the controller field.
                btnStandby.Status = sender.StatusFurnace;
            });
        }
        /// <summary>
        /// Digits and decimals are not read here; the setpoint text is re-read from the controller,
        /// which formats it.
        /// </summary>
        private void controller_OnResolutionChanged(IChannel ch, int digits, int decimials)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                lblSetPoint.Text = controller.TargetValueText;
            });
        }
        private void controller_OnTargetValueChanged(IChannel ch, double target)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                lblSetPoint.Text = controller.TargetValueText;
            });
        }
        private void controller_OnSetpointLimitsChanged(Controller sender, SetpointLimits setpointLimits)
        {
            UIHelper.UIThreadSafe(this, () =>
            {
                // The setpoint icon switches to the limited image while setpoint limits are
                // enabled.
                if (setpointLimits.Enabled)
                {
                    lblSetPoint.Image = ImagesManager.SetpointLimited;
                }
                else
                {
                    lblSetPoint.Image = ImagesManager.MainScreen_SetPoint;
                }
            });
        }

        /// <summary>
        /// Opens the setpoint dialog, also reached by tapping lblPV. Limits are rounded to the
        /// controller's decimals, so SetpointUpper 150.004 with Decimals 2 gives HighLimit 150.00.
        /// </summary>
        private void lblSetPoint_Click(object sender, EventArgs e)
        {
            using (SetpointBox box = new SetpointBox())
            {
                box.Value = controller.TargetValue;
                box.Decimals = controller.Decimals;
                // The differential is stored in Celsius and converted to the system display unit
                // for editing; on OK it is converted back to Celsius from
                // controller.TemperatureUnit.
                box.DiffValue = TemperatureUnit.ConvertDiffFromCelsius(controller.CtrlOptions.ControlDifferentialCelsius, SystemSettings.SystemTemperatureUnit);
                
                box.LowLimit = Math.Round(controller.SetpointLower, controller.Decimals);
                box.HighLimit = Math.Round(controller.SetpointUpper, controller.Decimals);
                box.Message = string.Format("({0} ~ {1}) {2}", TextConverter.Format(box.LowLimit, controller.Decimals), TextConverter.Format(box.HighLimit, controller.Decimals), controller.UnitName);
                box.Title = StringsManager.GetString("ATC_SetPoint");
                // The deviation field is shown only when semi-auto control is open; the local copy
                // decides, after the dialog closes, which command is sent.
                bool isDeviVisible = box.IsDeviVisible = controller.CtrlOptions.IsSemiAutoControlOpen;
                if (box.ShowDialog() == DialogResult.OK)
                {
                    // The entered value is rounded to the controller's decimals and narrowed to
                    // float, so 100.456 with Decimals 2 becomes 100.46.
                    float value = (float)Math.Round(box.Value, controller.Decimals);
                    LogHelper.WriteInfo(typeof(ucController), string.Format("SetTemperature:{0}{1}", value, controller.TemperatureUnit.Name));

                    bool isOk = false;
                    // With the deviation field shown, the differential is saved and full
                    // auto-control parameters are sent (Control status, target, differential,
                    // unit, slew rate); otherwise only the target value is set.
                    if (isDeviVisible)
                    {
                        controller.CtrlOptions.ControlDifferentialCelsius = TemperatureUnit.ConvertDiffToCelsius((float)box.DiffValue, controller.TemperatureUnit);
                        isOk = controller.SetAutoControlParam(ControlStatus.Control, value, box.DiffValue, controller.TemperatureUnit, controller.CtrlOptions.SlewRateCelsiusPerSeconds);
                    }
                    else
                    {
                        isOk = controller.SetTargetValue(value);
                    }

                    // A rejected command only plays the error sound; the dialog is not reopened.
                    if (!isOk)
                    {
                        Sound.Error();
                    }
                }

            }
            // Repaints after the dialog whether it was confirmed or cancelled.
            Refresh();
        }

        /// <summary>
        /// Records the step flag and attaches or detaches the step tap handler on lblSetPoint,
        /// which is removed first so it is never attached twice; lblSetPoint_Click stays attached
        /// either way. controller.SetMeasure is called in both cases.
        /// </summary>
        public void SetIfGettingIntoAutoStep(bool ifStep)
        {
            this.isStep = ifStep;
            if (ifStep)
            {
                this.lblSetPoint.Tapped -= new EventHandler(Step_lblSetPoint_Click);
                this.lblSetPoint.Tapped += new EventHandler(Step_lblSetPoint_Click);
            }
            else
            {
                this.lblSetPoint.Tapped -= new EventHandler(Step_lblSetPoint_Click);
            }
            controller.SetMeasure();
        }
        private void Step_lblSetPoint_Click(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// With no external sensor configured, a selection form opens and on OK the external
        /// reference receives the sensor's next calibration date and new temperature parameters.
        /// With a sensor configured, its stored record is looked up by name and serial and shown in
        /// the CVD or SPRT info form.
        /// </summary>
        private void OnExControlClick(object sender, EventArgs e)
        {
            ExternalReferenceChannel refer = ExternalReferenceChannel.Entity;
            if (refer.TemperatureParams == null || refer.TemperatureParams.Sensor == null)
            {
                using (ExternalSensorSelectForm form = new ExternalSensorSelectForm(refer.RefSensorType))
                {
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        TemperatureSensorInfo sensorInfo = form.CurrentSensor;
                        ExternalReferenceChannel.Entity.ValidityTimeEnd = sensorInfo.NextCalDate;
                        ExternalReferenceChannel.Entity.TemperatureParams = new ExternalRefTemperatureParams(SensorInfosMgr.GetSensor(sensorInfo));
                    }
                }          
            }
            else
            {
                ExternalRefTemperatureParams refTemperature = ExternalReferenceChannel.Entity.TemperatureParams;
                string sensorSN = ExternalReferenceChannel.Entity.TemperatureParams.Sensor.Sn;
                if (refTemperature != null && refTemperature.Sensor != null)
                {
                    if (refTemperature.Sensor is CVDEquation)
                    {
                        // The lookup is tried with the last argument true first and repeated with
                        // false when nothing is found.
                        SelreFen.SensorLib.TemperatureSensorInfo sensInfo = TableUUTSensor.GetSensor(refTemperature.Sensor.Name, sensorSN, SensorType.RTDCVDSensor, true);
                        if (sensInfo == null)
                            sensInfo = TableUUTSensor.GetSensor(refTemperature.Sensor.Name, sensorSN, SensorType.RTDCVDSensor, false);
                        using (SensorsCVDInfoForm form = new SensorsCVDInfoForm(sensInfo as RTDCVDSensor))
                        {
                            form.Title = StringsManager.GetString("ATC_Sensor_CheckExternal");
                            form.ShowDialog();
                        }
                    }
                    else if (refTemperature.Sensor is SPRT)
                    {
                        SelreFen.SensorLib.TemperatureSensorInfo sensInfo = TableUUTSensor.GetSensor(refTemperature.Sensor.Name, sensorSN, SensorType.SPRTSensor, true);
                        if (sensInfo == null)
                            sensInfo = TableUUTSensor.GetSensor(refTemperature.Sensor.Name, sensorSN, SensorType.SPRTSensor, false);
                        // The SPRT form is passed true as its second argument; the CVD form takes
                        // only the sensor.
                        using (SensorsSPRTInfoForm form = new SensorsSPRTInfoForm(sensInfo as SPRTSensor, true))
                        {
                            form.Title = StringsManager.GetString("ATC_Sensor_CheckExternal");
                            form.ShowDialog();
                        }
                    }
                }
            }
        }
        protected override void Dispose(bool disposing)
        {
            // Unsubscribes first, whatever disposing is, so the controller no longer calls
            // handlers on this control.
            RegisterEvents(false);
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        internal ucLabel lblUnit;
        internal ucLabel lblSetPoint;
        /// <summary>
        /// A read-only display of furnace status, output power progress and fan speed.
        /// </summary>
        internal ucProgressFanButton btnStandby;
        internal ucNumericLabel lblPV;
        internal ucLabel lblTime;
        internal ucLabel lblOptions;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer layout. lblPV's tap is wired to lblSetPoint_Click too, so tapping the PV value
        /// also opens the setpoint dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblUnit = new ALVENEX.Windows.Forms.ucLabel();
            this.lblSetPoint = new ALVENEX.Windows.Forms.ucLabel();
            this.btnStandby = new ALVENEX.UI.Components.ucProgressFanButton();
            this.lblPV = new ALVENEX.Windows.Forms.ucNumericLabel();
            this.lblTime = new ALVENEX.Windows.Forms.ucLabel();
            this.lblOptions = new ALVENEX.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // lblUnit
            // 
            this.lblUnit.Alignment = ALVENEX.Windows.Forms.Alignment.TopLeft;
            this.lblUnit.Location = new System.Drawing.Point(350, 145);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(55, 30);
            this.lblUnit.TabIndex = 5;
            this.lblUnit.Text = "°C";
            this.lblUnit.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblSetPoint
            // 
            this.lblSetPoint.Alignment = ALVENEX.Windows.Forms.Alignment.MiddleCenter;
            this.lblSetPoint.Location = new System.Drawing.Point(55, 5);
            this.lblSetPoint.Name = "lblSetPoint";
            this.lblSetPoint.Size = new System.Drawing.Size(150, 30);
            this.lblSetPoint.TabIndex = 9;
            this.lblSetPoint.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.TextBeforeImage;
            this.lblSetPoint.Tapped += new System.EventHandler(this.lblSetPoint_Click);
            // 
            // btnStandby
            // 
            this.btnStandby.BackColor = System.Drawing.Color.Black;
            this.btnStandby.Enabled = false;
            this.btnStandby.FanSpeed = 0D;
            this.btnStandby.IsReadOnly = true;
            this.btnStandby.Location = new System.Drawing.Point(445, 140);
            this.btnStandby.Name = "btnStandby";
            this.btnStandby.Progress = 0D;
            this.btnStandby.Status = ALVENEX.Core.Module.ControlFurnaceStatus.Measuring;
            this.btnStandby.TabIndex = 10;
            this.btnStandby.Text = "ucProgressButton1";
            this.btnStandby.TransParent = true;
            // 
            // lblPV
            // 
            this.lblPV.Alignment = ALVENEX.Windows.Forms.Alignment.BottomLeft;
            this.lblPV.Location = new System.Drawing.Point(90, 150);
            this.lblPV.Name = "lblPV";
            this.lblPV.Size = new System.Drawing.Size(260, 58);
            this.lblPV.TabIndex = 3;
            this.lblPV.Text = "0.0000";
            this.lblPV.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblPV.Tapped += new System.EventHandler(this.lblSetPoint_Click);
            // 
            // lblTime
            // 
            this.lblTime.Location = new System.Drawing.Point(350, 180);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(90, 20);
            this.lblTime.TabIndex = 11;
            this.lblTime.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblOptions
            // 
            this.lblOptions.Location = new System.Drawing.Point(5, 5);
            this.lblOptions.Name = "lblOptions";
            this.lblOptions.Size = new System.Drawing.Size(50, 30);
            this.lblOptions.TabIndex = 12;
            this.lblOptions.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // ucControllerOperate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblOptions);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.btnStandby);
            this.Controls.Add(this.lblSetPoint);
            this.Controls.Add(this.lblPV);
            this.Controls.Add(this.lblUnit);
            this.Name = "ucControllerOperate";
            this.Size = new System.Drawing.Size(540, 330);
            this.ResumeLayout(false);
        }

        #region Private
        /// <summary>
        /// On a change, the cached view is dropped and the parent is asked to relayout; reading
        /// SubWndCount for that message goes through View, which rebuilds the view for the new
        /// mode.
        /// </summary>
        internal ucControllerOperateViewMode ViewMode
        {
            get { return viewMode; }
            set
            {
                if (viewMode != value)
                {
                    viewMode = value;

                    View = null;

                    if (Parent != null)
                        Native.SendMessage(Parent.Handle, WM.RELAYOUT_MDICLIENT_NOTIFY, Handle, new IntPtr(SubWndCount));
                }
            }
        }
        /// <summary>
        /// Starts in Standard mode; only a change through ViewMode or IsSimpleMode switches it.
        /// </summary>
        ucControllerOperateViewMode viewMode = ucControllerOperateViewMode.Standard;
        private object syncObject = new object();
        ucControllerOperateView view = null;
        /// <summary>
        /// Created lazily from the manager for the current ViewMode under a double-checked lock;
        /// setting null makes the next read build a new view.
        /// </summary>
        private ucControllerOperateView View
        {
            get
            {
                if (view == null)
                {
                    lock (syncObject)
                    {
                        if (view == null) view = ucControllerOperateViewManager.GetView(ViewMode, this);
                    }
                }
                return view;
            }
            set { view = value; }
        }
        bool isSimpleMode = false;
        /// <summary>
        /// true maps to Simple mode and false to Standard. Only a real change reaches ViewMode, and
        /// simple mode also enables the top border line in OnPaint.
        /// </summary>
        public bool IsSimpleMode
        {
            get { return isSimpleMode; }
            set
            {
                if (isSimpleMode != value)
                {
                    isSimpleMode = value;
                    ViewMode = isSimpleMode ? ucControllerOperateViewMode.Simple : ucControllerOperateViewMode.Standard;
                }
            }
        }
        public int SubWndCount
        {
            // 0 when no view is available; the View getter first tries to create one.
            get { return View != null ? View.SubWndCount : 0; }
        }
        /// <summary>
        /// The view lays out its parts before base layout resumes; because InitializeComponent
        /// calls this, the view is first created there.
        /// </summary>
        public override void ResumeLayout(bool bPerformLayout)
        {
            if (View != null)
            {
                View.RelayOut();
            }
            base.ResumeLayout(bPerformLayout);
        }
        #endregion
    }
}
