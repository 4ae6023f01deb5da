/*
 * Shows one reference temperature channel of the controller held from Controller.Entity: the live
 * value, unit, setpoint, reference image and sensor name, stable time, and a heater/fan status
 * button. InitializeControl must be called before the control shows live data. It detaches and
 * re-attaches handlers on the controller and on ExternalReferenceChannel.Entity. It then replays
 * the current overrange, arrival and status values through those same handlers, and can clamp and
 * send a starting target. Every handler updates the controls through UIHelper.UIThread, passing
 * RemoveAttachedEvents as the second delegate. Taps open the setpoint dialog or toggle between
 * measure and control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ALVENEX.UI.Base;
using ALVENEX.UI.Components;
using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;
using ALVENEX.Module.Controller;
using ALVENEX.Windows.Forms;
using ALVENEX.Resources;

using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.OS;
using SelreFen.IO.Log;

namespace ALVENEX.UI.HART.Components
{
    /// <summary>
    /// Reference Channel Component
    /// </summary>
    public class ucSensorTrimRefChannelControl : ucUserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ucSensorTrimRefChannelControl()
        {
            InitializeComponent();
            this.Border = false;
            this.BackColor = ThemesManager.Theme.BackColor;
        }

        /// <summary>
        /// Clear resoures
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            // Runs whether or not disposing is true, so the long-lived controller and external
            // channel stop holding delegates to this control.
            RemoveAttachedEvents();

            base.Dispose(disposing);
        }

        private SelreFen.Application.Core.Unit conformTrimUnit = null;

        /// <summary>
        /// ConformTrimUnit
        /// </summary>
        public SelreFen.Application.Core.Unit ConformTrimUnit
        {
            get { return conformTrimUnit; }
            set
            {
                // A null unit is ignored, so the previous unit and the lblUnit text stay as they
                // were.
                if (value != null)
                {
                    conformTrimUnit = value;
                    lblUnit.Text    = conformTrimUnit.Name;
                }
            }
        }

        /// <summary>
        /// Taken from Controller.Entity when the control is constructed; if it is null,
        /// InitializeControl does nothing and returns false.
        /// </summary>
        private Controller controller = Controller.Entity;

        internal Controller Controller
        {
            get { return controller; }
        }

        //-- Controls Objects -- //	
        private long tickCounter = 0;
        /// <summary>
        /// Set only for the duration of btnControlStatus_Click, so a nested tap during that call is
        /// ignored.
        /// </summary>
        private bool _EntryFlag = false;

        /// <summary>
        /// Initialize Control parameters
        /// </summary>
        /// <returns></returns>
        public Boolean InitializeControl(SelreFen.Application.Core.Unit trimUnit, double initialTargetValue, bool isStart)
		{
            bool result = false;
            this.ConformTrimUnit = trimUnit;
            if (controller != null)
            {
                // Detaching first means repeated InitializeControl calls do not subscribe each
                // handler twice, which would make every event update the labels more than once.
                RemoveAttachedEvents();
                controller.OnPVValueChanged          += new OnPVValueChangedEventHandler(Channel_OnPVValueChanged);
                controller.OnPVValueOverranged       += new OnPVValueOverrangedEventHandler(Channel_OnPVValueOverranged);
                controller.OnTargetArrivalChanged    += new OnTargetArrivalChangedEventHandler(_Controller_OnTargetArrivalChanged);
                controller.OnControllingStatusChanged += new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                controller.OnReferenceChanged        += new OnReferenceChangedEventHandler(controller_OnReferenceChanged);
                // The same overrange handler serves both sources, but it only acts while the
                // controller uses the internal reference, whichever source raised the event.
                ExternalReferenceChannel.Entity.OnPVValueOverranged += new OnPVValueOverrangedEventHandler(Channel_OnPVValueOverranged);
                ExternalReferenceChannel.Entity.OnlineStatusChanged += new OnlineStatusChangedHandler(OnPRTOnlineChanged);

				// Replays the current state so colours and the status button are right before the
				// first event arrives. Arrival runs after overrange, so its colour on lblValue
				// wins at start-up.
				Channel_OnPVValueOverranged(controller, controller.IsPVOverRange);
				_Controller_OnTargetArrivalChanged(controller, controller.TargetArrived);
                controller_OnControllingStatusChanged(controller, controller.Status);

                this.lblOptions.Image = this.Controller.RefImage;
                // The setpoint icon shows whether setpoint limits are enabled on the controller.
                this.lblSetPoint.Image = this.Controller.SetpointLimits.Enabled ? ImagesManager.SetpointLimited : ImagesManager.MainScreen_SetPoint;

                //-- Initial TargetValue --//
                if (isStart && !double.IsNaN(initialTargetValue))
                {
                    //-- TargetValue Rounded --//
                    if (initialTargetValue > Math.Round(controller.SetpointUpper, controller.Decimals))
                        initialTargetValue = Math.Round(controller.SetpointUpper, controller.Decimals);
                    else if (initialTargetValue < Math.Round(controller.SetpointLower, controller.Decimals))
                        initialTargetValue = Math.Round(controller.SetpointLower, controller.Decimals);
                    else
                        initialTargetValue = Math.Round(initialTargetValue, controller.Decimals);

                    // Bounds are rounded to Decimals before comparing. For example, with Decimals
                    // 2, SetpointUpper 150.004 and a start value of 151, the value is clamped to
                    // 150.00. A start value of 80.126 becomes 80.13.
                    controller.SetTargetValue(initialTargetValue);
                }

                this.lblSetPoint.Text   = controller.TargetValueText;
                // The sensor name is only filled for an external reference; otherwise the label
                // keeps its current text.
                if(!this.Controller.IsInternalReference)
                    this.lblRefSensorName.Text = ExternalReferenceChannel.Entity.Name;
                result = true;
            }
            // False only when no controller was available.
            return result;
        }



        /// <summary>
        /// Wired to the Tapped event of both lblValue and lblSetPoint.
        /// </summary>
        private void lblSetPoint_Click(object sender, System.EventArgs e)
        {
            using (SetpointBox dlg = new SetpointBox())
            {
                dlg.Value     = controller.TargetValue;
                dlg.Decimals  = controller.Decimals;
                dlg.DiffValue = SelreFen.Application.Core.TemperatureUnit.ConvertDiffFromCelsius(controller.CtrlOptions.ControlDifferentialCelsius, SystemSettings.SystemTemperatureUnit);
                // The limits are rounded the same way as in InitializeControl, so the dialog and
                // the start-up clamp agree.
                dlg.LowLimit  = Math.Round(controller.SetpointLower, controller.Decimals);
                dlg.HighLimit = Math.Round(controller.SetpointUpper, controller.Decimals);
                dlg.Message   = string.Format("({0} ~ {1}) {2}", TextConverter.Format(dlg.LowLimit, controller.Decimals), TextConverter.Format(dlg.HighLimit, controller.Decimals), controller.UnitName);
                dlg.Title     = StringsManager.GetString("ATC_SetPoint");
                // Captured once, so the OK branch follows the same mode the dialog was opened in.
                bool isShowDevi = dlg.IsDeviVisible = controller.CtrlOptions.IsSemiAutoControlOpen;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Rounded to the controller's decimals and narrowed to float before it is
                    // sent.
                    var value = (float)Math.Round(dlg.Value, controller.Decimals);
                    var okstatus = false;
                    if (isShowDevi)
                    {
                        // The Celsius differential is stored on the options first, then the full
                        // auto-control parameters are sent with the dialog's differential and the
                        // controller's temperature unit.
                        controller.CtrlOptions.ControlDifferentialCelsius = SelreFen.Application.Core.TemperatureUnit.ConvertDiffToCelsius((float)dlg.DiffValue, SystemSettings.SystemTemperatureUnit);
                        okstatus = controller.SetAutoControlParam(ControlStatus.Control, value, dlg.DiffValue, controller.TemperatureUnit, controller.CtrlOptions.SlewRatePerSeconds);
                    }
                    else{
                        okstatus = controller.SetTargetValue(value);
                    }
                    // A rejected value only sounds an error; the dialog is already closed.
                    if(!okstatus)
                        Sound.Error();
                }
            }
            // Runs after OK or cancel alike, so the label shows the controller's current target.
            lblSetPoint.Text = controller.TargetValue.ToString();
            this.Refresh();
        }

        /// <summary>
        /// Each -= builds a new delegate, but delegates with the same target and method compare
        /// equal, so the earlier subscription is removed. Called from Dispose, InitializeControl
        /// and the fallback delegate of every handler.
        /// </summary>
        private void RemoveAttachedEvents()
        {
            if (controller != null)
            {
                controller.OnPVValueChanged -= new OnPVValueChangedEventHandler(Channel_OnPVValueChanged);
                controller.OnPVValueOverranged -= new OnPVValueOverrangedEventHandler(Channel_OnPVValueOverranged);
                controller.OnTargetArrivalChanged -= new OnTargetArrivalChangedEventHandler(_Controller_OnTargetArrivalChanged);
                controller.OnControllingStatusChanged -= new OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                controller.OnReferenceChanged -= new OnReferenceChangedEventHandler(controller_OnReferenceChanged);
                ExternalReferenceChannel.Entity.OnPVValueOverranged -= new OnPVValueOverrangedEventHandler(Channel_OnPVValueOverranged);
                ExternalReferenceChannel.Entity.OnlineStatusChanged -= new OnlineStatusChangedHandler(OnPRTOnlineChanged);
            }
        }

        void controller_OnReferenceChanged(Controller sender, ALVENEX.Core.Module.TemperatureReference refType)
        {
            UIHelper.UIThread(this, delegate()
            {
                this.ResumeLayout(true);
                // Only Int and Ext are handled; any other reference value leaves the labels
                // unchanged.
                switch (refType)
                {
                    case ALVENEX.Core.Module.TemperatureReference.Int:
                        {
                            lblOptions.Image = this.Controller.RefImage;
                            lblSetPoint.Text = controller.TargetValueText;
                            // Internal reference has no external sensor, so the name is cleared.
                            this.lblRefSensorName.Text = string.Empty;
                        }
                        break;
                    case ALVENEX.Core.Module.TemperatureReference.Ext:
                        {
                            lblOptions.Image = this.Controller.RefImage;
                            lblSetPoint.Text = controller.TargetValueText;
                            this.lblRefSensorName.Text = ExternalReferenceChannel.Entity.Name;
                        }
                        break;
                }
            }, delegate() { RemoveAttachedEvents(); });
        }

        /// <summary>
        /// The displayed value comes from the controller's internal reference text or from the
        /// external channel's PV text, depending on the current reference.
        /// </summary>
        private void Channel_OnPVValueChanged(IChannel ch, params double[] value)
        {
            UIHelper.UIThread(lblValue, delegate()
            {
                if (controller.IsInternalReference)
                {
                    //-- IRT TempValue--//
                    this.lblValue.Text = controller.IntRefTemperatureText;
                }
                else
                {
                    //-- PRT/ATC TempValue --//
                    this.lblValue.Text = ExternalReferenceChannel.Entity.PVText;
                }

                //-- FanStatus --//
                this.btnControlStatus.Status = Controller.StatusFurnace;
                // Heater and fan percentages are copied only while not measuring, and only when
                // the live-data tick differs from the last one used. At start, tickCounter is 0,
                // so a live tick of 0 causes no update.
                if (this.btnControlStatus.Status != ControlFurnaceStatus.Measuring && tickCounter != Controller.Livedata.TickCounter)
                {
                    //-- HeaterValue --//
                    this.btnControlStatus.Progress = Controller.OutputPowerPercent;
                    //-- FanValue --//
                    this.btnControlStatus.FanSpeed = Controller.FanSpeedPercent;
                    this.tickCounter = Controller.Livedata.TickCounter;
                }

                //-- StableTime --//
                this.lblTime.Text      = Controller.StabledTimeText;
                // The stable time turns the stabled colour once the target is reached.
                this.lblTime.ForeColor = controller.TargetArrived ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.InfoTextClr;
            }, delegate() { RemoveAttachedEvents(); });
        }

        private void Channel_OnPVValueOverranged(IChannel ch, bool isOverrange)
        {
            // With an external reference, overrange events leave the value colour alone, so only
            // the arrival handler sets it.
            if (controller.IsInternalReference)
            {
                UIHelper.UIThread(lblValue, delegate()
                {
                    var color = isOverrange ? ThemesManager.Theme.AlarmTextClr : ThemesManager.Theme.HighlightTextClr;
                    lblValue.ForeColor = color;
                }, delegate() { RemoveAttachedEvents(); });
            }
        }

        /// <summary>
        /// Both this handler and the overrange handler write lblValue.ForeColor, so whichever event
        /// came last decides the colour.
        /// </summary>
        private void _Controller_OnTargetArrivalChanged(BaseChannel ch, Boolean isArrival)
        {
            UIHelper.UIThread(lblValue, delegate()
            {
                var color = isArrival ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr;
                lblValue.ForeColor = color;
            }, delegate() { RemoveAttachedEvents(); });
        }

        /// <summary>
        /// Only a change to offline is acted on. A change back online does nothing here; the sensor
        /// name returns through controller_OnReferenceChanged.
        /// </summary>
        private void OnPRTOnlineChanged(ExternalReferenceChannel ch, bool isOnline)
        {
            UIHelper.UIThread(this, delegate()
            {
                // warning to  controller  olso disconnection..(ATC_Msg_Controller_ExtRefToIntRef)
                if (!isOnline)
                {
                    // The warning is modal, so the image and name are refreshed only after the
                    // user closes it.
                    IMessageBox.Show(StringsManager.GetString("ATC_Msg_Controller_ExtRefToIntRef"), StringsManager.GetString("ATC_ExSensor_Msg_Title"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    //-- To protect exceptions in rare cases --//
                    if (this.Controller != null)
                    {
                        // Shows whatever reference image the controller now reports and drops the
                        // external sensor name.
                        this.lblOptions.Image = this.Controller.RefImage;
                        this.lblRefSensorName.Text = string.Empty;
                    }
                }
            }, delegate() { RemoveAttachedEvents(); });
        }

        private void controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            UIHelper.UIThread(this, delegate()
            {
                // Reads the furnace status from the sender rather than from the passed
                // ControlStatus.
                this.btnControlStatus.Status = sender.StatusFurnace;
            }, delegate() { RemoveAttachedEvents(); });
        }

        private void btnControlStatus_Click(object sender, EventArgs e)
        {
            if (!_EntryFlag)
            {
                _EntryFlag = true;
                var state = false;
                // Any status other than Measure switches to measuring; Measure switches back to
                // control.
                if (controller.Status != ControlStatus.Measure)
                {
                    state = controller.SetMeasure();
                }
                else
                {
                    state = controller.SetControl();
                }

                if(!state)
                    Sound.Error();
                // Cleared after the call returns, so later taps are handled again.
                _EntryFlag = false;
            }
        }

        /// <summary>
        /// Paints into an off-screen bitmap, then copies it in one draw. It fills the background
        /// and draws top and bottom border lines; base.OnPaint is not called, so the Paint event is
        /// not raised. With Height 180 and BorderWidth 2, the bottom line lies at y 178.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap bmp = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(bmp);

            g.Clear(BackColor);

            Pen pen = new Pen(BorderColor, BorderWidth);
            g.DrawLine(pen, 0, 0, Width, 0);
            g.DrawLine(pen, 0, Height - BorderWidth, Width, Height - BorderWidth);
            pen.Dispose();

            e.Graphics.DrawImage(bmp, 0, 0);
            g.Dispose();
            bmp.Dispose();
        }
		#region Windows Form Design
        //-------------------------------------------------------------------------------
        // Windows Form Design!
        //-------------------------------------------------------------------------------
        protected ALVENEX.Windows.Forms.ucNumericLabel lblValue;
        protected ALVENEX.Windows.Forms.ucLabel lblUnit;
		internal ALVENEX.Windows.Forms.ucLabel lblOptions;
		internal ALVENEX.Windows.Forms.ucLabel lblSetPoint;
		internal ALVENEX.UI.Components.ucProgressFanButton btnControlStatus;
        internal ALVENEX.Windows.Forms.ucLabel lblRefSensorName;
        internal ALVENEX.Windows.Forms.ucLabel lblTime;
        /// <summary>
        /// Never assigned by InitializeComponent, so the null check in Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the fixed layout for a 538 by 180 control; lblValue and lblSetPoint share the
        /// setpoint tap handler, and btnControlStatus drives the measure/control toggle.
        /// </summary>
        private void InitializeComponent() 
        {
            this.lblValue = new ALVENEX.Windows.Forms.ucNumericLabel();
            this.lblUnit = new ALVENEX.Windows.Forms.ucLabel();
            this.lblOptions = new ALVENEX.Windows.Forms.ucLabel();
            this.lblSetPoint = new ALVENEX.Windows.Forms.ucLabel();
            this.btnControlStatus = new ALVENEX.UI.Components.ucProgressFanButton();
            this.lblRefSensorName = new ALVENEX.Windows.Forms.ucLabel();
            this.lblTime = new ALVENEX.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // lblValue
            // 
            this.lblValue.Alignment = ALVENEX.Windows.Forms.Alignment.TopRight;
            this.lblValue.Font = new System.Drawing.Font("Arial", 46F, System.Drawing.FontStyle.Bold);
            this.lblValue.Location = new System.Drawing.Point(109, 66);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(220, 60);
            this.lblValue.TabIndex = 16;
            this.lblValue.Text = "------";
            this.lblValue.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            this.lblValue.Tapped += new System.EventHandler(this.lblSetPoint_Click);
            // 
            // lblUnit
            // 
            this.lblUnit.Alignment = ALVENEX.Windows.Forms.Alignment.TopLeft;
            this.lblUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
            this.lblUnit.Location = new System.Drawing.Point(334, 65);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(60, 40);
            this.lblUnit.TabIndex = 15;
            this.lblUnit.Text = "Unit";
            this.lblUnit.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblOptions
            // 
            this.lblOptions.Alignment = ALVENEX.Windows.Forms.Alignment.TopLeft;
            this.lblOptions.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblOptions.Location = new System.Drawing.Point(2, 1);
            this.lblOptions.Name = "lblOptions";
            this.lblOptions.Size = new System.Drawing.Size(50, 30);
            this.lblOptions.TabIndex = 18;
            this.lblOptions.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // lblSetPoint
            // 
            this.lblSetPoint.Alignment = ALVENEX.Windows.Forms.Alignment.TopLeft;
            this.lblSetPoint.Location = new System.Drawing.Point(53, 1);
            this.lblSetPoint.Name = "lblSetPoint";
            this.lblSetPoint.Size = new System.Drawing.Size(150, 30);
            this.lblSetPoint.TabIndex = 17;
            this.lblSetPoint.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            this.lblSetPoint.Tapped += new System.EventHandler(this.lblSetPoint_Click);
            // 
            // btnControlStatus
            // 
            this.btnControlStatus.BackColor = System.Drawing.Color.Black;
            this.btnControlStatus.FanSpeed = 0D;
            this.btnControlStatus.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnControlStatus.Location = new System.Drawing.Point(449, 61);
            this.btnControlStatus.Name = "btnControlStatus";
            this.btnControlStatus.Progress = 0D;
            this.btnControlStatus.TabIndex = 19;
            this.btnControlStatus.Text = "ucProgressButton1";
            this.btnControlStatus.TransParent = true;
            this.btnControlStatus.Tapped += new System.EventHandler(this.btnControlStatus_Click);
            // 
            // lblRefSensorName
            // 
            this.lblRefSensorName.Alignment = ALVENEX.Windows.Forms.Alignment.TopRight;
            this.lblRefSensorName.IsEllipsis = true;
            this.lblRefSensorName.Location = new System.Drawing.Point(355, 1);
            this.lblRefSensorName.Name = "lblRefSensorName";
            this.lblRefSensorName.Size = new System.Drawing.Size(180, 30);
            this.lblRefSensorName.TabIndex = 20;
            this.lblRefSensorName.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.ImageBeforeText;
            // 
            // lblTime
            // 
            this.lblTime.Alignment = ALVENEX.Windows.Forms.Alignment.TopLeft;
            this.lblTime.Location = new System.Drawing.Point(334, 106);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(90, 20);
            this.lblTime.TabIndex = 21;
            this.lblTime.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // ucSensorTrimRefChannelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblOptions);
            this.Controls.Add(this.lblSetPoint);
            this.Controls.Add(this.btnControlStatus);
            this.Controls.Add(this.lblRefSensorName);
            this.Controls.Add(this.lblTime);
            this.Name = "ucSensorTrimRefChannelControl";
            this.Size = new System.Drawing.Size(538, 180);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
