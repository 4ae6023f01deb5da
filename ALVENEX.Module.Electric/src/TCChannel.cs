/*
 * Implements a temperature channel that turns a millivolt input and a cold-junction temperature
 * into a process temperature. The cold-junction temperature comes either from the group's
 * CJCA/CJCB reading or from a fixed value in TCParams, as CJCType selects. SetProcessValues writes
 * that temperature into the caller's array, passes the millivolt input and it to
 * Sensor.ConvertToTemperature, and then replaces the input slot with the converted or over-limit
 * value before calling the base class. The constructor fixes the units, then loads TCParams and
 * assigns them, which also picks the display unit.
 */
using System;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Resources;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using SelreFen.Formulae.Temperature;
using SelreFen.OS;

namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// TC Channel.
    /// </summary>
    public class TCChannel : TemperatureSensorChannel
    {
        /// <summary>
        /// Gets the TC params.
        /// </summary>
        /// <value>The TC params.</value>
        public override ElectricChannelParams ChannelParams
        {
            get { return base.ChannelParams; }
            // Assigns the parameters first, then picks the unit. It is millivolts only when a
            // sensor exists that cannot convert to temperature; with no sensor, the system
            // temperature unit is used.
            set
            {
                base.ChannelParams = value;
                if (Sensor != null && !Sensor.IsTemperatureConvertible)
                {
                    Unit = ElectricUnit.mV; 
                }
                else
                {
                    Unit = ALVENEX.Core.Settings.SystemSettings.SystemTemperatureUnit;
                }
            }
        }

        public TCParams TCParams
        {
            // Returns null when the current parameters are not TCParams.
            get { return ChannelParams as TCParams; }
        }

        /// <summary>
        /// Gets the CJC type.
        /// </summary>
        public CJCType CJCType
        {
            get
            {
                // Falls back to Auto when there are no TCParams. This is why the Fixed branch of
                // CJCCelsius can read TCParams without a null check.
                return (TCParams != null)
                           ? TCParams.CJCType
                           : CJCType.Auto;
            }
        }

        /// <summary>
        /// Gets the CJC celsius.
        /// </summary>
        /// <value>The CJC celsius.</value>
        public double CJCCelsius
        {
            get
            {
                switch (CJCType)
                {
                    case CJCType.Auto:
                        // Channels in the CHA group take CJCA's process value; all other channels
                        // take CJCB's.
                        return IsInCHAGroup ? Electricity.Entity.CJCA.PV : Electricity.Entity.CJCB.PV;
                    case CJCType.Fixed:
                        return TCParams.FixedCelsius;
                    default:
                        // Any CJC type other than Auto or Fixed gives NaN, which CJCText shows as
                        // a placeholder.
                        return double.NaN;
                }
            }
        }

        /// <summary>
        /// Gets the CJC value.
        /// </summary>
        /// <value>The CJC value.</value>
        public double CJCValue
        {
            get { return TemperatureUnit.ConvertFromCelsius(CJCCelsius, TemperatureUnit); }
        }

        /// <summary>
        /// Gets the CJC celsius text.
        /// </summary>
        /// <value>The CJC celsius text.</value>
        public string CJCCelsiusText
        {
            // Formats the raw Celsius value with no range check, using the decimals of the group's
            // CJC source.
            get { return TextConverter.Format(CJCCelsius, IsInCHAGroup ? Electricity.Entity.CJCA.Decimals : Electricity.Entity.CJCB.Decimals); }
        }

        /// <summary>
        /// Gets the CJC text.
        /// </summary>
        /// <value>The CJC text.</value>
        public string CJCText
        {
            get
            {
                // Shows a real value only for finite readings from -30 to 60 °C inclusive. At 65
                // °C, for example, the dash-filled placeholder from FormatEx appears instead.
                if (!double.IsNaN(CJCCelsius) && CJCCelsius >= -30 && CJCCelsius <= 60)
                    return TextConverter.Format(TemperatureUnit.ConvertFromCelsius(CJCCelsius, TemperatureUnit),
                                                IsInCHAGroup ? Electricity.Entity.CJCA.Decimals : Electricity.Entity.CJCB.Decimals);
                else
                    return TextConverter.FormatEx(double.NaN, 5, 2, '-');
            }
        }

        /// <summary>
        /// Gets the CJC info text.
        /// </summary>
        /// <value>The CJC info text.</value>
        public string CJCInfoText
        {
            // Joins the CJC type description, the range-checked text and the unit name, as in
            // "description:text unit".
            get { return string.Format("{0}:{1} {2}", (CJCType).GetEnumDescription(), CJCText, TemperatureUnit.Name); }
        }

        public override ElectricalChannelCode ChannelCode
        {
            // The primary code depends only on the group, so it is never None here.
            get { return IsInCHAGroup ? ElectricalChannelCode.mV_1 : ElectricalChannelCode.mV_2; }
        }

        public override ElectricalChannelCode SecondChannelCode
        {
            get
            {
                if (ChannelCode == ElectricalChannelCode.None)
                    return ElectricalChannelCode.None;
                // Only Auto compensation needs a second, cold-junction channel; Fixed and other
                // types fall through to None.
                switch (CJCType)
                {

                    case CJCType.Auto:
                        return IsInCHAGroup ? ElectricalChannelCode.RCold_1 : ElectricalChannelCode.RCold_2;
                }
                return ElectricalChannelCode.None;
            }
        }

        public override bool CJCVisible
        {
            get { return Sensor != null; }
        }

        public override double SVURV
        {
            // The setpoint span is fixed at -76 to 76 and does not depend on the loaded
            // parameters.
            get { return 76; }
        }

        public override double SVLRV
        {
            get { return -76; }
        }

        /// <summary>
        /// Loads the <see cref="ALVENEX.Module.Electric.TCChannel"/> class.
        /// </summary>
        /// <param name="chParams">The channel params.</param>
        /// <param name="isWhetherConfigurationToSave">Indicates whether the params will be save to configuration file</param>
        /// <param name="isChannelCodeTransforming">Indicates current operation belongs transforming channel code or not for a channel</param>
        internal override bool Load(ElectricChannelParams chParams, bool isWhetherConfigurationToSave, bool isChannelCodeTransforming)
        {
            // Accepts null or any TemperatureParams and rejects every other parameter type with an
            // ArgumentException.
            if (chParams != null && !(chParams is TemperatureParams))
            {
                throw new ArgumentException("argument 1 must be TCParams type");
            }
            return base.Load(chParams, isWhetherConfigurationToSave, isChannelCodeTransforming);
        }

        /// <summary>
        /// Loads the <see cref="ALVENEX.Module.Electric.TCChannel"/> class.
        /// </summary>
        /// <param name="chParams">The channel params.</param>
        /// <param name="isWhetherConfigurationToSave">Indicates whether the params will be save to configuration file</param>
        public bool Load(TCParams chParams, bool isWhetherConfigurationToSave)
        {
            // Always passes true for the transforming flag.
            return Load(chParams, isWhetherConfigurationToSave, true);
        }

        public override bool SetProcessValues(params double[] processValues)
        {
            // Arrays that are null or shorter than four go to the base class unchanged. Longer
            // arrays are changed in place, so the caller sees the rewritten slots 0 and 3.
            if (processValues != null && processValues.Length >= 4)
            {
                // Slot 3 is overwritten with the current cold-junction Celsius, and the conversion
                // reads it back together with the millivolt input in slot 0.
                processValues[3] = CJCCelsius;
                PVRaw =  Sensor.ConvertToTemperature(new[] { processValues[0], processValues[3] });
                if (Sensor.IsTemperatureConvertible)
                {
                    if (double.IsNaN(PVRaw) || double.IsInfinity(PVRaw))
                    {
                           // A failed conversion (NaN or infinite) is stored as positive infinity.
                           PVRaw = double.PositiveInfinity;
                    }
                    // The over-limit test uses the raw millivolt input, not the converted
                    // temperature. A finite result means in range, and slot 0 then receives PVRaw
                    // in the channel's unit.
                    double temValue = GetSVOverLimitValue(processValues[0], this.TemperatureParams);
                    if (!double.IsInfinity(temValue))
                    {
                        processValues[0] = TemperatureUnit.ConvertFromCelsius(PVRaw, TemperatureUnit);
                    }
                    else
                    {
                        processValues[0] = temValue;
                    }
                }
                else
                {
                    // A sensor that cannot convert keeps slot 0 in millivolts, passed through
                    // SetValueIsOverLimit with the channel's lower and upper limits.
                    processValues[0] = SetValueIsOverLimit(processValues[0], LowerLimit, UpperLimit);  
                }
            }
            return base.SetProcessValues(processValues);
        }

        #region CTor/Dtor

        public TCChannel(ChannelGroup isCHAGroup, string name, double lrv, double urv,
                          double lowerLimit, double upperLimit, int digits, int minDigits, int maxDigits, int deciamls,
                          string accuracy)
            : base(ElectricalChannelItem.TC, isCHAGroup, name, 1001, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls, accuracy, ImagesManager.Ch_TCIn, ImagesManager.Ch_TCIn_Small)
        {
            // The setpoint and transmitter sides work in millivolts, while the raw and final
            // values are in Celsius with two final decimals.
            SVUnit = TVUnit = ElectricUnit.mV;
            PVRawUnit = TemperatureUnit.C;
            FVUnit = TemperatureUnit.C;
            FVDecimals = 2;

            var tcParams = new TCParams(isCHAGroup);
            // At design time the parameters are created but neither loaded nor assigned. At run
            // time the group flag is set before Load, and assignment goes through the
            // ChannelParams setter so that Unit is chosen.
            if (!Utility.IsDesignTime)
            {
                tcParams.IsCHAGroup = InChannelGroup;
                tcParams.Load();
                ChannelParams = tcParams;
            }
        }

		#endregion
    }
}
