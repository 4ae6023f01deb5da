/*
 * Shows one HART channel's live sensor reading and the trim range the device reports, as a tile on
 * a sensor trim screen. The caller creates the control with a channel, trim type, display unit and
 * an electrical-unit flag, and can set TransferSensor. It then calls InitializeControl with the
 * trim info strings. That call fills the trim text once and, for the HART_1 channel only, queues a
 * read on the async worker's list A. GetProcessValueText then writes each reading into lblValue,
 * and Dispose clears list A again for HART_1.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Text;
using SelreFen.Conversion;
using ALVENEX.FieldBus.HARTDD.Parser.FDI.Device;
using ALVENEX.FieldBus.HARTDD.Parser.Common;
using SelreFen.OS.Async;
using SelreFen.OS;
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HART.Device;
using ALVENEX.Module.Electric;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;

namespace ALVENEX.UI.HART.Components
{
    /// <summary>
    /// Three conversions can apply to each value: none when the device's trim system unit equals
    /// the target unit; a plain unit conversion; or, for electrical sensors, TransferSensor's
    /// temperature conversion followed by a Celsius-to-unit conversion.
    /// </summary>
    public class ucSensorTrimDUTChannelControl : ucUserControl
    {
        protected ucLabel lblChOptions;
        public ucNumericLabel lblValue;
        protected ucLabel lblUnit;
        protected ucLabel ucTrimInfo;
        /// <summary>
        /// Chooses which device parameter InitialMainParam polls: SensorValue01 or SensorValue02.
        /// </summary>
        protected TrimType trimType;
        protected string limitUnitString;
        /// <summary>
        /// When true, raw values are turned into temperatures through TransferSensor instead of a
        /// plain unit conversion. Only the four-argument constructor sets it.
        /// </summary>
        private bool isSensorUsingElectricalUnit = false;

        public bool IsSensorUsingElectrilUnit
        {
            get { return isSensorUsingElectricalUnit; }
        }

        private TemperatureSensor sensor;
        /// <summary>
        /// Only used when the sensor reports in electrical units. Its ConvertToTemperature result
        /// is treated as Celsius, because each call is followed by a conversion from
        /// TemperatureUnit.C. If it is null, values in the trim text stay as the device gave them,
        /// and the live reading shows "-----".
        /// </summary>
        public TemperatureSensor TransferSensor
        {
            get { return this.sensor; }
            set { this.sensor = value; }
        }


        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Null when the online device is not a HartTemperatureTransmitterDevice; InitializeControl
        /// then returns false and sets up nothing.
        /// </summary>
        protected HartTemperatureTransmitterDevice targetDevice = null;

        private ElectricalHartChannel hartChannel = null;
        internal ElectricalHartChannel HartChannel
        {
            get { return this.hartChannel; }
            // Setting the channel also replaces _hart and targetDevice, so it must happen before
            // InitializeControl. A later channel change keeps only the list-A call that is already
            // queued.
            set
            {
                this.hartChannel = value;
                this._hart = this.hartChannel.HART;
                this.targetDevice = this._hart.OnlineHartDDDevice as HartTemperatureTransmitterDevice;
            }
        }

        private Hart _hart = null;
        public Hart Hart 
        {
            get { return this._hart; }
            set { this._hart = value; }
        }

        /// <summary>
        /// Digits used by TextConverter.Format for the live value. InitializeControl sets 4; a
        /// negative value makes GetProcessValueText fall back to "F04".
        /// </summary>
        private int _Decimal = -1;
        public int Decimal
        {
            get { return this._Decimal; }
            set { this._Decimal = value; }
        }

        private SelreFen.Application.Core.Unit conformTrimUnit = null;

        /// <summary>
        /// A null value is ignored, so the previous unit and the unit label text stay as they were.
        /// </summary>
        public SelreFen.Application.Core.Unit ConformTrimUnit
        {
            get { return this.conformTrimUnit; }
            set
            {
                if (value != null)
                {
                    this.conformTrimUnit = value;
                    this.lblUnit.Text = this.conformTrimUnit.Name;
                }
            }
        }

        public ucSensorTrimDUTChannelControl()
        {
            InitializeComponent();

            this.Border = false;
            this.BackColor = ALVENEX.Resources.ThemesManager.Theme.BackColor;
        }

        /// <summary>
        /// HartChannel is assigned before ConformTrimUnit, so targetDevice exists before any unit
        /// comparison runs later.
        /// </summary>
        public ucSensorTrimDUTChannelControl(TrimType type, ElectricalHartChannel channel, SelreFen.Application.Core.Unit trimUnit, bool isTargetSensorUsingElectricalUnit)
            : this()
        {
            this.HartChannel = channel;
            this.trimType = type;
            this.ConformTrimUnit = trimUnit;
            this.isSensorUsingElectricalUnit = isTargetSensorUsingElectricalUnit;
        }

        /// <summary>
        /// Runs the list-A cleanup even when disposing is false, as long as a channel was set.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Only the HART_1 channel ever queues a call on list A (see InitialMainParam),
            // so only that channel clears the list on dispose. This stops polling into a disposed
            // label.
            if (this.HartChannel != null)
            {
                if (this.HartChannel.ChannelCode == ElectricalChannelCode.HART_1)
                {
                    AsyncHartWorker.Entity.ClearListA();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns false when the channel or the temperature device is missing, or when the polled
        /// parameter is not found. The channel image and name are set whenever both are present,
        /// whatever InitialMainParam returns.
        /// </summary>
        public bool InitializeControl(string[] trimInfo)
        {
            bool initialized = false;
            this.Decimal = 4;
            // Decimal is set before this check, so even a failed setup leaves four-digit
            // formatting in place.
            if (this.HartChannel != null && this.targetDevice != null)
            {
                initialized = InitialMainParam(trimInfo);

                // Channels in the CHA group get the CH1 image; every other channel gets the CH2
                // image.
                this.lblChOptions.Image = this.HartChannel.IsInCHAGroup ? ALVENEX.Resources.ImagesManager.Ch_CH1_Item : ALVENEX.Resources.ImagesManager.Ch_CH2_Item;
                this.lblChOptions.Text = HartChannel.Name;
            }

            return initialized;
        }

        /// <summary>
        /// Fills the trim text first, then registers the live-value poll. Returns true once the
        /// parameter is found, even for channels other than HART_1, which queue nothing.
        /// </summary>
        protected bool InitialMainParam(string[] trimInfo)
        {
            bool initialized = false;


            string paramName = string.Empty;
            // For any trim type not listed, the name stays empty and the lookup below decides the
            // result.
            switch (this.trimType)
            {
                case TrimType.Low_Trim:
                case TrimType.High_Trim:
                case TrimType.SinglePoint_Sensor01:
                    paramName = "SensorValue01";
                    break;
                case TrimType.Low_Sensor02Trim:
                case TrimType.High_Sensor02Trim:
                case TrimType.SinglePoint_Sensor02:
                    paramName = "SensorValue02";
                    break;
            }

            // Runs before the parameter lookup, so the trim text is filled even when no parameter
            // is found.
            ManageTrimInfo(trimInfo);

            // Clears list A before adding, so calling InitializeControl again does not leave two
            // calls polling the same label.
            if (this.HartChannel.ChannelCode == ElectricalChannelCode.HART_1)
            {
                AsyncHartWorker.Entity.ClearListA();
            }

            Param paramProcessValue = Param.Find(this._hart.OnlineHartDDDevice.ParamList, paramName);
            if (paramProcessValue != null)
            {
                // lblValue travels as the call's user data; GetProcessValueText reads it back to
                // know which label to update.
                XAsyncCall call = new XAsyncCall(paramProcessValue, new XAsyncCallBack(GetProcessValueText), -1, this.lblValue);
                if (this.hartChannel.ChannelCode == ALVENEX.Module.Electric.ElectricalChannelCode.HART_1)
                {
                    AsyncHartWorker.Entity.AddA(call);
                }
                initialized = true;
            }

            return initialized;
        }

        /// <summary>
        /// A null array, or mode No, shows the failure text. An unlisted mode leaves the label as
        /// it is.
        /// </summary>
        private void ManageTrimInfo(string[] trimInfo)
        {
            if (trimInfo == null)
            {
                ucTrimInfo.Text = StringsManager.GetString("HART_Sensor_Trim_Info_Failed");
                return;
            }

            switch (this.targetDevice.DeviceTrimInfoMode)
            {
                case TrimInfoMode.No:
                    this.ucTrimInfo.Text = StringsManager.GetString("HART_Sensor_Trim_Info_Failed");
                    break;
                case TrimInfoMode.TwoPoint:
                    ManageTwoPointRangeTrimInfo(trimInfo);
                    break;
                case TrimInfoMode.FourPoint:
                    ManageFourPointRangeTrimInfo(trimInfo);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Four values give two ranges, low and high for sensor 1 and for sensor 2, plus an
        /// optional fifth value for the minimum span. Any other length shows the failure text.
        /// </summary>
        private void ManageFourPointRangeTrimInfo(string[] trimInfo)
        {
            if (trimInfo.Length == 5 || trimInfo.Length == 4)
            {
                bool isIncludeMinSpan = trimInfo.Length == 5 ? true : false;

                try
                {
                    string lowSensorValue = trimInfo[0];
                    string highSensorValue = trimInfo[1];
                    string lowSensor02Value = trimInfo[2];
                    string highSensor02Value = trimInfo[3];
                    string minSpanValue = string.Empty;
                    if (isIncludeMinSpan)
                    {
                        minSpanValue = trimInfo[4];
                    }

                    double lowSensor = 0.0d;
                    double highSensor = 0.0d;
                    double lowSensor02 = 0.0d;
                    double highSensor02 = 0.0d;
                    double minSpan = 0.0d;
                    // Parsing and converting only happen when the units differ. Otherwise the
                    // strings are shown exactly as received, without reformatting to two decimals.
                    if (this.targetDevice.TargetTrimSensorSystemUnit.Id != this.ConformTrimUnit.Id)
                    {
                        // Empty strings become NaN instead of throwing, so one missing bound still
                        // lets the rest display. A malformed string throws and ends in the catch
                        // below.
                        lowSensor = string.IsNullOrEmpty(lowSensorValue) ? double.NaN : double.Parse(lowSensorValue);
                        highSensor = string.IsNullOrEmpty(highSensorValue) ? double.NaN : double.Parse(highSensorValue);
                        lowSensor02 = string.IsNullOrEmpty(lowSensor02Value) ? double.NaN : double.Parse(lowSensor02Value);
                        highSensor02 = string.IsNullOrEmpty(highSensor02Value) ? double.NaN : double.Parse(highSensor02Value);
                        minSpan = double.NaN;
                        if (isIncludeMinSpan)
                        {
                            minSpan = string.IsNullOrEmpty(minSpanValue) ? double.NaN : double.Parse(minSpanValue);
                        }

                        // Each bound is converted from the device's trim system unit to
                        // ConformTrimUnit and rounded to two decimals, for example 25 °C shown in
                        // °F as "77.00".
                        if (!isSensorUsingElectricalUnit)
                        {
                                lowSensor = Units.Convert(lowSensor, this.targetDevice.TargetTrimSensorSystemUnit, this.ConformTrimUnit);
                                lowSensorValue = lowSensor.ToString("F02");

                                highSensor = Units.Convert(highSensor, this.targetDevice.TargetTrimSensorSystemUnit, this.ConformTrimUnit);
                                highSensorValue = highSensor.ToString("F02");

                                lowSensor02 = Units.Convert(lowSensor02, this.targetDevice.TargetTrimSensorSystemUnit, this.ConformTrimUnit);
                                lowSensor02Value = lowSensor02.ToString("F02");

                                highSensor02 = Units.Convert(highSensor02, this.targetDevice.TargetTrimSensorSystemUnit, this.ConformTrimUnit);
                                highSensor02Value = highSensor02.ToString("F02");

                                if (isIncludeMinSpan)
                                {
                                    // A span is a difference, so the unit's zero point is
                                    // subtracted out. For Celsius to Fahrenheit, 10 gives 50 minus
                                    // 32, so 18.
                                    minSpan = Units.Convert(minSpan, this.targetDevice.TargetTrimSensorSystemUnit, this.ConformTrimUnit)
                                        - Units.Convert(0.0d, this.targetDevice.TargetTrimSensorSystemUnit, this.ConformTrimUnit);
                                    minSpanValue = minSpan.ToString("F02");
                                }
                        }
                        else
                        {
                            // With no TransferSensor the parsed values are dropped, and the
                            // original strings are shown.
                            if (this.TransferSensor != null)
                            {
                                lowSensor = TransferSensor.ConvertToTemperature(lowSensor);
                                lowSensor = Units.Convert(lowSensor, TemperatureUnit.C, this.ConformTrimUnit);
                                lowSensorValue = lowSensor.ToString("F02");

                                highSensor = TransferSensor.ConvertToTemperature(highSensor);
                                highSensor = Units.Convert(highSensor, TemperatureUnit.C, this.ConformTrimUnit);
                                highSensorValue = highSensor.ToString("F02");

                                lowSensor02 = TransferSensor.ConvertToTemperature(lowSensor02);
                                lowSensor02 = Units.Convert(lowSensor02, TemperatureUnit.C, this.ConformTrimUnit);
                                lowSensor02Value = lowSensor02.ToString("F02");

                                highSensor02 = TransferSensor.ConvertToTemperature(highSensor02);
                                highSensor02 = Units.Convert(highSensor02, TemperatureUnit.C, this.ConformTrimUnit);
                                highSensor02Value = highSensor02.ToString("F02");

                                if (isIncludeMinSpan)
                                {
                                    minSpan = TransferSensor.ConvertToTemperature(minSpan);
                                    minSpan = Units.Convert(minSpan, TemperatureUnit.C, this.ConformTrimUnit);
                                    minSpanValue = minSpan.ToString("F02");
                                }
                            }
                        }
                    }

                        // The label reads as "(low ~ high)--(low2 ~ high2) unit". The unit name
                        // comes from targetDevice.ConformTrimUnit, not from this control's
                        // ConformTrimUnit.
                        this.ucTrimInfo.Text = StringsManager.GetString("HART_Sensor_Trim_Info")
                       + "("
                       + lowSensorValue + " ~ " + highSensorValue + ")"
                       + "--(" + lowSensor02Value + " ~ " + highSensor02Value + ") "
                       + this.targetDevice.ConformTrimUnit.Name;

                        // The minimum span goes on its own line, and only when it was supplied and
                        // is non-empty.
                        if (isIncludeMinSpan && !string.IsNullOrEmpty(minSpanValue))
                        {
                            this.ucTrimInfo.Text += (Environment.NewLine
                                + StringsManager.GetString("ATC_HART_Sensor_Trim_Min_Span")
                            + ":" + minSpanValue
                            + " "
                            + this.targetDevice.ConformTrimUnit.Name);
                        }

                    
                }
                catch (Exception ex)
                {
                    // Any exception in parsing, conversion or text building replaces the whole
                    // text with the failure message.
                    ucTrimInfo.Text = StringsManager.GetString("HART_Sensor_Trim_Info_Failed");
                }
            }
            else
            {
                ucTrimInfo.Text = StringsManager.GetString("HART_Sensor_Trim_Info_Failed");
            }
        }

        /// <summary>
        /// Two values give a single low/high range, and a third value is the minimum span. Any
        /// other length shows the failure text.
        /// </summary>
        private void ManageTwoPointRangeTrimInfo(string[] trimInfo)
        {
            if (trimInfo.Length == 2 || trimInfo.Length == 3)
            {
                bool isIncludeMinSpan = trimInfo.Length == 3 ? true : false;
                try
                {

                    string lowValue = trimInfo[0];
                    string highValue = trimInfo[1];
                    string minSpanValue = string.Empty;
                    if (isIncludeMinSpan)
                    {
                        minSpanValue = trimInfo[2];
                    }

                    double lowSensor, highSensor, minSpan;
                    // Unlike the four-point path, double.Parse here gets no empty-string guard, so
                    // an empty or malformed value throws and shows the failure text.
                    if (this.targetDevice.TargetTrimSensorSystemUnit.Id != this.ConformTrimUnit.Id)
                    {
                       
                        lowSensor = double.Parse(lowValue);
                        highSensor = double.Parse(highValue);
                        minSpan = double.NaN;
                        if (isIncludeMinSpan)
                        {
                            minSpan = double.Parse(minSpanValue);
                        }

                        if (!isSensorUsingElectricalUnit)
                        {
                                lowSensor = Units.Convert(lowSensor, this.targetDevice.TargetTrimSensorSystemUnit, this.ConformTrimUnit);
                                lowValue = lowSensor.ToString("F02");

                                highSensor = Units.Convert(highSensor, this.targetDevice.TargetTrimSensorSystemUnit, this.ConformTrimUnit);
                                highValue = highSensor.ToString("F02");

                                if (isIncludeMinSpan)
                                {
                                    // The span conversion subtracts the converted zero, as in the
                                    // four-point path, so only the scale factor applies.
                                    minSpan = Units.Convert(minSpan, this.targetDevice.TargetTrimSensorSystemUnit, this.ConformTrimUnit)
                                        - Units.Convert(0.0d, this.targetDevice.TargetTrimSensorSystemUnit, this.ConformTrimUnit);
                                    minSpanValue = minSpan.ToString("F02");
                                }
                        }
                        else
                        {
                            // The electrical path converts the span value on its own, without
                            // removing an offset.
                            if (this.TransferSensor != null)
                            {
                                lowSensor = TransferSensor.ConvertToTemperature(lowSensor);
                                lowSensor = Units.Convert(lowSensor, TemperatureUnit.C, this.ConformTrimUnit);
                                lowValue = lowSensor.ToString("F02");

                                highSensor = TransferSensor.ConvertToTemperature(highSensor);
                                highSensor = Units.Convert(highSensor, TemperatureUnit.C, this.ConformTrimUnit);
                                highValue = highSensor.ToString("F02");

                                if (isIncludeMinSpan)
                                {
                                    minSpan = TransferSensor.ConvertToTemperature(minSpan);
                                    minSpan = Units.Convert(minSpan, TemperatureUnit.C, this.ConformTrimUnit);
                                    minSpanValue = minSpan.ToString("F02");
                                }
                            }
                            
                        }
                    }

                    
                        // The high bound comes first in this text, as "high ~ low unit", and the
                        // unit name again comes from the device's ConformTrimUnit.
                        ucTrimInfo.Text = StringsManager.GetString("HART_Sensor_Trim_Info")
                            + highValue
                            + " ~ "
                            + lowValue + " "
                            + this.targetDevice.ConformTrimUnit.Name;

                        // The minimum span is added on the same line after a space, with a
                        // resource key of its own.
                        if (isIncludeMinSpan && !string.IsNullOrEmpty(minSpanValue))
                        {
                            ucTrimInfo.Text += ( " "
                                + StringsManager.GetString("ATC_HART_Sensor_Min_Span")
                            + ": "
                            + minSpanValue
                            + " "
                            + this.targetDevice.ConformTrimUnit.Name);
                        }

                    
                }
                catch (Exception ex)
                {
                    ucTrimInfo.Text = StringsManager.GetString("HART_Sensor_Trim_Info_Failed");
                }
            }
            else
            {
                ucTrimInfo.Text = StringsManager.GetString("HART_Sensor_Trim_Info_Failed");
            }
        }



        /// <summary>
        /// This is the callback for the queued list-A call. It issues the parameter's read command,
        /// converts and formats the value, and always writes a result to the label in the finally
        /// block. Only HartException is caught here. An exception such as a FormatException from
        /// double.Parse still updates the label, here with the raw text, before it propagates.
        /// </summary>
        public void GetProcessValueText(XAsyncCall call, out XAsyncCallResult callResult)
        {
            ALVENEX.Windows.Forms.ucLabel label = call.UserData as ALVENEX.Windows.Forms.ucLabel;

            // These defaults stand when there is no read command, the read reports an error, or
            // the parameter is not good: the label shows "----" and the call counts as failed.
            string valueText = "----";
            callResult = XAsyncCallResult.Failed;

            double processValue = 0.0f;
            bool isTemperatureUnitWhenNotSame = true;
            try
            {
                Param paramProcessValue = (Param)call.Param;
                if (paramProcessValue.ReadCommand != null)
                {
                    HartError e = this._hart.OnlineHartDDDevice.SendCommand(paramProcessValue.ReadCommand, null);
                    if (e.IsNoError && paramProcessValue.IsGood)
                    {
                        valueText = paramProcessValue.ToString().Trim();
                        processValue = double.Parse(valueText);
                        // This check compares the device's own ConformTrimUnit, not this
                        // control's, with the trim system unit.
                        if (this.targetDevice.TargetTrimSensorSystemUnit.Id != this.targetDevice.ConformTrimUnit.Id)
                        {
                            if (!isSensorUsingElectricalUnit)
                            {
                                processValue = Units.Convert(processValue, this.targetDevice.TargetTrimSensorSystemUnit, this.targetDevice.ConformTrimUnit);
                            }
                            else
                            {
                                if (this.TransferSensor != null)
                                {
                                    processValue = TransferSensor.ConvertToTemperature(processValue);
                                    processValue = Units.Convert(processValue, TemperatureUnit.C, this.targetDevice.ConformTrimUnit);
                                }
                                else
                                {
                                    // An electrical reading with no TransferSensor cannot be shown
                                    // as a temperature, so the value is blanked further down.
                                    isTemperatureUnitWhenNotSame = false;
                                }
                            }
                        }
                        // The call counts as succeeded once the read has been parsed, even when
                        // "-----" is displayed.
                        callResult = XAsyncCallResult.Succeed;

                        // With Decimal 4, a reading of 23.456789 is shown as TextConverter.Format
                        // renders it to 4 digits. With Decimal -1 it uses "F04" and gives
                        // "23.4568".
                        if (this._Decimal >= 0 && isTemperatureUnitWhenNotSame)
                        {
                            valueText = TextConverter.Format(processValue, this.Decimal);
                        }
                        else
                        {
                            if (isTemperatureUnitWhenNotSame)
                            {
                                valueText = processValue.ToString("F04");
                            }
                            else
                            {
                                valueText = "-----";
                            }

                        }
                    }
                }
            }
            catch (ALVENEX.FieldBus.HART.HartException exx)
            {
                callResult = XAsyncCallResult.Failed;
            }
            finally
            {
                // The label is updated through UIHelper.UIThread on every outcome, so a failed
                // read still replaces the old value with "----".
                UIHelper.UIThread(this, delegate()
                {
                    label.Text = valueText;
                }, delegate()
                {
                });
            }
        }

        /// <summary>
        /// Fills the control with BackColor through an offscreen bitmap and does not call
        /// base.OnPaint; the child labels paint themselves. Both GDI objects are disposed after
        /// each paint.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap image = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(image);
            g.Clear(this.BackColor);

            e.Graphics.DrawImage(image, 0, 0);
            g.Dispose();
            image.Dispose();
        }

        /// <summary>
        /// Designer layout with a fixed 538 by 180 size. All four labels are disabled. lblValue
        /// starts at "0.0000", and lblUnit shows "Unit" until a non-null ConformTrimUnit is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblChOptions = new ALVENEX.Windows.Forms.ucLabel();
            this.lblValue = new ALVENEX.Windows.Forms.ucNumericLabel();
            this.lblUnit = new ALVENEX.Windows.Forms.ucLabel();
            this.ucTrimInfo = new ALVENEX.Windows.Forms.ucLabel();
            this.SuspendLayout();
            // 
            // lblChOptions
            // 
            this.lblChOptions.Alignment = ALVENEX.Windows.Forms.Alignment.BottomLeft;
            this.lblChOptions.Enabled = false;
            this.lblChOptions.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.lblChOptions.Location = new System.Drawing.Point(1, 1);
            this.lblChOptions.Name = "lblChOptions";
            this.lblChOptions.Size = new System.Drawing.Size(336, 30);
            this.lblChOptions.TabIndex = 2;
            this.lblChOptions.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;

            // 
            // lblValue
            // 
            this.lblValue.Enabled = false;
            this.lblValue.Font = new System.Drawing.Font("Arial Narrow", 36F, System.Drawing.FontStyle.Bold);
            this.lblValue.Location = new System.Drawing.Point(110, 43);
            this.lblValue.Name = "lblValue";
            this.lblValue.Size = new System.Drawing.Size(220, 60);
            this.lblValue.TabIndex = 6;
            this.lblValue.Text = "0.0000";
            this.lblValue.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // lblUnit
            // 
            this.lblUnit.Alignment = ALVENEX.Windows.Forms.Alignment.BottomLeft;
            this.lblUnit.Enabled = false;
            this.lblUnit.Font = new System.Drawing.Font("Lucida Sans Unicode", 14F, System.Drawing.FontStyle.Bold);
            this.lblUnit.Location = new System.Drawing.Point(335, 37);
            this.lblUnit.Name = "lblUnit";
            this.lblUnit.Size = new System.Drawing.Size(60, 30);
            this.lblUnit.TabIndex = 5;
            this.lblUnit.Text = "Unit";
            this.lblUnit.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;

            // 
            // ucTrimInfo
            // 
            this.ucTrimInfo.Alignment = ALVENEX.Windows.Forms.Alignment.BottomLeft;
            this.ucTrimInfo.Enabled = false;
            this.ucTrimInfo.Font = new System.Drawing.Font("Lucida Sans Unicode", 12F);
            this.ucTrimInfo.Location = new System.Drawing.Point(0, 120);
            this.ucTrimInfo.Name = "ucTrimInfo";
            this.ucTrimInfo.Size = new System.Drawing.Size(535, 57);
            this.ucTrimInfo.TabIndex = 10;
            this.ucTrimInfo.TextImageRelationStyle = ALVENEX.Windows.Forms.TextImageRelationStyle.Overlay;
            // 
            // ucSensorTrimDUTChannelControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.lblChOptions);
            this.Controls.Add(this.lblValue);
            this.Controls.Add(this.lblUnit);
            this.Controls.Add(this.ucTrimInfo);
            this.Name = "ucSensorTrimDUTChannelControl";
            this.Size = new System.Drawing.Size(538, 180);
            this.ResumeLayout(false);

        }
    }
}
