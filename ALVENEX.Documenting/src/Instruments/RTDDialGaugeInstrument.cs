using ALVENEX.Documenting.Errors;
using System.Collections.Generic;
using SelreFen.Formulae.Temperature.RTDS;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Documenting.Serialization.DIInstruments;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A dial thermometer with an RTD output.
    /// </summary>
    public class RTDDialGaugeInstrument : TInstrument
    {
        /// <summary>
        /// The standard curve of each sensor type that has one; the instrument's R0 scales it.
        /// </summary>
        public static readonly Dictionary<RTDSensorType, RTD> RtdBaseSensor = new Dictionary<RTDSensorType, RTD>()
        {
            { RTDSensorType.Pt100, RTD.Pt100_385 },
            { RTDSensorType.P50_385, RTD.Pt50_385 },
        };

        private DIRTDSensorInfo _sensorInfo;
        private Wire _rTDWiredType = Wire.Two;
        public DIRTDSensorInfo SensorInfo { get { return _sensorInfo; } set { _sensorInfo = value; } }
        public Wire RTDWiredType { get { return _rTDWiredType; } set { _rTDWiredType = value; } }

        internal RTDDialGaugeInstrument(DIInstrumentRTDDialGauge diInstrument)
            : base(diInstrument)
        {
            SensorInfo = diInstrument.SensorInfo;
            RTDWiredType = diInstrument.RTDWiredType;
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentRTDDialGauge(this);
        }

        /// <summary>
        /// The errors of the dial (the RTD's are ErrorInfo).
        /// </summary>
        public TErrorInfo DialErrorInfo { get; set; }
    }
}
