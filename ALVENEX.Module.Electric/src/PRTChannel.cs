/*
 * Models the reference-resistor channel, a four-wire 0 to 400 ohm channel in the CHRef group whose
 * raw reading becomes a temperature when a convertible sensor is set. The constructor fixes ohm
 * units and assigns a static four-wire CHRef parameter set. UpdateChannelInfo later restores the
 * same ranges and swaps those parameters for RTDParams carrying the R400 sensor. ChannelCode here
 * returns REF_R400_4W, so the external-calibration string and image getters take their REF_R400_4W
 * branch.
 */
using System.Text;
using ALVENEX.Module.Electric.Parameters;
using ALVENEX.Module.Electric.Enums;
using SelreFen.Application.Core;
using SelreFen.Formulae.Temperature;
using ALVENEX.Resources;
using System.Drawing;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Conversion;
using System.Diagnostics.CodeAnalysis;
using ALVENEX.FieldBus.HART;
using SelreFen.IO.Profile;

namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// 参考电阻通道类
    /// </summary>
    public class PRTChannel : TemperatureSensorChannel
    {
        private ElectricalChannelItem refItem = ElectricalChannelItem.R400;
        /// <summary>
        /// One instance is shared by every PRTChannel the constructor builds. Load(configuration)
        /// and UpdateChannelInfo replace the reference per channel instead of changing this object.
        /// </summary>
        private static readonly ElectricChannelParams CONFIGURATION = new ElectricChannelParams(ChannelGroup.CHRef, Wires.Four);

        public override bool SetProcessValues(params double[] processValues)
        {
            // The conversion needs at least three values and a sensor that can give a temperature.
            // In every other case the values go to the base unchanged.
            if ((processValues != null) && (processValues.Length >= 3) && (Sensor != null) && Sensor.IsTemperatureConvertible)
            {
                // PVRaw keeps the temperature in Celsius, and element 0 of the caller's array is
                // overwritten in place with the same temperature in the channel's unit.
                PVRaw = Sensor.ConvertToTemperature(processValues[0]);
                processValues[0] = TemperatureUnit.ConvertFromCelsius(PVRaw, TemperatureUnit);
            }
            return base.SetProcessValues(processValues);
        }

        public PRTChannel(string name)
            : base(ElectricalChannelItem.Ref, ChannelGroup.CHRef, name, 1281, 0.0, 400.0, 0.0, 400.0, 6, 6, 7, 3, string.Empty, ImagesManager.Ch_PRT, ImagesManager.Ch_PRT_Small)
        {
            // Setpoint, test and display units are all ohm, matching the 0 to 400 range passed to
            // the base constructor.
            this.SVUnit = this.TVUnit = this.Unit = ElectricUnit.ohm;
            base.ChannelParams = CONFIGURATION;
            
            base.TVDecimals = 3;
            base.FVUnit = SelreFen.Application.Core.Unit.Empty;
        }

        public override ElectricalChannelCode ChannelCode
        {
            get { return ElectricalChannelCode.REF_R400_4W; }
        }

        public string ExtCalibrationStr
        {
            get
            {
                string extCaliStr = string.Empty;
                switch (ChannelCode)
                {
                    case ElectricalChannelCode.REF_R400_4W:
                        extCaliStr = StringsManager.GetString("ATC_Calibration_External");
                        break;
                }
                return extCaliStr;
            }
        }

        public Image ExtCalibrationImg
        {
            get
            {
                Image img = null;
                switch (ChannelCode)
                {
                    case ElectricalChannelCode.REF_R400_4W:
                        img = ImagesManager.Ch_OhmIn;
                        break;
                }
                return img;
            }
        }

        public ElectricalChannelItem RefItem
        {
            get { return refItem; }
            set { refItem = value; }
        }

        /// <summary>
        /// Nothing is read from a profile here, and the load always reports success.
        /// </summary>
        public override bool Load()
        {
            return true;
        }

        /// <summary>
        /// Load only replaces the parameter reference and always reports success.
        /// </summary>
        public override bool Load(ElectricChannelParams configuration)
        {
            this.ChannelParams = configuration;

            return true;
        }

        /// <summary>
        /// Only MeteringFurnace and Normal are handled, and any other category leaves the channel
        /// untouched. Both reset the 0 to 400 ohm limits and digits and replace the shared
        /// CONFIGURATION with new RTDParams that carry the R400 sensor.
        /// </summary>
        internal void UpdateChannelInfo(ALVENEX.Module.Electric.Enums.ElectricCategory eCategory)
        {
            switch (eCategory)
            {
                case ALVENEX.Module.Electric.Enums.ElectricCategory.MeteringFurnace:
                case ALVENEX.Module.Electric.Enums.ElectricCategory.Normal:
                    this.SVUnit = this.TVUnit = this.Unit = ElectricUnit.ohm;
                    this.LRV = 0;
                    this.URV = 400;
                    this.LowerLimit = 0;
                    this.UpperLimit = 400;
                    this.Digits = 6;
                    this.DigitsLowerLimit = 6;
                    this.DigitsUpperLimit = 7;
                    this.Decimals = 3;
                    this.ChannelParams = new RTDParams(ChannelGroup.CHRef, Wires.Four, RTD.RTD_R400);
                    break;
            }
        }
    }
}
