/*
 * Runs a cold-junction (CJC) calibration for one thermocouple channel. While the measurement
 * handler is attached, each update converts the CJC RTD value with a fixed Pt100 curve and passes
 * it, with the thermocouple value, to the channel sensor's conversion, so the screen shows a
 * compensated temperature. On save, the reading is compared with the typed reference, and an
 * accepted difference becomes a new RTD R0. That R0 is written to the device slot chosen by
 * GetCjcChannelCode, after which the CJC channels are reinitialized and a date is recorded.
 * Restore writes back the R0 read from the device the same way. The channel, data and role fields
 * are used without null checks, so they must be set before any handler runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.OS;

using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Resources;
using ALVENEX.UI.Base.Main.ElectricChannels;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Setup.Service.ElectricalCalibration
{
    public class ElecCalCjcProcessForm : ucForm
    {
        private const string NotExistString = "--------";

        /// <summary>
        /// Put in the calibration-date label after a successful restore, in place of a date.
        /// </summary>
        private const string FactoryDataString = "********";

        /// <summary>
        /// Source of OnMeasuringValueChanged. RegisterEvents and the handler's second delegate
        /// attach to and detach from this instance.
        /// </summary>
        private Electricity _Electricity;

        /// <summary>
        /// Its TV and Sensor give both the live and the saved temperature. btnEditSensor_Click
        /// reloads it with another sensor.
        /// </summary>
        private ALVENEX.Module.Electric.TemperatureSensorChannel tcChannel;

        /// <summary>
        /// Its SV is the raw CJC value that bSensor converts to a temperature.
        /// </summary>
        private ALVENEX.Module.Electric.CJCChannel cjcChannel;

        /// <summary>
        /// On save it receives the date, the new R0 in CalPoints[0] and the nominal value in
        /// Actuals.
        /// </summary>
        private ElectricCalibrationData calData;

        /// <summary>
        /// Passed to GetCjcChannelCode to pick the first R0 slot that save and restore write.
        /// </summary>
        private CalibrationRole calRole;

        /// <summary>
        /// Picks the device slot pair, the TC group used on a sensor change, which factory R0
        /// restore uses and which date setting is written.
        /// </summary>
        private CjcChType ChCJC;

        private float Overproof;

        /// <summary>
        /// 是否完成校准
        /// </summary>
        private bool isCalibrated;

        /// <summary>
        /// Used by both the live display and save, so the temperature a user sees and the one that
        /// is saved come from the same curve.
        /// </summary>
        private RTD bSensor = RTD.Pt100_385;

        private IContainer components;

        private ucToolBar toolBar;

        private ucTitleBar titleBar;

        private ucLabel lblChannelName;

        private ucLabel lblUnit;

        private ucLabel lblCalDate;

        private ucLabel lblStandardText;

        private ucLabel lblStandardValue;

        private ucNumericLabel lblValue;

        private ucLabel lblElecValue;

        private ucLabel lblElecUnit;

        private ucLabel lblCJCValue;

        private ucLabel lblCJCUnit;

        private ucToolButton btnRestore;

        private ucListItem liSensor;

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get{ return titleBar.Title; }
            set{ titleBar.Title = value; }
        }

        /// <summary>
        /// Passing true subscribes the measurement handler and false unsubscribes it. Neither
        /// happens at design time.
        /// </summary>
        private void RegisterEvents(bool bRegister)
        {
            if (!Utility.IsDesignTime)
            {
                if (bRegister)
                {
                    // Removing first keeps repeated registration from attaching the handler twice.
                    // Removing a handler that is not attached does nothing.
                    this._Electricity.OnMeasuringValueChanged -= new OnMeasuringValueChangedEventHandler(this.electricity_OnMeasuringValueChanged);
                    this._Electricity.OnMeasuringValueChanged += new OnMeasuringValueChangedEventHandler(this.electricity_OnMeasuringValueChanged);
                }
                else
                {
                    this._Electricity.OnMeasuringValueChanged -= new OnMeasuringValueChangedEventHandler(this.electricity_OnMeasuringValueChanged);
                }
            }
        }

        private void Cancel_Click(object sender, EventArgs e)
        {
            // On OK the handler is detached before DialogResult is set, so no update is queued
            // against a form that is closing. Cancel in the prompt leaves the form open and
            // subscribed.
            if (IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_AskAbort"), StringsManager.GetString("ATC_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                this.RegisterEvents(false);
                base.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// The event arguments are not read. Values come from the channel objects instead.
        /// UIHelper.UIThread runs the first delegate for this form, and the second one unsubscribes
        /// the handler.
        /// </summary>
        private void electricity_OnMeasuringValueChanged(Electricity sender, double chAValue, double chBValue, double cjcATemperature, double cjcBTemperature)
        {
            UIHelper.UIThread(this, delegate
            {
                // The CJC RTD temperature is the cold-junction input of the thermocouple
                // conversion. It is also shown on its own with 2 decimals.
                double ctrlTemp = this.bSensor.ConvertToTemperature(this.cjcChannel.SV);
                // The sensor conversion gets the thermocouple value and the CJC temperature
                // together, and the result is formatted with the channel's own decimals.
                this.lblValue.Text = TextConverter.Format(this.tcChannel.Sensor.ConvertToTemperature(new double[]
                {
                    this.tcChannel.TV,
                    ctrlTemp
                }), this.tcChannel.Decimals);
                this.lblCJCValue.Text = TextConverter.Format(ctrlTemp, 2);
                // Raw electrical reading in mV, as the unit label shows.
                this.lblElecValue.Text = this.tcChannel.TVText;
            }, delegate
            {
                this._Electricity.OnMeasuringValueChanged -= new OnMeasuringValueChangedEventHandler(this.electricity_OnMeasuringValueChanged);
            });
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The save path converts SV for the CJC and TV for the thermocouple channel, as the
            // live display does.
            double bTemp = this.bSensor.ConvertToTemperature(this.cjcChannel.SV);
            double measureTemp = this.tcChannel.Sensor.ConvertToTemperature(new double[]
            {
                this.tcChannel.TV,
                bTemp
            });
            // Stays NaN only on the parse-failure path, which returns before it is used.
            double standardTemp = double.NaN;
            try
            {
                // Parsed with the current culture. Text that does not parse aborts the save with
                // the save-failed message.
                standardTemp = double.Parse(this.lblStandardValue.Text);
            }catch
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_SaveFailed"), StringsManager.GetString("ATC_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            
            // Example: reference 100.5 and measured 98.0 give 2.5, which is accepted. Reference
            // 106 and measured 100 give 6, which is rejected.
            double overTemp = Math.Abs(standardTemp - measureTemp);
            // Rejects a calibration when the reference and the thermocouple reading differ by more
            // than 5 degrees.
            if (overTemp > 5)
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Calibration_CjcDiff_Error"), StringsManager.GetString("ATC_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }

            // Nothing is changed unless the user confirms. Cancel keeps the form open.
            if (IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_AskToSave"), StringsManager.GetString("ATC_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) != DialogResult.OK)
            {
                return;
            }
            // Set before the device write, so calData holds the new date and points even when the
            // write fails.
            this.calData.Date = DateTimeEx.Now;
            // All of the deviation (standard minus measured) is put on the cold junction. The CJC
            // reading is shifted by it, and the R0 that would make the RTD read that shifted value
            // is stored.
            this.calData.CalPoints = new float[]{ GetNewR0(bTemp,bTemp + standardTemp - measureTemp)};
            // Records the nominal 100 Ω that GetNewR0 scales from.
            this.calData.Actuals = new float[] { 100 };
            
            // The success or failure shown to the user depends only on this write, to the slot for
            // the current role.
            if (!Electricity.Commands.SetCJCRTDR0(GetCjcChannelCode(this.ChCJC, this.calRole), this.calData.CalPoints[0]))
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_SaveFailed"), StringsManager.GetString("ATC_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else
            {
                // For any role other than User, the same R0 is also written to the User slot, so both
                // slots hold one value. The result of that second write is not checked.
                if (this.calRole != CalibrationRole.User)
                {
                    Electricity.Commands.SetCJCRTDR0(GetCjcChannelCode(this.ChCJC, CalibrationRole.User), this.calData.CalPoints[0]);
                }

                // Runs only after a successful write. The date label and the CHA or CHB date
                // setting then change together.
                Electricity.Entity.InitializeCJCChannels();
                // The label is updated only on success, so it keeps the old date otherwise.
                this.lblCalDate.Text = this.calData.Date.ToDateString();
                // A CjcChType other than CHA or CHB writes no date setting but still closes with
                // OK.
                switch (this.ChCJC)
                {
                    case CjcChType.CHA:
                        SystemSettings.CJCA_CalDate = this.calData.Date.ToDateString();
                        break;
                    case CjcChType.CHB:
                        SystemSettings.CJCB_CalDate = this.calData.Date.ToDateString();
                        break;
                }
                base.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// If the selector is cancelled or returns no sensor, the channel and its label stay
        /// unchanged.
        /// </summary>
        private void btnEditSensor_Click(object sender, EventArgs e)
        {
            using (TCSensorSelectForm tcSelectUI = new TCSensorSelectForm())
            {
                tcSelectUI.Title = StringsManager.GetString("ATC_Calibration_TCSensorEdit");
                if (tcSelectUI.ShowDialog() == DialogResult.OK)
                {
                    if (tcSelectUI.Sensor != null)
                    {
                        // The sensor is reloaded into the TC group that matches this CJC channel,
                        // TCA for CHA and TCB otherwise.
                        TCParams parms = new TCParams((this.ChCJC == CjcChType.CHA) ? ChannelGroup.CHA : ChannelGroup.CHB, tcSelectUI.Sensor);
                        this.tcChannel.Load(parms);
                        this.liSensor.TailText = tcSelectUI.Sensor.Name;
                    }
                }
            }
        }

        /// <summary>
        /// Tapping the sensor row does the same as the edit-sensor button.
        /// </summary>
        private void lblSensor_Click(object sender, EventArgs e)
        {
            this.btnEditSensor_Click(sender, e);
        }


        /// <summary>
        /// tempFake is the current CJC temperature and tempAcc is the target. Equal temperatures
        /// return exactly 100. A target above the current temperature returns less than 100, and
        /// one below returns more.
        /// </summary>
        private static float GetNewR0(double tempFake, double tempAcc)
        {
            float r0 = float.NaN;
            float wm_r0 = 100f;
            // Nominal 100 Ω scaled by the Callendar-Van Dusen ratio R(tempFake)/R(tempAcc), with
            // the IEC 60751 coefficients A = 3.9083e-3 and B = -5.775e-7. Example: tempFake 25,
            // tempAcc 26 gives 100 × 1.09735 / 1.10123 ≈ 99.648 Ω. A lower R0 makes the same
            // resistance read warmer, and that lifts the CJC reading by the 1 degree.
            double newR0 = (double)wm_r0 * (1.0 + 0.0039083 * tempFake + (-5.775e-07) * Math.Pow(tempFake, 2.0)) / (1.0 + 0.0039083 * tempAcc + (-5.775e-07) * Math.Pow(tempAcc, 2.0));
            // Narrowed to float because the R0 command and CalPoints take float.
            r0 = NumericConverter.DoubleToFloat(newR0);
            return r0;
        }

        /// <summary>
        /// The reference is kept only as label text. btnSave_Click parses it again.
        /// </summary>
        private void lblStandardValue_Click(object sender, EventArgs e)
        {
            using (NumericBox numeric = new NumericBox())
            {
                numeric.Title = StringsManager.GetString("ATC_Calibration_StandardValue");
                try
                {
                    numeric.Value = double.Parse(this.lblStandardValue.Text);
                }
                catch
                {
                    // Text that does not parse starts the editor at 0.
                    numeric.Value = 0;
                }
                // The reference value is edited with 4 decimals.
                numeric.Decimals = 4;
                if (numeric.ShowDialog() == DialogResult.OK)
                {
                    // Only OK from the editor changes the label, and the value is kept in the
                    // editor's text format.
                    this.lblStandardValue.Text = numeric.ValueText;
                }
            }
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            // Nothing is read or written unless the user confirms.
            if (IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_AskResotre"), StringsManager.GetString("ATC_Services_Calibration"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question) == DialogResult.OK)
            {
                float chAR0 = float.NaN;
                float chBR0 = float.NaN;
                float chAR0User = float.NaN;
                float chBR0User = float.NaN;
                float refR0 = float.NaN;
                float refR0User = float.NaN;
                // Only chAR0 or chBR0 is used as the factory value for the selected channel. The
                // other outputs are ignored.
                Electricity.Commands.GetCJCRTDR0(out chAR0, out chBR0, out chAR0User, out chBR0User, out refR0, out refR0User);
                float Act = float.NaN;
                switch (this.ChCJC)
                {
                    case CjcChType.CHA:
                        Act = chAR0;
                        // Cleared before the write, so the date setting is empty even if the
                        // restore write then fails.
                        SystemSettings.CJCA_CalDate = string.Empty;
                        break;
                    case CjcChType.CHB:
                        Act = chBR0;
                        SystemSettings.CJCB_CalDate = string.Empty;
                        break;
                }
                // Restore writes the slot for the current role and, for any role other than User,
                // also the User slot, as save does.
                if (Electricity.Commands.SetCJCRTDR0(GetCjcChannelCode(this.ChCJC, this.calRole), Act))
                {
                    if (this.calRole != CalibrationRole.User)
                    {
                        Electricity.Commands.SetCJCRTDR0(GetCjcChannelCode(this.ChCJC, CalibrationRole.User), Act);
                    }
                    Electricity.Entity.InitializeCJCChannels();
                    // Shows the factory marker instead of a date, since a restored channel has no
                    // calibration date.
                    this.lblCalDate.Text = FactoryDataString;
                    IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_ResotreSuccess"), StringsManager.GetString("ATC_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    // Detached before DialogResult is set, matching the cancel path.
                    this.RegisterEvents(false);
                    // Closes with Cancel after a restore. Only a successful save closes with OK.
                    base.DialogResult = DialogResult.Cancel;
                }
                else
                {
                    IMessageBox.Show(StringsManager.GetString("ATC_Calibration_Msg_RestoreFailed"), StringsManager.GetString("ATC_Services_Calibration"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
            }
        }

        /// <summary>
        /// Detaches from measurement events however the form is closed.
        /// </summary>
        private void ElecCalCjcProcessForm_Closing(object sender, CancelEventArgs e)
        {
            this.RegisterEvents(false);
        }

        /// <summary>
        /// CHA maps to 2 for User and 0 otherwise. CHB maps to 3 for User and 1 otherwise. Any other
        /// type falls through to 3.
        /// </summary>
        private static byte GetCjcChannelCode(CjcChType cjcType, CalibrationRole role)
        {
            // Default slot for a CjcChType that is neither CHA nor CHB.
            byte chId = 3;
            switch (cjcType)
            {
                case CjcChType.CHA:
                    chId = (byte)((role == CalibrationRole.User) ? 2 : 0);
                    break;
                case CjcChType.CHB:
                    chId = (byte)((role == CalibrationRole.User) ? 3 : 1);
                    break;
            }
            return chId;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the fixed 640×480 borderless layout. Handlers wired here are the Tapped events of
        /// btnRestore, lblStandardValue and liSensor, plus Closing. btnRestore starts hidden, so
        /// restore is reachable only if it is shown elsewhere.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblChannelName = new ucLabel();
            this.toolBar = new ucToolBar();
            this.btnRestore = new ucToolButton();
            this.titleBar = new ucTitleBar();
            this.lblUnit = new ucLabel();
            this.lblCalDate = new ucLabel();
            this.lblStandardText = new ucLabel();
            this.lblStandardValue = new ucLabel();
            this.lblValue = new ucNumericLabel();
            this.lblElecValue = new ucLabel();
            this.lblElecUnit = new ucLabel();
            this.lblCJCValue = new ucLabel();
            this.lblCJCUnit = new ucLabel();
            this.liSensor = new ucListItem();
            this.toolBar.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblChannelName
            // 
            this.lblChannelName.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblChannelName.Location = new System.Drawing.Point(0, 0);
            this.lblChannelName.Name = "lblChannelName";
            this.lblChannelName.Size = new System.Drawing.Size(80, 52);
            this.lblChannelName.TabIndex = 12;
            this.lblChannelName.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // toolBar
            // 
            this.toolBar.Controls.Add(this.btnRestore);
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolBar.Location = new System.Drawing.Point(540, 0);
            this.toolBar.Name = "toolBar";
            // 
            // btnRestore
            // 
            this.btnRestore.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.btnRestore.IsDownBorder = true;
            this.btnRestore.Location = new System.Drawing.Point(8, 80);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(80, 80);
            this.btnRestore.TabIndex = 23;
            this.btnRestore.TransParent = false;
            this.btnRestore.Visible = false;
            this.btnRestore.Tapped += new System.EventHandler(this.btnRestore_Click);
            // 
            // titleBar
            // 
            this.titleBar.Image = null;
            this.titleBar.LocalizableTitleKeyword = "";
            this.titleBar.Location = new System.Drawing.Point(0, 0);
            this.titleBar.Name = "titleBar";
            this.titleBar.TabIndex = 1;
            this.titleBar.Title = "";
            // 
            // lblUnit
            // 
            this.lblUnit.Font = new System.Drawing.Font("Arial", 26F, System.Drawing.FontStyle.Regular);
            this.lblUnit.ForeColor = System.Drawing.Color.FromArgb(150, 150, 150);
            this.lblUnit.Location = new System.Drawing.Point(466, 255);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(68, 60);
            this.lblUnit.TabIndex = 20;
            this.lblUnit.Text = "℃";
            this.lblUnit.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblCalDate
            // 
            this.lblCalDate.ForeColor = System.Drawing.Color.FromArgb(150, 150, 150);
            this.lblCalDate.Location = new System.Drawing.Point(384, 389);
            this.lblCalDate.Name = "lblCalDate";
            this.lblCalDate.Size = new System.Drawing.Size(150, 50);
            this.lblCalDate.TabIndex = 24;
            this.lblCalDate.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblStandardText
            // 
            this.lblStandardText.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            this.lblStandardText.LocalizableTextKeyword = "ATC_Calibration_StandardValue";
            this.lblStandardText.Location = new System.Drawing.Point(5, 137);
            this.lblStandardText.Name = "lblStandardText";
            this.lblStandardText.Size = new System.Drawing.Size(149, 51);
            this.lblStandardText.TabIndex = 26;
            this.lblStandardText.Text = "Standard value";
            this.lblStandardText.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblStandardValue
            // 
            this.lblStandardValue.Alignment = Alignment.MiddleLeft;
            this.lblStandardValue.Border = true;
            this.lblStandardValue.Font = new System.Drawing.Font("Arial", 20F, System.Drawing.FontStyle.Regular);
            this.lblStandardValue.ForeColor = System.Drawing.Color.FromArgb(150, 150, 150);
            this.lblStandardValue.Location = new System.Drawing.Point(160, 127);
            this.lblStandardValue.Name = "lblStandardValue";
            this.lblStandardValue.Size = new System.Drawing.Size(295, 61);
            this.lblStandardValue.TabIndex = 17;
            this.lblStandardValue.Text = "0";
            this.lblStandardValue.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            this.lblStandardValue.Tapped += new System.EventHandler(this.lblStandardValue_Click);
            // 
            // lblValue
            // 
            this.lblValue.Alignment = Alignment.MiddleRight;
            this.lblValue.ForeColor = System.Drawing.Color.FromArgb(255, 255, 255);
            this.lblValue.Location = new System.Drawing.Point(5, 255);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(450, 80);
            this.lblValue.TabIndex = 28;
            this.lblValue.Text = "0.000";
            this.lblValue.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblElecValue
            // 
            this.lblElecValue.Alignment = Alignment.MiddleRight;
            this.lblElecValue.Location = new System.Drawing.Point(326, 219);
            this.lblElecValue.Name = "lblElecValue";
            this.lblElecValue.Size = new System.Drawing.Size(150, 30);
            this.lblElecValue.TabIndex = 30;
            this.lblElecValue.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblElecUnit
            // 
            this.lblElecUnit.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblElecUnit.Location = new System.Drawing.Point(483, 219);
            this.lblElecUnit.Name = "lblElecUnit";
            this.lblElecUnit.Size = new System.Drawing.Size(48, 30);
            this.lblElecUnit.TabIndex = 31;
            this.lblElecUnit.Text = "mV";
            this.lblElecUnit.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblCJCValue
            // 
            this.lblCJCValue.Alignment = Alignment.MiddleRight;
            this.lblCJCValue.Location = new System.Drawing.Point(52, 219);
            this.lblCJCValue.Name = "lblCJCValue";
            this.lblCJCValue.Size = new System.Drawing.Size(150, 30);
            this.lblCJCValue.TabIndex = 30;
            this.lblCJCValue.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // lblCJCUnit
            // 
            this.lblCJCUnit.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular);
            this.lblCJCUnit.Location = new System.Drawing.Point(209, 219);
            this.lblCJCUnit.Name = "lblCJCUnit";
            this.lblCJCUnit.Size = new System.Drawing.Size(48, 30);
            this.lblCJCUnit.TabIndex = 31;
            this.lblCJCUnit.Text = "℃";
            this.lblCJCUnit.TextImageRelationStyle = TextImageRelationStyle.Overlay;
            // 
            // liSensor
            // 
            this.liSensor.LocalizableHeadTextKeyword = "";
            this.liSensor.Location = new System.Drawing.Point(5, 60);
            this.liSensor.Name = "liSensor";
            this.liSensor.Size = new System.Drawing.Size(530, 55);
            this.liSensor.TabIndex = 33;
            this.liSensor.Text = "ucListItem1";
            this.liSensor.Tapped += new System.EventHandler(this.lblSensor_Click);
            // 
            // ElecCalCjcProcessForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(640, 480);
            this.Controls.Add(this.liSensor);
            this.Controls.Add(this.lblCJCUnit);
            this.Controls.Add(this.lblCJCValue);
            this.Controls.Add(this.lblElecUnit);
            this.Controls.Add(this.lblElecValue);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblStandardText);
            this.Controls.Add(this.lblCalDate);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.lblStandardValue);
            this.Controls.Add(this.lblChannelName);
            this.Controls.Add(this.toolBar);
            this.Controls.Add(this.titleBar);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ElecCalCjcProcessForm";
            this.Text = "ATC_Setup_ElecCalCjcProcessForm";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.ElecCalCjcProcessForm_Closing);
            this.toolBar.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
