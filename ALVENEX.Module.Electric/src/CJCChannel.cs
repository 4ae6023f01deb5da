/*
 * Models a cold-junction compensation channel measured by a four-wire RTD sensor. It corrects the
 * raw temperature before handing values to the base temperature channel.
 */
using ALVENEX.Module.Electric.Enums;
using SelreFen.Formulae;

namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// CJC通道
    /// </summary>
    public class CJCChannel : TemperatureSensorChannel
    {
        #region Overridden Method

        public override ElectricalChannelCode ChannelCode
        {
            // The channel code follows the group: RCold_1 for the CHA group, RCold_2 otherwise.
            get { return IsInCHAGroup ? ElectricalChannelCode.RCold_1 : ElectricalChannelCode.RCold_2; }
        }
        public override bool SetProcessValues(params double[] processValues)
        {

            // The correction runs only with at least three values and a sensor that can convert to
            // temperature; otherwise values reach the base unchanged.
            if (processValues != null && processValues.Length >= 3 && Sensor.IsTemperatureConvertible)
            {
                PVRaw = (Sensor.ConvertToTemperature(processValues[0]));
                double resultCelsius = 0.0;
                // The slope k comes from host settings: Cjc_k_l for a low-temperature dry block
                // controller, Cjc_k_h for any other type.
                double k = ALVENEX.Module.Controller.Controller.Entity.ControllerType == Controller.ControllerType.LowTemperatureDryBlock ? ALVENEX.Core.Settings.HostConfiguration.Cjc_k_l : ALVENEX.Core.Settings.HostConfiguration.Cjc_k_h;
                // Between 0 and 35 °C the reading is pulled toward 20 °C, e.g. with k = 0.01 a raw
                // 30 gives 30 - 10·0.01 = 29.9. Outside that range a flat 0.25 is subtracted.
                if (PVRaw >= 0 && PVRaw <= 35)
                {
                    // Below 20 the slope doubles, e.g. a raw 10 with k = 0.01 gives 10 -
                    // (-10)·0.02 = 10.2.
                    if (PVRaw < 20)
                        k = 2 * k;
                    resultCelsius = PVRaw - (PVRaw - 20) * k;
                }
                else
                    resultCelsius = PVRaw - 0.25;
                // The corrected Celsius value is converted to the channel's unit and written back
                // into slot 0 of the caller's array, so the base stores the corrected value.
                processValues.SetValue(SelreFen.Application.Core.TemperatureUnit.ConvertFromCelsius(resultCelsius, TemperatureUnit), 0);

            }

            return base.SetProcessValues(processValues);

        }




        /// <summary>
        /// 测量值(PV)
        /// </summary>
        /// <remarks>若是数值不在可显示范围内[-50,100],则显示"----"</remarks>
        public override double PV
        {
            get
            {
                // Readings outside -50 to 100 are reported as NaN so they are not shown.
                if (base.PV < -50.0 || base.PV > 100.0)
                {
                    return double.NaN;
                }
                return base.PV;
            }
            protected set
            {
                base.PV = value;
            }
        }

        #endregion        
        #region Method
        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="r0">励磁电阻(Ω)</param>
        public bool Load(double r0)
        {
            // An existing RTD sensor serves as the template for the new one built with r0.
            // Otherwise a Pt100_385 is used.
            SelreFen.Formulae.Temperature.RTDS.RTD oRtd = Sensor as SelreFen.Formulae.Temperature.RTDS.RTD;
            if (oRtd != null)
                TemperatureParams.Sensor = new SelreFen.Formulae.Temperature.RTDS.RTD(oRtd, r0, oRtd.Name, string.Empty, string.Empty);
            else
                TemperatureParams.Sensor = new SelreFen.Formulae.Temperature.RTDS.RTD(SelreFen.Formulae.Temperature.RTDS.RTD.Pt100_385, r0, SelreFen.Formulae.Temperature.RTDS.RTD.Pt100_385.Name, string.Empty, string.Empty);
            return true;
        }



        #endregion
        #region Constructors

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="isCHAGroup">是否CHA通道</param>
        /// <param name="name">名称</param>
        public CJCChannel(ChannelGroup isCHAGroup, string name)
            : base(ElectricalChannelItem.CJC, isCHAGroup, name, 1001, -10, 50, -10, 50, 5, 5, 5, 2, string.Empty, ALVENEX.Resources.ImagesManager.Ch_CJC, ALVENEX.Resources.ImagesManager.Ch_CJC_Small)
        {
            // Set and target values are in ohms, while the raw reading is in Celsius.
            SVUnit = TVUnit = SelreFen.Application.Core.ElectricUnit.ohm;
            PVRawUnit = SelreFen.Application.Core.TemperatureUnit.C;
            ChannelParams = new Parameters.TemperatureParams(isCHAGroup, Wires.Four, SelreFen.Formulae.Temperature.RTDS.RTD.Pt100_385);
        }
        #endregion
    }
}
