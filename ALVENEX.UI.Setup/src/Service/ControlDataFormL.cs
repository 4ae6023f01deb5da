/*
 * Service screen that shows a tank controller's live readings and lets a technician drive its
 * outputs either directly (Manual) or through a setpoint and slew rate (Auto). The constructor
 * builds the controls, fills the set-point labels from a zeroed TankManualParam and subscribes to
 * four controller events, and closing the form unsubscribes them. Each controller event marshals
 * its label, image or colour change to the UI thread, but only while no tap handler holds
 * _EntryFlag. Tap handlers open modal numeric dialogs and store the result in param, targetValue
 * or slewRatePerMinite. They send it through SetManualControl or SetTargetValue when the status is
 * not Measure, and btn_StartStop either calls SetMeasure or sends the stored values for the mode
 * lblManualSet names, depending on the status.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using ALVENEX.Core;
using ALVENEX.Windows.Forms;
using ALVENEX.UI.Base;
using ALVENEX.UI.Components;
using ALVENEX.Resources;
using ALVENEX.Module.Controller;
using SelreFen.OS;
using SelreFen.Conversion;
using ALVENEX.UI.Setup.Service.Update.Diagnosis;

namespace ALVENEX.UI.Setup.Service
{
    /// <summary>
    /// 维修手动界面1
    /// </summary>
    public class ControlDataFormL : ucForm
    {

        /// <summary>
        /// This field and Controller.Entity are used interchangeably for the same controller.
        /// </summary>
        private Controller controller = Controller.Entity;
        /// <summary>
        /// Decimals for temperature readouts. Set-points and PWM values use _paramDecimals.
        /// </summary>
        private int _temDecimals = 3;
        /// <summary>
        /// Also used for the cooling fan speed readout and for the slew rate shown in lblSlewRate
        /// and lblSlewRateC.
        /// </summary>
        private int _paramDecimals = 2;
        /// <summary>
        /// Holds all seven outputs that SetManualControl receives. Each Manual-mode edit changes
        /// one field and then the whole set is sent again, so the other six values come from this
        /// object.
        /// </summary>
        private TankManualParam param;
        /// <summary>
        /// Changed only when the setpoint dialog closes with OK. Until then it stays 0, and that 0
        /// is what SetTargetValue receives from the slew-rate tap or the start button.
        /// </summary>
        private double targetValue = 0;
        /// <summary>
        /// Kept per minute as the technician enters it. Every SetTargetValue call divides it by 60.
        /// </summary>
        private double slewRatePerMinite = 0;

        private long tickCounter = 0;

        /// <summary>
        /// Set while a tap handler has a dialog open or is changing the mode. Live, status, arrival
        /// and target events skip their UI updates until it is cleared, and a second tap is
        /// ignored.
        /// </summary>
        private bool _EntryFlag = false;
        /// <summary>
        /// Set by the dialog paths and cleared by the next OnPVValueChanged event after its 2000 ms
        /// sleep, so a burst of dialogs still causes only one pause.
        /// </summary>
        private bool _NeedWait = false;

        #region 构造函数
        /// <summary>
        /// InitializeComponent must run first because Init writes to the labels it creates. Events
        /// are registered last, so no controller event can reach a label before Init has set it.
        /// </summary>
        public ControlDataFormL()
        {
            InitializeComponent();
            this.SuspendLayout();
            Init();
            RegisterEvents(true);
            this.ResumeLayout(false);
        }
        #endregion

        #region private method
        /// <summary>
        /// Replaces the designer's placeholder "1.00" texts with the real zero values and puts the
        /// Manual/Auto enable states in line with the label text.
        /// </summary>
        private void Init()
        {
            // All seven outputs start at 0, so the set-point labels show zeros until the
            // technician edits them.
            param = new TankManualParam(0, 0, 0, 0, 0, 0, 0);

            this.lblHeatBoardSet.HeadText = TextConverter.Format(param.ExtHeatingOutput, _paramDecimals);
            this.lblHeatStickSet.HeadText = TextConverter.Format(param.IntHeatingOutput, _paramDecimals);
            this.lblMixMotorRateSet.HeadText = TextConverter.Format(param.PropellerSpeed, _paramDecimals);
            this.lblMainFanSet.HeadText = TextConverter.Format(param.FanSpeed, _paramDecimals);
            this.lblCompressorSet.HeadText = TextConverter.Format(param.CompressorFrequency, _paramDecimals);
            this.lblPV.Font = ThemesManager.Theme.PVSmallFont;

            this.lblManualSet.HeadText = "Manual";
            lblCompressorSet.Enabled = lblMainFanSet.Enabled = lblMixMotorRateSet.Enabled = lblHeatStickSet.Enabled = lblHeatBoardSet.Enabled = true;
            // The screen opens in Manual mode, matching lblManualSet's text set just above.
            lblSlewRate.Enabled = lblSVSet.Enabled = false;
        }
        #endregion

        #region override
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);      

        }

        #endregion

        #region event method
        /// <summary>
        /// Called with true only from the constructor and with false only from the Closing handler.
        /// The flag picks between attaching and detaching the same four handlers.
        /// </summary>
        private void RegisterEvents(bool bRegister)
        {
            if (bRegister)
            {
                // Removing before adding keeps each handler attached once, even if
                // RegisterEvents(true) runs more than once.
                Controller.Entity.OnPVValueChanged -= Controller_OnPVValueChanged;
                Controller.Entity.OnPVValueChanged += Controller_OnPVValueChanged;

                this.controller.OnControllingStatusChanged -= controller_OnControllingStatusChanged;
                this.controller.OnControllingStatusChanged += controller_OnControllingStatusChanged;

                this.controller.OnTargetArrivalChanged -= controller_OnTargetArrivalChanged;
                this.controller.OnTargetArrivalChanged += controller_OnTargetArrivalChanged;

                this.controller.OnTargetValueChanged -= controller_OnTargetValueChanged;
                this.controller.OnTargetValueChanged += controller_OnTargetValueChanged;

            }
            else
            {
                Controller.Entity.OnPVValueChanged -= Controller_OnPVValueChanged;
                this.controller.OnControllingStatusChanged -= controller_OnControllingStatusChanged;
                this.controller.OnTargetArrivalChanged -= controller_OnTargetArrivalChanged;
                this.controller.OnTargetValueChanged -= controller_OnTargetValueChanged;           
            }
        }

        /// <summary>
        /// The ch and value arguments are not read. Every label is filled from controller.Livedata
        /// inside the UI callback, so it shows whatever the controller holds when the callback
        /// runs.
        /// </summary>
        void Controller_OnPVValueChanged(ALVENEX.Core.Module.IChannel ch, params double[] value)
        {
            // The first live event after a value or setpoint dialog blocks the thread raising
            // OnPVValueChanged for 2000 ms before labels update again. Both ShowNumericBox(title,
            // lrv, urv, currentValue) and lblSVSet_Tapped set the flag, even when the dialog is
            // cancelled.
            if (_NeedWait) { System.Threading.Thread.Sleep(2000); _NeedWait = false; }
            // While a tap handler holds _EntryFlag the whole update is dropped, not queued. The
            // labels catch up with the next event after the flag clears.
            if (!_EntryFlag)
            {
                this.UIThread(() =>
                {
                    LiveData livedata = controller.Livedata;

                    // Decimals vary by reading. Board raw temperature, AC/DC values and compressor
                    // outlet temperature use 1, speeds of the propeller and main fan use 0, and
                    // temperatures read through _temDecimals use 3.
                    lblHeatBoardTempRaw.HeadSecondRowText = string.Format("{0}℃", livedata.BoardCurrentTemperatureRaw.Format(1, false));
                    lblHeatBoardPower.HeadSecondRowText = string.Format("pwm:{0}", livedata.ExtHeatingPwm.Format(_paramDecimals, false));
                    lblPropellerFanRate.HeadSecondRowText = string.Format("{0}rpm", livedata.BlenderCoolingFanSpeed.Format(_paramDecimals, false));
                    lblPropellerRate.HeadSecondRowText = string.Format("{0}rpm", livedata.BlenderCurrentSpeed.Format(0, false));

                    lblKcoupleTemp.HeadSecondRowText = string.Format("{0}℃", livedata.KcoupleTemperature.Format(_temDecimals, false));
                    lblTankTemp.HeadSecondRowText = string.Format("{0}℃", livedata.CurrentTemperatureRaw.Format(_temDecimals, false));
                    lblHeatStickPower.HeadSecondRowText = string.Format("pwm:{0}", livedata.IntHeatingPwm.Format(_paramDecimals, false));
                    // One label carries both supplies: the AC voltage, frequency and current go in
                    // the first row and the DC voltage and current in the second.
                    lblACDC.HeadText = string.Format("AC:{0}V/{1}Hz/{2}A", livedata.AcVoltage.Format(1, false), livedata.AcFrequency.Format(1, false), livedata.AcCurrent.Format(1, false));
                    lblACDC.HeadSecondRowText = string.Format("DC:{0}V/{1}A", livedata.DcVoltage.Format(1, false), livedata.DcCurrent.Format(1, false));
                    lblTA.HeadText = string.Format("{0}℃", livedata.EnvironmentTemperature.Format(_temDecimals, false));
                    lblPreHeating.HeadSecondRowText = string.Format("pwm:{0}", livedata.HeatingPiecePwm.Format(_paramDecimals, false));
                    // lblOutPressure shows the compressor outlet temperature, with a ℃ suffix.
                    lblOutPressure.HeadSecondRowText = string.Format("{0}℃", livedata.CompressorOutTemperature.Format(1, false));
                    lblCompressorTemp.HeadText = string.Format("{0}℃", livedata.CompressorBodyTemperature.Format(_temDecimals, false));
                    lblMainFanRate.HeadText = string.Format("{0}rpm", livedata.MainFanSpeed.Format(0, false));

                    lblPV.TailText = controller.IntRefTemperatureText;
                    // CurrentSlewRate is per second and is shown per minute. For example, 0.05
                    // becomes "3.00℃/min".
                    lblSlewRateC.HeadText = string.Format("控温速率:{0}℃/min", (livedata.CurrentSlewRate * 60).Format(_paramDecimals, false));
                }, () =>
                {
                    // Second callback given to UIThread. It removes only the live-data handler,
                    // and nothing in this form attaches it again, since RegisterEvents(true) runs
                    // only in the constructor.
                    Controller.Entity.OnPVValueChanged -= Controller_OnPVValueChanged;
                });
            }
        }

        /// <summary>
        /// The status argument is not read. The branch uses sender.Status, which is read again
        /// inside the UI callback.
        /// </summary>
        void controller_OnControllingStatusChanged(Controller sender, ControlStatus status)
        {
            if (!_EntryFlag)
            {
                this.UIThread(() =>
                {
                    // The mode toggle is locked whenever the controller is not stopped, so Manual
                    // and Auto cannot be switched during a run.
                    if (sender.Status != ControlStatus.Measure)
                    {
                        this.btn_StartStop.Image = ImagesManager.Stop;
                        this.lblManualSet.Enabled = false;
                    }
                    else
                    {
                        this.btn_StartStop.Image = ImagesManager.Start;
                        this.lblManualSet.Enabled = true;
                    }
                });
            }
        }

        /// <summary>
        /// isArrival true gives the stable colour and a sound, and false gives the highlight colour
        /// with no sound.
        /// </summary>
        void controller_OnTargetArrivalChanged(ALVENEX.Core.Module.BaseChannel ch, bool isArrival)
        {
            if (!_EntryFlag)
            {
                // The prompt sounds on the thread that raised the event, before the colour change
                // is marshalled to the UI.
                if (isArrival) ALVENEX.Core.Sound.Prompt();

                this.UIThread(() =>
                {
                    lblPV.ForeColor = isArrival ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr;
                });
            }
        }

        void controller_OnTargetValueChanged(ALVENEX.Core.Module.IChannel ch, double target)
        {
            if (!_EntryFlag)
            {
                this.UIThread(() =>
                {
                    // Overwrites the SV text set locally in lblSVSet_Tapped with the controller's
                    // own formatted target.
                    lblSVSet.TailText = controller.TargetValueText;
                });
            }
        }

        /// <summary>
        /// Shared by the five blue set-point labels. The flag stays set for the whole modal dialog
        /// and the send, so a second tap during that time does nothing and live updates are
        /// skipped.
        /// </summary>
        private void ManualControlParams_Tapped(object sender, EventArgs e)
        {
            if (!_EntryFlag)
            {
                _EntryFlag = true;
                ucFlexibleLable lbl = (ucFlexibleLable)sender;
                // Matches on the control's Name string, so these cases must equal the designer
                // Name values. A sender with any other name changes nothing.
                switch (lbl.Name)
                {
                    case "lblHeatBoardSet":
                        // Allowed range is 0.00 to 1.00. On cancel the old value comes back, and
                        // ExecuteControlParams still resends the unchanged set.
                        param.ExtHeatingOutput = ShowNumericBox(StringsManager.GetString("ALVENEX_Controller_ExtHeatPwm"), 0.00f, 1.00f, param.ExtHeatingOutput);
                        lblHeatBoardSet.HeadText = TextConverter.Format(param.ExtHeatingOutput, _paramDecimals);
                        // The bool result is not used here. On failure ExecuteControlParams has
                        // already played the error sound, and param keeps the new value anyway.
                        ExecuteControlParams();
                        break;
                    case "lblHeatStickSet":
                        param.IntHeatingOutput = ShowNumericBox(StringsManager.GetString("ALVENEX_Controller_IntHeatPwm"), 0.00f, 1.00f, param.IntHeatingOutput);
                        lblHeatStickSet.HeadText = TextConverter.Format(param.IntHeatingOutput, _paramDecimals);
                        ExecuteControlParams();
                        break;
                    case "lblMixMotorRateSet":
                        param.PropellerSpeed = ShowNumericBox(StringsManager.GetString("ALVENEX_Controller_PropellerRate"), 0.00f, 1.00f, param.PropellerSpeed);
                        lblMixMotorRateSet.HeadText = TextConverter.Format(param.PropellerSpeed, _paramDecimals);
                        ExecuteControlParams();
                        break;
                    case "lblCompressorSet":
                        param.CompressorFrequency = ShowNumericBox(StringsManager.GetString("ALVENEX_Controller_CompressorFrequency"), 0.00f, 1.00f, param.CompressorFrequency);
                        lblCompressorSet.HeadText = TextConverter.Format(param.CompressorFrequency, _paramDecimals);
                        ExecuteControlParams();
                        break;
                    case "lblMainFanSet":
                        param.FanSpeed = ShowNumericBox(StringsManager.GetString("ALVENEX_Controller_MainFanSpeed"), 0.00f, 1.00f, param.FanSpeed);
                        lblMainFanSet.HeadText = TextConverter.Format(param.FanSpeed, _paramDecimals);
                        ExecuteControlParams();
                        break;
                }
                _EntryFlag = false;
            }
        }

        /// <summary>
        /// Only the label text and which labels are enabled change. Nothing is sent to the
        /// controller, so a mode switch takes effect at the next start or the next edit.
        /// </summary>
        private void btn_ManualControl_Tapped(object sender, EventArgs e)
        {
            if (!_EntryFlag)
            {
                _EntryFlag = true;
                // The mode is held only in this label's text. btn_StartStop_Tapped compares the
                // same "Manual" literal, so both places must change together.
                if (lblManualSet.HeadText == "Manual")
                {
                    lblManualSet.HeadText = "Auto";
                    // Auto mode: the five output set-points are locked and only SV and slew rate
                    // can be edited. Manual mode is the reverse.
                    lblCompressorSet.Enabled = lblMainFanSet.Enabled = lblMixMotorRateSet.Enabled = lblHeatStickSet.Enabled = lblHeatBoardSet.Enabled = false;
                    lblSlewRate.Enabled = lblSVSet.Enabled = true;
                }
                else
                {
                    lblManualSet.HeadText = "Manual";
                    lblCompressorSet.Enabled = lblMainFanSet.Enabled = lblMixMotorRateSet.Enabled = lblHeatStickSet.Enabled = lblHeatBoardSet.Enabled = true;
                    lblSlewRate.Enabled = lblSVSet.Enabled = false;
                }
                _EntryFlag = false;
            }
        }


        /// <summary>
        /// The log line is written before the status check, so it appears even when nothing is
        /// sent. Only the five values edited on this form are logged.
        /// </summary>
        private bool ExecuteControlParams()
        {
            SelreFen.IO.Log.LogHelper.WriteInfo(typeof(ControlDataFormL), string.Format("-------下发参数：外加热:{0},内加热：{1}，搅拌电机转速：{2}，风扇转速：{3},压缩机频率：{4}，",
                param.ExtHeatingOutput, param.IntHeatingOutput, param.PropellerSpeed, param.FanSpeed, param.CompressorFrequency));

            // Outputs are sent only while control is running. When stopped, the values stay in
            // param and are sent by btn_StartStop_Tapped, and this returns true.
            if (controller.Status != ControlStatus.Measure)
            {
                // BlowerSpeed and HeatingPiecePwm are never edited on this form, so they keep the
                // values given to the TankManualParam constructor in Init.
                bool ret= controller.SetManualControl(param.ExtHeatingOutput, param.IntHeatingOutput,
                          param.PropellerSpeed,
                          param.BlowerSpeed, param.FanSpeed,
                          param.CompressorFrequency, param.HeatingPiecePwm);
                if (!ret)
                {
                    Sound.Error();
                }
                return ret;
            }
            return true;
        }

        /// <summary>
        /// Wired to the form's Closing event in InitializeComponent.
        /// </summary>
        private void ControllerDataHighForm_Closing(object sender, CancelEventArgs e)
        {
            // The controller keeps references to these handlers until they are removed here, which
            // would keep a closed form receiving events.
            RegisterEvents(false);
        }

        /// <summary>
        /// Same as the overload below, except that it applies a text style and does not set
        /// _NeedWait. Values are entered with 4 decimals, and cancel returns currentValue.
        /// </summary>
        private double ShowNumericBox(string title, float lrv, float urv, double currentValue, TextStyle textStyle)
        {
            // The default makes a cancelled dialog return currentValue, so callers can always
            // assign the result back to the field they passed in.
            double val = currentValue;
            using (NumericBox numericBox = new NumericBox())
            {
                numericBox.Style = textStyle;
                numericBox.Title = title;
                numericBox.LowLimit = lrv;
                numericBox.HighLimit = urv;
                numericBox.Value = currentValue;
                numericBox.Decimals = 4;
                // The range hint is built from the float limits. For example, lrv 0 and urv 10
                // give "(0~10)".
                numericBox.Message = string.Format("({0}~{1})", lrv, urv);
                if (numericBox.ShowDialog() == DialogResult.OK)
                {
                    val = numericBox.Value;
                }
            }

            return val;
        }

        /// <summary>
        /// Used by the five output labels and by the slew rate. The dialog clamps entry to lrv
        /// through urv with 4 decimals.
        /// </summary>
        private double ShowNumericBox(string title, float lrv, float urv, double currentValue)
        {
            double val = currentValue;
            using (NumericBox numericBox = new NumericBox())
            {
                numericBox.Title = title;
                numericBox.LowLimit = lrv;
                numericBox.HighLimit = urv;
                numericBox.Value = currentValue;
                numericBox.Decimals = 4;
                numericBox.Message = string.Format("({0}~{1})", lrv, urv);
                if (numericBox.ShowDialog() == DialogResult.OK)
                {
                    val = numericBox.Value;
                }
            }
            // Set after the dialog closes whether it returned OK or not, so the next live event
            // pauses in either case.
            _NeedWait = true;
            return val;
        }

        #endregion

        /// <summary>
        /// Unlike the other tap handlers, this one neither checks nor sets _EntryFlag, so live and
        /// target events keep updating labels while the setpoint dialog is open.
        /// </summary>
        private void lblSVSet_Tapped(object sender, EventArgs e)
        {
            using (SetpointBox box = new SetpointBox())
            {
                // The dialog starts from the controller's own target, not from the targetValue
                // field. The two can differ if the target changed elsewhere.
                box.Value = controller.TargetValue;
                box.Decimals = controller.Decimals;
                // Limits are rounded to the same decimals as the entry, so the range shown in the
                // message matches what the box accepts.
                box.LowLimit = Math.Round(Controller.Entity.SetpointLower, controller.Decimals);
                box.HighLimit = Math.Round(Controller.Entity.SetpointUpper, controller.Decimals);
                box.Message = string.Format("({0} ~ {1}) {2}",
                    box.LowLimit.Format(controller.Decimals),
                    box.HighLimit.Format(controller.Decimals),
                    controller.UnitName);

                box.Title = StringsManager.GetString("ATC_SetPoint");
                // The deviation field is shown only when the semi-auto control option is on.
                box.IsDeviVisible = controller.CtrlOptions.IsSemiAutoControlOpen;
                if (box.ShowDialog() == DialogResult.OK)
                {
                    // Rounded to controller.Decimals and then stored through a float, so the value
                    // logged and shown may carry float precision rather than the exact rounded
                    // double.
                    this.targetValue = (float)Math.Round(box.Value, controller.Decimals);
                    // Casting controller to TemperatureChannel requires Controller to derive from
                    // it, or the cast throws.
                    SelreFen.IO.Log.LogHelper.WriteInfo(typeof(ControlDataFormL), string.Format("SetTemperature:{0}{1}", targetValue, ((ALVENEX.Core.Module.TemperatureChannel)controller).TemperatureUnit.Name));
                    this.lblSVSet.TailText = targetValue + ((ALVENEX.Core.Module.TemperatureChannel)controller).TemperatureUnit.Name;
                    // When the status is Measure the new setpoint is only stored.
                    // btn_StartStop_Tapped sends it later together with the slew rate.
                    if (controller.Status != ControlStatus.Measure)
                    {
                        // The slew rate is entered per minute and sent per second. For example, 6
                        // per minute is sent as 0.1.
                        if (!controller.SetTargetValue(targetValue, slewRatePerMinite / 60f))
                        {
                            Sound.Error();
                        }
                    }
                }
                _NeedWait = true;
               
            }
            // Repaints the whole form after the modal dialog closes, since its area may still hold
            // the dialog's image.
            this.Refresh(); 
        }

        /// <summary>
        /// Measure is the status in which the outputs are sent. In any other status the tap calls
        /// SetMeasure. In Measure, the values for the current mode are sent, and Stop is shown only
        /// if the controller accepts them.
        /// </summary>
        private void btn_StartStop_Tapped(object sender, EventArgs e)
        {
            if (!_EntryFlag)
            {
                _EntryFlag = true;
                if (controller.Status != ControlStatus.Measure)
                {
                    // The Start image is restored only when SetMeasure succeeds. On failure the
                    // button keeps showing Stop.
                    if (controller.SetMeasure())
                    {
                        btn_StartStop.Image = ImagesManager.Start;
                    }
                }
                else
                {
                    // Starts with whichever mode the label shows. In Manual mode all of param is
                    // sent. In Auto mode, if SV or slew rate were never set, targetValue and
                    // slewRatePerMinite are still 0 and are sent as such.
                    if (lblManualSet.HeadText == "Manual")
                    {
                        bool ret = controller.SetManualControl(param.ExtHeatingOutput, param.IntHeatingOutput,
                            param.PropellerSpeed,
                            param.BlowerSpeed, param.FanSpeed,
                            param.CompressorFrequency, param.HeatingPiecePwm);
                        if (!ret)
                        {
                            Sound.Error();
                        }
                        else
                        {
                            btn_StartStop.Image = ImagesManager.Stop;
                        }
                    }
                    else
                    {
                        // For example, targetValue 50 with slewRatePerMinite 10 sends
                        // SetTargetValue(50, 0.1667 approx.). Both values are whatever the SV and
                        // slew-rate taps last stored.
                        if (!controller.SetTargetValue(targetValue, slewRatePerMinite / 60f))
                        {
                            Sound.Error();
                        }
                        else
                        {
                            btn_StartStop.Image = ImagesManager.Stop;
                        }
                    }
                }
                _EntryFlag = false;
            }
        }

        /// <summary>
        /// Has no _EntryFlag guard. The value is kept in slewRatePerMinite even when the status is
        /// Measure and nothing is sent.
        /// </summary>
        private void lblSlewRate_Tapped(object sender, EventArgs e)
        {
            // The allowed slew rate is 0 to 10 per minute. The dialog title is taken from
            // lblMainFanSet's current text.
            slewRatePerMinite = ShowNumericBox(this.lblMainFanSet.HeadText, 0.00f, 10f, slewRatePerMinite);
            // The label shows the per-minute figure as entered. The controller receives that
            // figure divided by 60.
            lblSlewRate.TailText = TextConverter.Format(slewRatePerMinite, _paramDecimals);

            if (controller.Status != ControlStatus.Measure)
            {
                if (!controller.SetTargetValue(targetValue, slewRatePerMinite / 60f))
                {
                    Sound.Error();
                }
            }            
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer container for non-control components. It stays null unless the designer adds
        /// one, and Dispose checks for that.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer components before the base form releases its controls.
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
        /// Builds the controls and sets their placeholder texts, most of which Init or the first
        /// live event overwrites. It wires the five blue output labels to
        /// ManualControlParams_Tapped, lblManualSet to the mode toggle, lblSVSet and lblSlewRate to
        /// their own handlers, btn_StartStop to the start/stop handler, and Closing to the handler
        /// that unsubscribes controller events. Every case in ManualControlParams_Tapped depends on
        /// the Name values set here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlDataFormL));
            this.toolBar = new ucToolBar();
            this.btn_StartStop = new ucToolButton();
            this.pnlPicture = new ucPictureBox();
            this.lblHeatBoardTempRaw = new ucFlexibleLable();
            this.lblHeatBoardPower = new ucFlexibleLable();
            this.lblHeatBoardSet = new ucFlexibleLable();
            this.lblMixMotorRateSet = new ucFlexibleLable();
            this.lblHeatStickSet = new ucFlexibleLable();
            this.lblPropellerFanRate = new ucFlexibleLable();
            this.lblPropellerRate = new ucFlexibleLable();
            this.lblHeatStickPower = new ucFlexibleLable();
            this.lblTankTemp = new ucFlexibleLable();
            this.lblKcoupleTemp = new ucFlexibleLable();
            this.lblACDC = new ucFlexibleLable();
            this.lblTA = new ucFlexibleLable();
            this.lblPV = new ucFlexibleLable();
            this.ucFlexibleLable4 = new ucFlexibleLable();
            this.lblSVSet = new ucFlexibleLable();
            this.lblPreHeating = new ucFlexibleLable();
            this.lblOutPressure = new ucFlexibleLable();
            this.lblCompressorTemp = new ucFlexibleLable();
            this.lblMainFanRate = new ucFlexibleLable();
            this.lblCompressorSet = new ucFlexibleLable();
            this.lblMainFanSet = new ucFlexibleLable();
            this.lblManualSet = new ucFlexibleLable();
            this.lblCompresorRate = new ucFlexibleLable();
            this.ucTitleLabel1 = new ucTitleLabel();
            this.ucTitleLabel2 = new ucTitleLabel();
            this.ucTitleLabel3 = new ucTitleLabel();
            this.ucTitleLabel4 = new ucTitleLabel();
            this.ucTitleLabel5 = new ucTitleLabel();
            this.lblSlewRate = new ucFlexibleLable();
            this.lblSlewRateC = new ucFlexibleLable();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AutoScroll = true;
            this.toolBar.Controls.Add(this.btn_StartStop);
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.TitleButtons = TitleButtons.LeftCustomRightCustom;
            // 
            // btn_StartStop
            // 
            this.btn_StartStop.Image = ((System.Drawing.Image)(resources.GetObject("btn_StartStop.Image")));
            this.btn_StartStop.IsDownBorder = true;
            this.btn_StartStop.Location = new System.Drawing.Point(11, 394);
            this.btn_StartStop.Name = "btn_StartStop";
            this.btn_StartStop.Size = new System.Drawing.Size(80, 80);
            this.btn_StartStop.TabIndex = 11;
            this.btn_StartStop.TransParent = false;
            this.btn_StartStop.Tapped += new System.EventHandler(this.btn_StartStop_Tapped);
            // 
            // pnlPicture
            // 
            this.pnlPicture.BackColor = System.Drawing.SystemColors.ControlDarkDark;
            this.pnlPicture.Image = ((System.Drawing.Image)(resources.GetObject("pnlPicture.Image")));
            this.pnlPicture.Location = new System.Drawing.Point(12, 5);
            this.pnlPicture.Name = "pnlPicture";
            this.pnlPicture.Size = new System.Drawing.Size(523, 426);
            this.pnlPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pnlPicture.TabIndex = 1;
            // 
            // lblHeatBoardTempRaw
            // 
            this.lblHeatBoardTempRaw.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblHeatBoardTempRaw.Border = false;
            this.lblHeatBoardTempRaw.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblHeatBoardTempRaw.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblHeatBoardTempRaw.HeadSecondRowText = "1℃";
            this.lblHeatBoardTempRaw.HeadText = "均温板原始温度";
            this.lblHeatBoardTempRaw.ItemStyle = ListItemStyle.None;
            this.lblHeatBoardTempRaw.LocalizableHeadTextKeyword = "";
            this.lblHeatBoardTempRaw.Location = new System.Drawing.Point(25, 63);
            this.lblHeatBoardTempRaw.Name = "lblHeatBoardTempRaw";
            this.lblHeatBoardTempRaw.Size = new System.Drawing.Size(93, 36);
            this.lblHeatBoardTempRaw.TabIndex = 2;
            // 
            // lblHeatBoardPower
            // 
            this.lblHeatBoardPower.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblHeatBoardPower.Border = false;
            this.lblHeatBoardPower.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblHeatBoardPower.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblHeatBoardPower.HeadSecondRowText = "0.5";
            this.lblHeatBoardPower.HeadText = "加热功率";
            this.lblHeatBoardPower.ItemStyle = ListItemStyle.None;
            this.lblHeatBoardPower.LocalizableHeadTextKeyword = "";
            this.lblHeatBoardPower.Location = new System.Drawing.Point(23, 133);
            this.lblHeatBoardPower.Name = "lblHeatBoardPower";
            this.lblHeatBoardPower.Size = new System.Drawing.Size(79, 36);
            this.lblHeatBoardPower.TabIndex = 4;
            // 
            // lblHeatBoardSet
            // 
            this.lblHeatBoardSet.BackColor = System.Drawing.Color.Blue;
            this.lblHeatBoardSet.Border = false;
            this.lblHeatBoardSet.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.lblHeatBoardSet.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblHeatBoardSet.HeadText = "1.00";
            this.lblHeatBoardSet.ItemStyle = ListItemStyle.None;
            this.lblHeatBoardSet.LocalizableHeadTextKeyword = "";
            this.lblHeatBoardSet.Location = new System.Drawing.Point(56, 207);
            this.lblHeatBoardSet.Name = "lblHeatBoardSet";
            this.lblHeatBoardSet.Size = new System.Drawing.Size(127, 35);
            this.lblHeatBoardSet.TabIndex = 5;
            this.lblHeatBoardSet.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblHeatBoardSet.Tapped += new System.EventHandler(this.ManualControlParams_Tapped);
            // 
            // lblMixMotorRateSet
            // 
            this.lblMixMotorRateSet.BackColor = System.Drawing.Color.Blue;
            this.lblMixMotorRateSet.Border = false;
            this.lblMixMotorRateSet.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.lblMixMotorRateSet.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblMixMotorRateSet.HeadText = "1.00";
            this.lblMixMotorRateSet.ItemStyle = ListItemStyle.None;
            this.lblMixMotorRateSet.LocalizableHeadTextKeyword = "";
            this.lblMixMotorRateSet.Location = new System.Drawing.Point(294, 208);
            this.lblMixMotorRateSet.Name = "lblMixMotorRateSet";
            this.lblMixMotorRateSet.Size = new System.Drawing.Size(105, 35);
            this.lblMixMotorRateSet.TabIndex = 6;
            this.lblMixMotorRateSet.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblMixMotorRateSet.Tapped += new System.EventHandler(this.ManualControlParams_Tapped);
            // 
            // lblHeatStickSet
            // 
            this.lblHeatStickSet.BackColor = System.Drawing.Color.Blue;
            this.lblHeatStickSet.Border = false;
            this.lblHeatStickSet.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.lblHeatStickSet.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblHeatStickSet.HeadText = "1.00";
            this.lblHeatStickSet.ItemStyle = ListItemStyle.None;
            this.lblHeatStickSet.LocalizableHeadTextKeyword = "";
            this.lblHeatStickSet.Location = new System.Drawing.Point(425, 208);
            this.lblHeatStickSet.Name = "lblHeatStickSet";
            this.lblHeatStickSet.Size = new System.Drawing.Size(105, 35);
            this.lblHeatStickSet.TabIndex = 7;
            this.lblHeatStickSet.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblHeatStickSet.Tapped += new System.EventHandler(this.ManualControlParams_Tapped);
            // 
            // lblPropellerFanRate
            // 
            this.lblPropellerFanRate.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblPropellerFanRate.Border = false;
            this.lblPropellerFanRate.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblPropellerFanRate.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblPropellerFanRate.HeadSecondRowText = "2000rps";
            this.lblPropellerFanRate.HeadText = "散热风扇转速";
            this.lblPropellerFanRate.ItemStyle = ListItemStyle.None;
            this.lblPropellerFanRate.LocalizableHeadTextKeyword = "";
            this.lblPropellerFanRate.Location = new System.Drawing.Point(209, 182);
            this.lblPropellerFanRate.Name = "lblPropellerFanRate";
            this.lblPropellerFanRate.Size = new System.Drawing.Size(107, 39);
            this.lblPropellerFanRate.TabIndex = 8;
            // 
            // lblPropellerRate
            // 
            this.lblPropellerRate.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblPropellerRate.Border = false;
            this.lblPropellerRate.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblPropellerRate.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblPropellerRate.HeadSecondRowText = "2000rps";
            this.lblPropellerRate.HeadText = "电机转速";
            this.lblPropellerRate.ItemStyle = ListItemStyle.None;
            this.lblPropellerRate.LocalizableHeadTextKeyword = "";
            this.lblPropellerRate.Location = new System.Drawing.Point(340, 171);
            this.lblPropellerRate.Name = "lblPropellerRate";
            this.lblPropellerRate.Size = new System.Drawing.Size(80, 32);
            this.lblPropellerRate.TabIndex = 9;
            // 
            // lblHeatStickPower
            // 
            this.lblHeatStickPower.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblHeatStickPower.Border = false;
            this.lblHeatStickPower.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblHeatStickPower.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblHeatStickPower.HeadSecondRowText = "0.5";
            this.lblHeatStickPower.HeadText = "加热功率";
            this.lblHeatStickPower.ItemStyle = ListItemStyle.None;
            this.lblHeatStickPower.LocalizableHeadTextKeyword = "";
            this.lblHeatStickPower.Location = new System.Drawing.Point(447, 166);
            this.lblHeatStickPower.Name = "lblHeatStickPower";
            this.lblHeatStickPower.Size = new System.Drawing.Size(85, 39);
            this.lblHeatStickPower.TabIndex = 10;
            // 
            // lblTankTemp
            // 
            this.lblTankTemp.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblTankTemp.Border = false;
            this.lblTankTemp.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblTankTemp.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblTankTemp.HeadSecondRowText = "20℃";
            this.lblTankTemp.HeadText = "槽内温度";
            this.lblTankTemp.ItemStyle = ListItemStyle.None;
            this.lblTankTemp.LocalizableHeadTextKeyword = "";
            this.lblTankTemp.Location = new System.Drawing.Point(446, 107);
            this.lblTankTemp.Name = "lblTankTemp";
            this.lblTankTemp.Size = new System.Drawing.Size(83, 39);
            this.lblTankTemp.TabIndex = 11;
            // 
            // lblKcoupleTemp
            // 
            this.lblKcoupleTemp.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblKcoupleTemp.Border = false;
            this.lblKcoupleTemp.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblKcoupleTemp.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblKcoupleTemp.HeadSecondRowText = "℃";
            this.lblKcoupleTemp.HeadText = "超温K偶";
            this.lblKcoupleTemp.ItemStyle = ListItemStyle.None;
            this.lblKcoupleTemp.LocalizableHeadTextKeyword = "";
            this.lblKcoupleTemp.Location = new System.Drawing.Point(450, 53);
            this.lblKcoupleTemp.Name = "lblKcoupleTemp";
            this.lblKcoupleTemp.Size = new System.Drawing.Size(82, 38);
            this.lblKcoupleTemp.TabIndex = 12;
            // 
            // lblACDC
            // 
            this.lblACDC.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblACDC.Border = false;
            this.lblACDC.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblACDC.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblACDC.HeadSecondRowText = "dc54464646464444444";
            this.lblACDC.HeadText = "ac220 50  1.02";
            this.lblACDC.ItemStyle = ListItemStyle.None;
            this.lblACDC.LocalizableHeadTextKeyword = "";
            this.lblACDC.Location = new System.Drawing.Point(18, 284);
            this.lblACDC.Name = "lblACDC";
            this.lblACDC.Size = new System.Drawing.Size(159, 39);
            this.lblACDC.TabIndex = 13;
            // 
            // lblTA
            // 
            this.lblTA.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblTA.Border = false;
            this.lblTA.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblTA.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblTA.HeadSecondRowText = " ";
            this.lblTA.HeadText = "ac220 50  1.02";
            this.lblTA.ItemStyle = ListItemStyle.None;
            this.lblTA.LocalizableHeadTextKeyword = "";
            this.lblTA.Location = new System.Drawing.Point(18, 324);
            this.lblTA.Name = "lblTA";
            this.lblTA.Size = new System.Drawing.Size(159, 23);
            this.lblTA.TabIndex = 14;
            // 
            // lblPV
            // 
            this.lblPV.BackColor = System.Drawing.Color.FromArgb(192, 192, 255);
            this.lblPV.Border = false;
            this.lblPV.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblPV.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblPV.HeadText = "PV:";
            this.lblPV.ItemStyle = ListItemStyle.None;
            this.lblPV.LocalizableHeadTextKeyword = "";
            this.lblPV.Location = new System.Drawing.Point(20, 344);
            this.lblPV.Name = "lblPV";
            this.lblPV.Size = new System.Drawing.Size(170, 37);
            this.lblPV.TabIndex = 15;
            this.lblPV.TailText = "150℃";
            this.lblPV.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            // 
            // ucFlexibleLable4
            // 
            this.ucFlexibleLable4.Border = false;
            this.ucFlexibleLable4.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.ucFlexibleLable4.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.ucFlexibleLable4.HeadText = "ac220 50  1.02";
            this.ucFlexibleLable4.ItemStyle = ListItemStyle.None;
            this.ucFlexibleLable4.LocalizableHeadTextKeyword = "";
            this.ucFlexibleLable4.Location = new System.Drawing.Point(249, 242);
            this.ucFlexibleLable4.Name = "ucFlexibleLable4";
            this.ucFlexibleLable4.Size = new System.Drawing.Size(159, 25);
            this.ucFlexibleLable4.TabIndex = 16;
            // 
            // lblSVSet
            // 
            this.lblSVSet.BackColor = System.Drawing.Color.Blue;
            this.lblSVSet.Border = false;
            this.lblSVSet.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblSVSet.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lblSVSet.HeadText = "SV:";
            this.lblSVSet.ItemStyle = ListItemStyle.None;
            this.lblSVSet.LocalizableHeadTextKeyword = "";
            this.lblSVSet.Location = new System.Drawing.Point(20, 387);
            this.lblSVSet.Name = "lblSVSet";
            this.lblSVSet.Size = new System.Drawing.Size(170, 37);
            this.lblSVSet.TabIndex = 17;
            this.lblSVSet.TailText = "130℃";
            this.lblSVSet.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblSVSet.Tapped += new System.EventHandler(this.lblSVSet_Tapped);
            // 
            // lblPreHeating
            // 
            this.lblPreHeating.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblPreHeating.Border = false;
            this.lblPreHeating.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblPreHeating.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblPreHeating.HeadSecondRowText = "pwm:0";
            this.lblPreHeating.HeadText = "预热";
            this.lblPreHeating.ItemStyle = ListItemStyle.None;
            this.lblPreHeating.LocalizableHeadTextKeyword = "";
            this.lblPreHeating.Location = new System.Drawing.Point(207, 289);
            this.lblPreHeating.Name = "lblPreHeating";
            this.lblPreHeating.Size = new System.Drawing.Size(107, 59);
            this.lblPreHeating.TabIndex = 19;
            // 
            // lblOutPressure
            // 
            this.lblOutPressure.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblOutPressure.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.lblOutPressure.HeadSecondRowText = "25℃";
            this.lblOutPressure.HeadText = "排气";
            this.lblOutPressure.LocalizableHeadTextKeyword = "";
            this.lblOutPressure.Location = new System.Drawing.Point(208, 354);
            this.lblOutPressure.Name = "lblOutPressure";
            this.lblOutPressure.Size = new System.Drawing.Size(107, 59);
            this.lblOutPressure.TabIndex = 44;
            // 
            // lblCompressorTemp
            // 
            this.lblCompressorTemp.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblCompressorTemp.Border = false;
            this.lblCompressorTemp.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblCompressorTemp.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblCompressorTemp.HeadText = "100";
            this.lblCompressorTemp.ItemStyle = ListItemStyle.None;
            this.lblCompressorTemp.LocalizableHeadTextKeyword = "";
            this.lblCompressorTemp.Location = new System.Drawing.Point(331, 262);
            this.lblCompressorTemp.Name = "lblCompressorTemp";
            this.lblCompressorTemp.Size = new System.Drawing.Size(91, 25);
            this.lblCompressorTemp.TabIndex = 23;
            // 
            // lblMainFanRate
            // 
            this.lblMainFanRate.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblMainFanRate.Border = false;
            this.lblMainFanRate.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblMainFanRate.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblMainFanRate.HeadText = "4000 rpm";
            this.lblMainFanRate.ItemStyle = ListItemStyle.None;
            this.lblMainFanRate.LocalizableHeadTextKeyword = "";
            this.lblMainFanRate.Location = new System.Drawing.Point(445, 364);
            this.lblMainFanRate.Name = "lblMainFanRate";
            this.lblMainFanRate.Size = new System.Drawing.Size(87, 25);
            this.lblMainFanRate.TabIndex = 24;
            // 
            // lblCompressorSet
            // 
            this.lblCompressorSet.BackColor = System.Drawing.Color.Blue;
            this.lblCompressorSet.Border = false;
            this.lblCompressorSet.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.lblCompressorSet.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblCompressorSet.HeadText = "1.00";
            this.lblCompressorSet.ItemStyle = ListItemStyle.None;
            this.lblCompressorSet.LocalizableHeadTextKeyword = "";
            this.lblCompressorSet.Location = new System.Drawing.Point(320, 391);
            this.lblCompressorSet.Name = "lblCompressorSet";
            this.lblCompressorSet.Size = new System.Drawing.Size(103, 35);
            this.lblCompressorSet.TabIndex = 25;
            this.lblCompressorSet.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblCompressorSet.Tapped += new System.EventHandler(this.ManualControlParams_Tapped);
            // 
            // lblMainFanSet
            // 
            this.lblMainFanSet.BackColor = System.Drawing.Color.Blue;
            this.lblMainFanSet.Border = false;
            this.lblMainFanSet.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Regular);
            this.lblMainFanSet.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblMainFanSet.HeadText = "1.00";
            this.lblMainFanSet.ItemStyle = ListItemStyle.None;
            this.lblMainFanSet.LocalizableHeadTextKeyword = "";
            this.lblMainFanSet.Location = new System.Drawing.Point(435, 391);
            this.lblMainFanSet.Name = "lblMainFanSet";
            this.lblMainFanSet.Size = new System.Drawing.Size(95, 35);
            this.lblMainFanSet.TabIndex = 26;
            this.lblMainFanSet.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblMainFanSet.Tapped += new System.EventHandler(this.ManualControlParams_Tapped);
            // 
            // lblManualSet
            // 
            this.lblManualSet.BackColor = System.Drawing.Color.Blue;
            this.lblManualSet.Border = false;
            this.lblManualSet.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblManualSet.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lblManualSet.HeadText = "Manual";
            this.lblManualSet.ItemStyle = ListItemStyle.None;
            this.lblManualSet.LocalizableHeadTextKeyword = "";
            this.lblManualSet.Location = new System.Drawing.Point(371, 435);
            this.lblManualSet.Name = "lblManualSet";
            this.lblManualSet.Size = new System.Drawing.Size(159, 37);
            this.lblManualSet.TabIndex = 27;
            this.lblManualSet.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblManualSet.Tapped += new System.EventHandler(this.btn_ManualControl_Tapped);
            // 
            // lblCompresorRate
            // 
            this.lblCompresorRate.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblCompresorRate.Border = false;
            this.lblCompresorRate.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblCompresorRate.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblCompresorRate.HeadText = "4000 rpm";
            this.lblCompresorRate.ItemStyle = ListItemStyle.None;
            this.lblCompresorRate.LocalizableHeadTextKeyword = "";
            this.lblCompresorRate.Location = new System.Drawing.Point(332, 363);
            this.lblCompresorRate.Name = "lblCompresorRate";
            this.lblCompresorRate.Size = new System.Drawing.Size(87, 25);
            this.lblCompresorRate.TabIndex = 28;
            // 
            // ucTitleLabel1
            // 
            this.ucTitleLabel1.BackColor = System.Drawing.SystemColors.ControlText;
            this.ucTitleLabel1.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.ucTitleLabel1.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ucTitleLabel1.HeadText = "均温板";
            this.ucTitleLabel1.LocalizableHeadTextKeyword = "";
            this.ucTitleLabel1.Location = new System.Drawing.Point(18, 12);
            this.ucTitleLabel1.Name = "ucTitleLabel1";
            this.ucTitleLabel1.Size = new System.Drawing.Size(90, 20);
            this.ucTitleLabel1.TabIndex = 31;
            this.ucTitleLabel1.Text = "ucTitleLabel1";
            // 
            // ucTitleLabel2
            // 
            this.ucTitleLabel2.BackColor = System.Drawing.SystemColors.ControlText;
            this.ucTitleLabel2.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.ucTitleLabel2.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ucTitleLabel2.HeadText = "搅拌区";
            this.ucTitleLabel2.LocalizableHeadTextKeyword = "";
            this.ucTitleLabel2.Location = new System.Drawing.Point(210, 12);
            this.ucTitleLabel2.Name = "ucTitleLabel2";
            this.ucTitleLabel2.Size = new System.Drawing.Size(90, 20);
            this.ucTitleLabel2.TabIndex = 32;
            this.ucTitleLabel2.Text = "ucTitleLabel2";
            // 
            // ucTitleLabel3
            // 
            this.ucTitleLabel3.BackColor = System.Drawing.SystemColors.ControlText;
            this.ucTitleLabel3.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.ucTitleLabel3.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ucTitleLabel3.HeadText = "压缩机";
            this.ucTitleLabel3.LocalizableHeadTextKeyword = "";
            this.ucTitleLabel3.Location = new System.Drawing.Point(209, 259);
            this.ucTitleLabel3.Name = "ucTitleLabel3";
            this.ucTitleLabel3.Size = new System.Drawing.Size(90, 20);
            this.ucTitleLabel3.TabIndex = 33;
            this.ucTitleLabel3.Text = "ucTitleLabel3";
            // 
            // ucTitleLabel4
            // 
            this.ucTitleLabel4.BackColor = System.Drawing.SystemColors.ControlText;
            this.ucTitleLabel4.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.ucTitleLabel4.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ucTitleLabel4.HeadText = "主风扇";
            this.ucTitleLabel4.LocalizableHeadTextKeyword = "";
            this.ucTitleLabel4.Location = new System.Drawing.Point(437, 260);
            this.ucTitleLabel4.Name = "ucTitleLabel4";
            this.ucTitleLabel4.Size = new System.Drawing.Size(90, 20);
            this.ucTitleLabel4.TabIndex = 34;
            this.ucTitleLabel4.Text = "ucTitleLabel4";
            // 
            // ucTitleLabel5
            // 
            this.ucTitleLabel5.BackColor = System.Drawing.SystemColors.ControlText;
            this.ucTitleLabel5.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.ucTitleLabel5.ForeColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.ucTitleLabel5.HeadText = "系统";
            this.ucTitleLabel5.LocalizableHeadTextKeyword = "";
            this.ucTitleLabel5.Location = new System.Drawing.Point(18, 259);
            this.ucTitleLabel5.Name = "ucTitleLabel5";
            this.ucTitleLabel5.Size = new System.Drawing.Size(147, 20);
            this.ucTitleLabel5.TabIndex = 35;
            this.ucTitleLabel5.Text = "ucTitleLabel5";
            // 
            // lblSlewRate
            // 
            this.lblSlewRate.BackColor = System.Drawing.Color.Blue;
            this.lblSlewRate.Border = false;
            this.lblSlewRate.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblSlewRate.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lblSlewRate.HeadText = "Slewrate:";
            this.lblSlewRate.ItemStyle = ListItemStyle.None;
            this.lblSlewRate.LocalizableHeadTextKeyword = "";
            this.lblSlewRate.Location = new System.Drawing.Point(20, 435);
            this.lblSlewRate.Name = "lblSlewRate";
            this.lblSlewRate.Size = new System.Drawing.Size(170, 37);
            this.lblSlewRate.TabIndex = 40;
            this.lblSlewRate.TailText = "130℃";
            this.lblSlewRate.TextFont = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold);
            this.lblSlewRate.Tapped += new System.EventHandler(this.lblSlewRate_Tapped);
            // 
            // lblSlewRateC
            // 
            this.lblSlewRateC.BackColor = System.Drawing.SystemColors.ControlText;
            this.lblSlewRateC.Border = false;
            this.lblSlewRateC.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblSlewRateC.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblSlewRateC.HeadText = "控温速率:10℃/min";
            this.lblSlewRateC.ItemStyle = ListItemStyle.None;
            this.lblSlewRateC.LocalizableHeadTextKeyword = "";
            this.lblSlewRateC.Location = new System.Drawing.Point(383, 12);
            this.lblSlewRateC.Name = "lblSlewRateC";
            this.lblSlewRateC.Size = new System.Drawing.Size(144, 25);
            this.lblSlewRateC.TabIndex = 42;
            // 
            // ControlDataFormL
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.lblHeatBoardTempRaw);
            this.Controls.Add(this.lblHeatStickSet);
            this.Controls.Add(this.lblMixMotorRateSet);
            this.Controls.Add(this.lblPropellerFanRate);
            this.Controls.Add(this.lblHeatBoardPower);
            this.Controls.Add(this.lblSlewRateC);
            this.Controls.Add(this.lblHeatStickPower);
            this.Controls.Add(this.lblKcoupleTemp);
            this.Controls.Add(this.lblPV);
            this.Controls.Add(this.ucTitleLabel1);
            this.Controls.Add(this.lblCompressorTemp);
            this.Controls.Add(this.ucTitleLabel5);
            this.Controls.Add(this.lblPropellerRate);
            this.Controls.Add(this.lblSlewRate);
            this.Controls.Add(this.ucTitleLabel2);
            this.Controls.Add(this.lblManualSet);
            this.Controls.Add(this.lblCompresorRate);
            this.Controls.Add(this.ucTitleLabel3);
            this.Controls.Add(this.lblMainFanSet);
            this.Controls.Add(this.lblMainFanRate);
            this.Controls.Add(this.lblCompressorSet);
            this.Controls.Add(this.ucTitleLabel4);
            this.Controls.Add(this.lblOutPressure);
            this.Controls.Add(this.lblTankTemp);
            this.Controls.Add(this.lblPreHeating);
            this.Controls.Add(this.lblTA);
            this.Controls.Add(this.lblSVSet);
            this.Controls.Add(this.lblHeatBoardSet);
            this.Controls.Add(this.lblACDC);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.pnlPicture);
            this.Controls.Add(this.ucFlexibleLable4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ControlDataFormL";
            this.Text = "Setup_ControllerDataForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ControllerDataHighForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.MainMenu mainMenu1;
        private ucToolBar toolBar;
        private ucPictureBox pnlPicture;
        private ucFlexibleLable lblHeatBoardTempRaw;
        private ucFlexibleLable lblHeatBoardPower;
        /// <summary>
        /// This label, lblMixMotorRateSet, lblHeatStickSet, lblCompressorSet and lblMainFanSet are
        /// the five output editors. They are enabled only in Manual mode, and their Name strings
        /// drive the switch in ManualControlParams_Tapped.
        /// </summary>
        private ucFlexibleLable lblHeatBoardSet;
        private ucFlexibleLable lblMixMotorRateSet;
        private ucFlexibleLable lblHeatStickSet;
        private ucFlexibleLable lblPropellerFanRate;
        private ucFlexibleLable lblPropellerRate;
        private ucFlexibleLable lblHeatStickPower;
        private ucFlexibleLable lblTankTemp;
        private ucFlexibleLable lblKcoupleTemp;
        private ucFlexibleLable lblACDC;
        private ucFlexibleLable lblTA;
        /// <summary>
        /// Its tail text comes from controller.IntRefTemperatureText, and the arrival handler
        /// switches its colour between stable and highlight.
        /// </summary>
        private ucFlexibleLable lblPV;
        private ucFlexibleLable ucFlexibleLable4;
        /// <summary>
        /// Its tail text is written by two paths: the setpoint dialog after OK, and the
        /// target-value event from the controller.
        /// </summary>
        private ucFlexibleLable lblSVSet;
        private ucFlexibleLable lblPreHeating;
        private ucFlexibleLable lblOutPressure;
        private ucFlexibleLable lblCompressorTemp;
        private ucFlexibleLable lblMainFanRate;
        private ucFlexibleLable lblCompressorSet;
        private ucFlexibleLable lblMainFanSet;
        /// <summary>
        /// Its HeadText, "Manual" or "Auto", is the only record of the current mode. The status
        /// handler disables it whenever the status is not Measure.
        /// </summary>
        private ucFlexibleLable lblManualSet;
        private ucFlexibleLable lblCompresorRate;
        /// <summary>
        /// Its image is set from three places: the status handler, and both branches of
        /// btn_StartStop_Tapped after a successful call.
        /// </summary>
        private ucToolButton btn_StartStop;
        private ucTitleLabel ucTitleLabel1;
        private ucTitleLabel ucTitleLabel2;
        private ucTitleLabel ucTitleLabel3;
        private ucTitleLabel ucTitleLabel4;
        private ucTitleLabel ucTitleLabel5;
        /// <summary>
        /// Enabled only in Auto mode, together with lblSVSet. Its tail text shows the per-minute
        /// slew rate as entered.
        /// </summary>
        private ucFlexibleLable lblSlewRate;
        /// <summary>
        /// Shows the controller's measured slew rate converted to per minute, updated on each live
        /// event.
        /// </summary>
        private ucFlexibleLable lblSlewRateC;

        #endregion
    }
}
