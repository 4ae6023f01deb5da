using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Resources;
using System;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using SelreFen.OS;

namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// RTD Channel.
    /// </summary>
    public class RTDChannel : TemperatureSensorChannel
    {
        /// <summary>
        /// Data filter.
        /// </summary>
        RTDDataFilter dataFilter = new RTDDataFilter();

        #region Properties

        /// <summary>
        /// Gets RTDParams.
        /// </summary>
        public RTDParams RTDParams
        {
            get
            {
                // This is null when ChannelParams holds another parameter type.
                return ChannelParams as RTDParams;
            }
        }

        /// <summary>
        /// Gets or sets ChannelParams.
        /// </summary>
        public override ElectricChannelParams ChannelParams
        {
            get
            {
                return base.ChannelParams;
            }
            set
            {
                base.ChannelParams = value;
                // The unit follows the sensor each time parameters are assigned: ohms for
                // resistance-only sensors, otherwise the system temperature unit.
                if (Sensor != null && !Sensor.IsTemperatureConvertible)
                {
                    Unit = ElectricUnit.ohm;
                    //The 400Ω mode shows 4 decimal places by default.
                    base.Decimals = Sensor == SelreFen.Formulae.Temperature.RTDS.RTD.RTD_R400 ? 4 : 3;
                }
                else
                {
                    Unit = SystemSettings.SystemTemperatureUnit;
                }
            }
        }

        /// <summary>
        /// Gets electrical channel code.
        /// </summary>
        public override ElectricalChannelCode ChannelCode
        {
            get
            {
                return ChannelParams.ChannelCode;
            }
        }

        /// <summary>
        /// 3.18.2.7. Temperature result resolution configuration.
        /// </summary>
        public override int Decimals
        {
            get
            {
                if (Sensor != null && Sensor.IsTemperatureConvertible)
                {
                    // Computed once and then cached. The result is the smaller of the configured
                    // temperature resolution and what the range allows from Digits, LRV and URV.
                    if (!isDeicmalsCalculated)
                    {
                        base.Decimals = Math.Min(ElectricitySettings.CHTemperatureResolution, BaseChannel.GetDecimals(Digits, LRV, URV));
                        isDeicmalsCalculated = true;
                    }
                    return base.Decimals;
                }
                else
                {
                    return ElectricitySettings.RTDSignalResolution;
                }
            }

            set
            {
                base.Decimals = value;
            }
        }

        /// <summary>
        /// Gets TV decimals.
        /// </summary>
        public override int TVDecimals
        {
            get
            {
                if (Sensor != null && !Sensor.IsTemperatureConvertible)
                {
                    // The 4k resistance sensor shows one decimal fewer than the others.
                    return Sensor == SelreFen.Formulae.Temperature.RTDS.RTD.RTD_R4k ? 2 : 3;
                }
                else
                {
                    if (Sensor != null)
                    {
                        // For temperature sensors the resistance resolution follows the range type
                        // instead of the sensor.
                        return RTDParams.RangeType == SensorRanges.R4kRange ? 2 : 3;
                    }
                    return base.TVDecimals;
                }
            }
            protected set
            {
                base.TVDecimals = value;
            }
        }

        /// <summary>
        /// Gets SV decimals.
        /// </summary>
        public override int SVDecimals
        {
            get
            {
                if (Sensor != null && !Sensor.IsTemperatureConvertible)
                {
                    return Sensor == SelreFen.Formulae.Temperature.RTDS.RTD.RTD_R4k ? 2 : 3;
                }
                else
                {
                    if (Sensor != null)
                    {
                        return RTDParams.RangeType == SensorRanges.R4kRange ? 2 : 3;
                    }
                    return base.SVDecimals;
                }
            }
            protected set
            {
                base.SVDecimals = value;
            }
        }

        /// <summary>
        /// Gets the upper range value(URV) of output unit.
        /// </summary>
        public override double SVURV
        {
            get
            {
                // The output range is -1 to 4050 Ω on the 4k range and -1 to 410 Ω otherwise.
                if (RTDParams.RangeType == SensorRanges.R4kRange)
                {
                    return 4050d;
                }
                else
                {
                    return 410d;
                }
            }
        }

        /// <summary>
        /// Gets LRV of output unit.
        /// </summary>
        public override double SVLRV
        {
            get
            {
                return -1d;
            }
        }
        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the RTD channel class.
        /// </summary>
        /// <param name="isCHAGroup">Prepared for channel A or B.</param>
        /// <param name="name">The name of this Channel</param>
        /// <param name="lrv">The lower range value(LRV) of this Channel</param>
        /// <param name="urv">The upper range value(URV) of this Channel</param>
        /// <param name="lowerLimit">The lower limit of measurement after converting to output unit</param>
        /// <param name="upperLimit">The upper limit of measurement after converting to output unit</param>
        /// <param name="digits">All decimals of this Channel</param>
        /// <param name="minDigits">The min decimals.</param>
        /// <param name="maxDigits">The max decimals.</param>
        /// <param name="deciamls">The decimals in Channel tile.</param>
        /// <param name="accuracy">The accuracy.</param>
        public RTDChannel(
            ChannelGroup isCHAGroup,
            string name,
            double lrv,
            double urv,
            double lowerLimit,
            double upperLimit,
            int digits,
            int minDigits,
            int maxDigits,
            int deciamls,
            string accuracy)
            : base(ElectricalChannelItem.RTD, isCHAGroup, name, 1001, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls, accuracy, ImagesManager.Ch_RTDIn, ImagesManager.Ch_RTDIn_Small)
        {
            TVUnit = SVUnit = ElectricUnit.ohm;
            PVRawUnit = TemperatureUnit.C;
            // Settings are kept per channel group.
            RTDParams configuration = new RTDParams(isCHAGroup);
            // At design time nothing is loaded and ChannelParams stays unassigned, so properties
            // that read RTDParams can fail there.
            if (!SelreFen.OS.Utility.IsDesignTime)
            {
                // The group is taken from the channel after base construction, which may differ
                // from the argument.
                configuration.IsCHAGroup = this.InChannelGroup;
                configuration.Load();
                // The reference channel is always four-wire, whatever was saved. This is set
                // before ChannelParams is assigned, so the setter sees the final wiring.
                if (InChannelGroup == ChannelGroup.CHRef)
                {
                    configuration.Wire = Wires.Four;
                }
                this.ChannelParams = configuration;
            }
            FVUnit = Unit.Empty;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Frame invoke the method to update the UI when new temperatures(PV) are calculated and updated.
        /// </summary>
        /// <param name="processValues">The latest measurement.
        /// Only parameter[0] is meaningful here. That is RTD </param>
        /// <returns>Result of the base implementation.</returns>
        public override bool SetProcessValues(params double[] processValues)
        {
            // Arrays shorter than three pass to the base unchanged, unfiltered and unconverted.
            // Only element 0 is rewritten; the others go on as received.
            if (processValues != null && processValues.Length >= 3)
            {
                // Filtering comes before any conversion, so the temperature and the limit check
                // both use the smoothed resistance. The filter keeps its state across calls on
                // this channel.
                processValues[0] = dataFilter.GetFilterResult(processValues[0]);
                //Temperature value rawly shown in Channel. From PV to SV/AO, there will be much little effect.
                PVRaw = Sensor.ConvertToTemperature(processValues[0]);
                if (Sensor.IsTemperatureConvertible)
                {
                    double overLimitValue = GetSVOverLimitValue(processValues[0], TemperatureParams);
                    // An infinite value marks the reading as out of limits and replaces the
                    // converted temperature.
                    if (!double.IsInfinity(overLimitValue))
                    {
                        processValues[0] = TemperatureUnit.ConvertFromCelsius(PVRaw, TemperatureUnit);
                    }
                    else
                    {
                        processValues[0] = overLimitValue;
                    }
                }
                else
                {
                    // In resistance mode the limits are checked against the filtered value in
                    // ohms, with no temperature conversion.
                    processValues[0] = SetValueIsOverLimit(processValues[0], LowerLimit, UpperLimit);
                }
            }
            return base.SetProcessValues(processValues);
        }

        /// <summary>
        /// Load configuration.
        /// </summary>
        /// <param name="chParams">A TemperatureParams type parameter.</param>
        /// <param name="isWhetherConfigurationToSave">If true, save all loaded configuration parameters.
        /// if false, do not save the configuration parameters.</param>
        /// <param name="isChannelCodeTransforming">Passed to the base implementation.</param>
        /// <returns>Result of the base implementation.</returns>
        internal override bool Load(ElectricChannelParams chParams, bool isWhetherConfigurationToSave, bool isChannelCodeTransforming)
        {
            // Null is passed on to the base. Any parameter that is not TemperatureParams is
            // rejected.
            if (chParams != null && !(chParams is TemperatureParams))
            {
                throw new ArgumentException("argument 1 must be " + typeof(TemperatureParams).Name + " type");
            }
            return base.Load(chParams, isWhetherConfigurationToSave, isChannelCodeTransforming);
        }

        /// <summary>
        /// Load configuration.
        /// </summary>
        /// <param name="configuration">A RTDParams type parameter.</param>
        /// <param name="isWhetherConfigurationToSave">If true, save all loaded configuration parameters.
        /// if false, do not save the configuration parameters.</param>
        /// <returns>Result of the base implementation.</returns>
        public bool Load(RTDParams configuration, bool isWhetherConfigurationToSave)
        {
            // This overload always requests channel code transforming.
            return Load(configuration, isWhetherConfigurationToSave, true);
        }

        #endregion
    }
}
