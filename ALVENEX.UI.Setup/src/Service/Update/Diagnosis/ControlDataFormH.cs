/*
 * Shows a live diagnostic view of a controller and lets the operator drive it by hand or by
 * setpoint. Events from the shared controller are subscribed in the constructor and removed on
 * Closing; each handler moves onto the UI thread before it touches labels. Tapping a blue label
 * opens a numeric dialog, stores the value in the TankManualParam or in the targetValue/slewRate
 * fields, and may send it at once. The current mode lives only in lblManualSet.HeadText ("Manual"
 * or "Auto"). The start/stop button reads that text to choose between manual outputs and a
 * setpoint. The same rule holds everywhere: a command is sent only while the controller's Status
 * is not Measure.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using SelreFen.IO.Log;
using SelreFen.OS;
using SelreFen.Conversion;

using ALVENEX.Windows.Forms;
using ALVENEX.Resources;
using ALVENEX.UI.Components;

namespace ALVENEX.UI.Setup.Service.Update.Diagnosis
{
    public partial class ControlDataFormH : ucForm
    {
        /// <summary>
        /// Decimal places for temperature readouts; _paramDecimals is used for outputs, rates and
        /// the slew-rate labels.
        /// </summary>
        private int _temDecimals = 3;
        private int _paramDecimals = 2;

        /// <summary>
        /// Setpoint chosen in lblSVSet_Tapped; it is held here until sent, either at once or later
        /// by the start/stop button.
        /// </summary>
        double targetValue = 0;
        /// <summary>
        /// Slew rate in ℃/min as typed by the user (0–10). It is divided by 60 before it goes to
        /// SetTargetValue, so 6 becomes 0.1 per second.
        /// </summary>
        double slewRate = 0;

        /// <summary>
        /// Manual output values, built in Init and updated by ManualControlParams_Tapped; the whole
        /// set is sent on each manual command.
        /// </summary>
        private TankManualParam param;

        public ControlDataFormH()
        {
            InitializeComponent();
            // Layout is suspended so the label changes in Init do not each cause a relayout.
            this.SuspendLayout();
            Init();
            RegisterEvents(true);
            this.ResumeLayout(false);
        }

        private void Init()
        {
            // Every output starts at zero, so each blue label first shows "0.00".
            // CompressorFrequency and HeatingPiecePwm are never edited on this form, so they keep
            // the constructor's values.
            param = new TankManualParam(0, 0, 0, 0, 0, 0, 0);
            this.lblHeatBoardSet.HeadText = TextConverter.Format(param.ExtHeatingOutput, _paramDecimals);
            this.lblHeatStickSet.HeadText = TextConverter.Format(param.IntHeatingOutput, _paramDecimals);
            this.lblMotorRateSet.HeadText = TextConverter.Format(param.PropellerSpeed, _paramDecimals);
            this.lblMainFanSet.HeadText = TextConverter.Format(param.FanSpeed, _paramDecimals);
            this.lblBlowerSet.HeadText = TextConverter.Format(param.BlowerSpeed, _paramDecimals);
            lblPV.Font = ThemesManager.Theme.PVSmallFont;
            // The form opens in manual mode: the output labels are enabled and the setpoint and
            // slew-rate labels are disabled, matching the "Manual" branch of
            // btn_ManualControl_Tapped.
            this.lblManualSet.HeadText = "Manual";
            lblHeatBoardSet.Enabled = lblHeatStickSet.Enabled = lblMotorRateSet.Enabled = lblMainFanSet.Enabled = lblBlowerSet.Enabled = true;
            lblSlewRate.Enabled = lblSVSet.Enabled = false;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
        }

        private void RegisterEvents(bool bRegister)
        {
            // Each handler is removed before it is added, so calling this twice with true still
            // leaves one subscription per event.
            if (bRegister)
            {
                ALVENEX.Module.Controller.Controller.Entity.OnPVValueChanged -= new ALVENEX.Core.Module.OnPVValueChangedEventHandler(Controller_OnPVValueChanged);
                ALVENEX.Module.Controller.Controller.Entity.OnPVValueChanged += new ALVENEX.Core.Module.OnPVValueChangedEventHandler(Controller_OnPVValueChanged);
                controller.OnControllingStatusChanged -= new ALVENEX.Module.Controller.OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                controller.OnControllingStatusChanged += new ALVENEX.Module.Controller.OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);

                controller.OnTargetArrivalChanged -= new ALVENEX.Core.Module.OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);
                controller.OnTargetArrivalChanged += new ALVENEX.Core.Module.OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);

                controller.OnTargetValueChanged -= new ALVENEX.Core.Module.OnTargerValueChangedEventHandler(controller_OnTargetValueChanged);
                controller.OnTargetValueChanged += new ALVENEX.Core.Module.OnTargerValueChangedEventHandler(controller_OnTargetValueChanged);
            }
            else
            {
                ALVENEX.Module.Controller.Controller.Entity.OnPVValueChanged -= new ALVENEX.Core.Module.OnPVValueChangedEventHandler(Controller_OnPVValueChanged);
                controller.OnControllingStatusChanged -= new ALVENEX.Module.Controller.OnControllingStatusChangedEventHandler(controller_OnControllingStatusChanged);
                controller.OnTargetArrivalChanged -= new ALVENEX.Core.Module.OnTargetArrivalChangedEventHandler(controller_OnTargetArrivalChanged);
                controller.OnTargetValueChanged -= new ALVENEX.Core.Module.OnTargerValueChangedEventHandler(controller_OnTargetValueChanged);
            }
        }

        private void Controller_OnPVValueChanged(ALVENEX.Core.Module.IChannel ch, params double[] value)
        {
            // Controller events can arrive off the UI thread, so the label updates go through
            // UIThread.
            this.UIThread(
            () =>
            {
                var live = controller.Livedata;
                // Raw plate temperature is shown to one decimal; the tank and K-couple
                // temperatures use _temDecimals (3).
                this.lblHeatBoardTemp.HeadSecondRowText = string.Format("{0}℃", TextConverter.Format(live.BoardCurrentTemperatureRaw, 1, false));
                this.lblHeatBoardPower.HeadSecondRowText = string.Format("pwm:{0}", TextConverter.Format(live.ExtHeatingPwm, _paramDecimals, false));

                this.lblFanRate.HeadSecondRowText = string.Format("{0}rpm", TextConverter.Format(live.BlenderCoolingFanSpeed, _paramDecimals, false));
                this.lblMotorRate.HeadSecondRowText = string.Format("{0}rpm", TextConverter.Format(live.BlenderCurrentSpeed, 0, false));

                this.lblKcoupleTemp.HeadSecondRowText = string.Format("{0}℃", TextConverter.Format(live.KcoupleTemperature, _temDecimals, false));
                this.lblTankTemp.HeadSecondRowText = string.Format("{0}℃", TextConverter.Format(live.CurrentTemperatureRaw, _temDecimals, false));
                this.lblHeatStickPower.HeadSecondRowText = string.Format("pwm:{0}", TextConverter.Format(live.IntHeatingPwm, _paramDecimals, false));

                this.lblACDC.HeadText = string.Format("AC:{0}V/{1}Hz/{2}A", TextConverter.Format(live.AcVoltage, 1, false), TextConverter.Format(live.AcFrequency, 1, false), TextConverter.Format(live.AcCurrent, 1, false));
                this.lblACDC.HeadSecondRowText = string.Format("DC:{0}V/{1}A", TextConverter.Format(live.DcVoltage, 1, false), TextConverter.Format(live.DcCurrent, 1, false));

                this.lblTa.HeadText = string.Format("{0}℃", TextConverter.Format(live.EnvironmentTemperature, _temDecimals, false));
                this.lblBlowerRate.HeadText = string.Format("{0}rpm", TextConverter.Format(live.BlowerSpeed, 0, false));
                this.lblMainFanRate.HeadText = string.Format("{0}rpm", TextConverter.Format(live.MainFanSpeed, 0, false));
                lblPV.TailText = controller.IntRefTemperatureText;

                // The live slew rate is multiplied by 60 to show it per minute, e.g. 0.05 becomes
                // "3.00".
                this.lblSlewRateC.HeadText = string.Format("控温速率{0}℃/min", TextConverter.Format(live.CurrentSlewRate * 60, _paramDecimals, false));
            },
            () =>
            {
                // UIThread receives this second action, which unsubscribes the handler from the PV
                // event.
                ALVENEX.Module.Controller.Controller.Entity.OnPVValueChanged -= new ALVENEX.Core.Module.OnPVValueChangedEventHandler(Controller_OnPVValueChanged);
            });
        }

        private void controller_OnControllingStatusChanged(ALVENEX.Module.Controller.Controller sender, ALVENEX.Module.Controller.ControlStatus status)
        {
            this.UIThread(() =>
            {
                // Any status other than Measure counts as actively controlling. In that case the
                // button shows Stop and the Manual/Auto toggle is locked, so the mode cannot
                // change mid-run.
                if (sender.Status != ALVENEX.Module.Controller.ControlStatus.Measure)
                {
                    btnStartStop.Image = ImagesManager.Stop;
                    lblManualSet.Enabled = false;
                }
                else
                {
                    btnStartStop.Image = ImagesManager.Start;
                    lblManualSet.Enabled = true;
                }
            });
        }

        private void controller_OnTargetArrivalChanged(ALVENEX.Core.Module.BaseChannel ch, bool isArrival)
        {
            if (isArrival)
            {
                // The prompt sound plays on the calling thread before the colour change is
                // marshalled.
                ALVENEX.Core.Sound.Prompt();
            }
            this.UIThread(() =>
            {
                lblPV.ForeColor = isArrival ? ThemesManager.Theme.StabledTextClr : ThemesManager.Theme.HighlightTextClr;
            });
        }
        private void controller_OnTargetValueChanged(ALVENEX.Core.Module.IChannel ch, double target)
        {
            UIHelper.UIThread(this, () =>
            {
                // Uses the controller's own formatted target text, not the local targetValue
                // field.
                lblSVSet.TailText = controller.TargetValueText;
            });
        }

        private void ManualControlParams_Tapped(object sender, EventArgs e)
        {
            // The switch keys on the control's Name as set in InitializeComponent, so renaming a
            // label there silently stops its edits.
            var lable = (ALVENEX.Windows.Forms.ucFlexibleLable)sender;
            switch (lable.Name)
            {
                case "lblHeatBoardSet":
                    // Each output is limited to 0–1. If the dialog is cancelled, ShowNumericBox
                    // returns the old value, and ExecuteControlParams still runs with it.
                    param.ExtHeatingOutput = ShowNumericBox(StringsManager.GetString("ALVENEX_Controller_ExtHeatPwm"), 0, 1f, param.ExtHeatingOutput);//外加热器PMW值设定
                    this.lblHeatBoardSet.HeadText = TextConverter.Format(param.ExtHeatingOutput, _paramDecimals);
                    ExecuteControlParams();
                    break;
                case "lblHeatStickSet":
                    param.IntHeatingOutput = ShowNumericBox(StringsManager.GetString("ALVENEX_Controller_IntHeatPwm"), 0, 1f, param.IntHeatingOutput);//内加热器PMW值设定
                    this.lblHeatStickSet.HeadText = TextConverter.Format(param.IntHeatingOutput, _paramDecimals);
                    ExecuteControlParams();
                    break;
                case "lblMotorRateSet":
                    param.PropellerSpeed = ShowNumericBox(StringsManager.GetString("ALVENEX_Controller_PropellerRate"), 0, 1f, param.PropellerSpeed);//搅拌电机转速设定
                    this.lblMotorRateSet.HeadText = TextConverter.Format(param.PropellerSpeed, _paramDecimals);
                    ExecuteControlParams();
                    break;
                case "lblBlowerSet":
                    param.BlowerSpeed = ShowNumericBox(StringsManager.GetString("ALVENEX_Controller_BlowerRate"), 0, 1f, param.BlowerSpeed);//鼓风机转速设定
                    // The blower value is displayed with _paramDecimals, like the other outputs.
                    this.lblBlowerSet.HeadText = TextConverter.Format(param.BlowerSpeed, _paramDecimals);
                    ExecuteControlParams();
                    break;
                case "lblMainFanSet":
                    param.FanSpeed = ShowNumericBox(StringsManager.GetString("ALVENEX_Controller_MainFanSpeed"), 0, 1f, param.FanSpeed);//内加热风扇转速设定
                    this.lblMainFanSet.HeadText = TextConverter.Format(param.FanSpeed, _paramDecimals);
                    ExecuteControlParams();
                    break;
            }
        }

        private void btn_ManualControl_Tapped(object sender, EventArgs e)
        {
            // _EntryFlag is shared with btnStartStop_Tapped, so a tap on either is ignored while
            // the other is still running.
            if (!_EntryFlag)
            {
                _EntryFlag = true;
                // The label text is the mode state itself; changing the "Manual"/"Auto" strings
                // here must be matched in Init and btnStartStop_Tapped.
                if (lblManualSet.HeadText == "Manual")
                {
                    // Switching to Auto disables every manual output and enables the setpoint and
                    // slew-rate editors; the else branch does the reverse.
                    lblManualSet.HeadText = "Auto";
                    lblHeatBoardSet.Enabled = lblHeatStickSet.Enabled = lblMotorRateSet.Enabled = lblMainFanSet.Enabled = false;
                    lblBlowerSet.Enabled = false;
                    lblSlewRate.Enabled = lblSVSet.Enabled = true;
                }
                else
                {
                    lblManualSet.HeadText = "Manual";
                    lblHeatBoardSet.Enabled = lblHeatStickSet.Enabled = lblMotorRateSet.Enabled = lblMainFanSet.Enabled = true;
                    lblBlowerSet.Enabled = true;

                    lblSlewRate.Enabled = lblSVSet.Enabled = false;
                }
                _EntryFlag = false;
            }
        }

        private bool ExecuteControlParams()
        {
            // Logs every parameter, whether or not it is sent.
            LogHelper.WriteInfo(typeof(ControlDataFormH), string.Format("-------下发参数：外加热:{0},内加热：{1}，搅拌电机转速：{2}，鼓风机转速：{3}，风扇转速：{4}", param.ExtHeatingOutput, param.IntHeatingOutput, param.PropellerSpeed, param.BlowerSpeed, param.FanSpeed));
            // Values are pushed only while the controller is actively controlling. In Measure they
            // stay in param until the start/stop button sends them, and this returns true.
            if (controller.Status!= ALVENEX.Module.Controller.ControlStatus.Measure)
            {
                // Sends all seven fields of param in one call; a false return plays the error
                // sound.
                var ret= controller.SetManualControl(param.ExtHeatingOutput, param.IntHeatingOutput, param.PropellerSpeed, param.BlowerSpeed, param.FanSpeed, param.CompressorFrequency, param.HeatingPiecePwm);
                if (!ret)
                {
                    ALVENEX.Core.Sound.Error();
                }
                return ret;
            }
            return true;
        }

        private void ControllerDataHighForm_Closing(object sender, CancelEventArgs e)
        {
            // Detaches all four controller handlers, so the shared controller no longer calls into
            // the closed form.
            RegisterEvents(false);
        }

        /// <summary>
        /// Same as the four-argument overload but also applies a TextStyle to the dialog.
        /// </summary>
        private double ShowNumericBox(string title, float lrv, float urv, double currentValue, TextStyle textStyle)
        {
            // Starts from the current value, so a cancelled dialog returns it unchanged.
            double value = currentValue;
            using (NumericBox nb = new NumericBox())
            {
                nb.Style = textStyle;
                nb.Title = title;
                nb.LowLimit = lrv;
                nb.HighLimit = urv;
                nb.Value = currentValue;
                // Input allows four decimals even though the labels display _paramDecimals (2).
                nb.Decimals = 4;
                // The allowed range is shown to the user, e.g. "(0~1)" for the output labels.
                nb.Message = string.Format("({0}~{1})", lrv, urv);
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    value = nb.Value;
                }
            }
            return value;
        }

        private double ShowNumericBox(string title, float lrv, float urv, double currentValue)
        {
            double value = currentValue;
            using (NumericBox nb = new NumericBox())
            {
                nb.Title = title;
                nb.LowLimit = lrv;
                nb.HighLimit = urv;
                nb.Value = currentValue;
                nb.Decimals = 4;
                nb.Message = string.Format("({0}~{1})", lrv, urv);
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    value = nb.Value;
                }
            }
            return value;
        }

        private void lblSVSet_Tapped(object sender, EventArgs e)
        {
            using (ALVENEX.UI.Base.SetpointBox nb = new ALVENEX.UI.Base.SetpointBox())
            {
                // The dialog opens with the controller's current target, not the local
                // targetValue.
                nb.Value = controller.TargetValue;
                nb.Decimals = controller.Decimals;
                // Limits are rounded to the controller's precision so the bounds match what the
                // dialog can show.
                nb.LowLimit = Math.Round(ALVENEX.Module.Controller.Controller.Entity.SetpointLower, controller.Decimals);
                nb.HighLimit = Math.Round(ALVENEX.Module.Controller.Controller.Entity.SetpointUpper, controller.Decimals);
                nb.Message = string.Format("({0} ~ {1}) {2}", TextConverter.Format(nb.LowLimit, controller.Decimals), TextConverter.Format(nb.HighLimit, controller.Decimals), controller.UnitName);//设定点
                nb.Title = StringsManager.GetString("ATC_SetPoint");//设定点
                nb.IsDeviVisible = controller.CtrlOptions.IsSemiAutoControlOpen;   //半自动控制界面
                if (nb.ShowDialog() == DialogResult.OK)
                {
                    // Rounded to controller.Decimals then narrowed to float, e.g. 130.26 with one
                    // decimal becomes 130.3.
                    var setpoint = (float)Math.Round(nb.Value, controller.Decimals);
                    LogHelper.WriteInfo(typeof(ControlDataFormH), string.Format("SetTemperature:{0}{1}", setpoint, controller.TemperatureUnit.Name));
                    targetValue = setpoint;
                    this.lblSVSet.TailText = targetValue + controller.TemperatureUnit.Name;

                    // While in Measure the setpoint is only stored; btnStartStop_Tapped sends it
                    // when control starts.
                    if (controller.Status!= ALVENEX.Module.Controller.ControlStatus.Measure)
                    {
                        if (!controller.SetTargetValue(targetValue, slewRate/60))
                        {
                            ALVENEX.Core.Sound.Error();
                        }
                    }
                }
            }
            // Repaints the form once the modal dialog closes.
            this.Refresh();
        }

        /// <summary>
        /// Guards against re-entry for both the start/stop and Manual/Auto handlers.
        /// </summary>
        private bool _EntryFlag = false;
        private void btnStartStop_Tapped(object sender, EventArgs e)
        {
            if (!_EntryFlag)
            {
                _EntryFlag = true;
                // If the controller is active, this tap stops it by returning to Measure, and the
                // image switches to Start only when that succeeds.
                if (controller.Status != ALVENEX.Module.Controller.ControlStatus.Measure)
                {
                    if (controller.SetMeasure())
                    {
                        btnStartStop.Image = ImagesManager.Start;
                    }
                }
                else
                {
                    // Starting from Measure: manual mode sends the stored outputs, auto mode sends
                    // the stored setpoint and slew rate; the image changes to Stop only on
                    // success.
                    if (lblManualSet.HeadText == "Manual")
                    {
                        if (!controller.SetManualControl(param.ExtHeatingOutput, param.IntHeatingOutput, param.PropellerSpeed, param.BlowerSpeed, param.FanSpeed, param.CompressorFrequency, param.HeatingPiecePwm))
                        {
                            ALVENEX.Core.Sound.Error();
                        }
                        else
                        {
                            btnStartStop.Image = ImagesManager.Stop;
                        }
                    }
                    else
                    {
                        // Uses targetValue and slewRate exactly as last entered. Both are 0 if
                        // never set, as the trailing note on the Stop image line warns.
                        if (!controller.SetTargetValue(targetValue, slewRate / 60))
                        {
                            ALVENEX.Core.Sound.Error();
                        }
                        else
                        {
                            btnStartStop.Image = ImagesManager.Stop;//控制参数需要在前面设定
                        }
                    }
                }
                _EntryFlag = false;
            }
        }

        private void lblSlewRate_Tapped(object sender, EventArgs e)
        {
            // Accepts 0–10 in ℃/min; the value is only stored here and is used at the next
            // SetTargetValue call.
            slewRate = ShowNumericBox(this.lblSlewRate.HeadText, 0, 10, slewRate);
            lblSlewRate.TailText = string.Format("{0}℃/min", TextConverter.Format(slewRate, _paramDecimals));
        }
    }
}
