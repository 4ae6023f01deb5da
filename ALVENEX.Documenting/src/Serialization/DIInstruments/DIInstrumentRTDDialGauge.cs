/*
 * Carries an RTD dial gauge's sensor details and wiring in a protobuf-net record, on top of the
 * fields the base copies. ConvertToTInstrument rebuilds the RTDDialGaugeInstrument from this
 * record.
 */
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ProtoBuf;
using ALVENEX.Documenting.Instruments;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// The stored form of a RTDDialGaugeInstrument.
    /// </summary>
    [ProtoContract]
    public class DIInstrumentRTDDialGauge : DIInstrument
    {
        private DIRTDSensorInfo _sensorInfo;
        [ProtoMember(1)]
        public DIRTDSensorInfo SensorInfo { get { return _sensorInfo; } set { _sensorInfo = value; } }
        /// <summary>
        /// Starts as Wire.Two until a stored value or the instrument's value replaces it.
        /// </summary>
        private Wire _rTDWiredType = Wire.Two;
        [ProtoMember(2)]
        public Wire RTDWiredType { get { return _rTDWiredType; } set { _rTDWiredType = value; } }

        public DIInstrumentRTDDialGauge()
        {
        }

        public DIInstrumentRTDDialGauge(RTDDialGaugeInstrument instrument)
            : base(instrument)
        {
            SensorInfo = instrument.SensorInfo;
            RTDWiredType = instrument.RTDWiredType;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new RTDDialGaugeInstrument(this);
        }
    }
}
