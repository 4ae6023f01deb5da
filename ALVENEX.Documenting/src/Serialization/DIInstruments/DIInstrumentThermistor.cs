/*
 * Carries a thermistor's type, wiring and three numeric parameters in a protobuf-net record, on
 * top of the fields the base copies. ConvertToTInstrument rebuilds the ThermistorInstrument from
 * this record.
 */
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ProtoBuf;
using ALVENEX.Documenting.Instruments;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// The stored form of a ThermistorInstrument.
    /// </summary>
    [ProtoContract]
    public class DIInstrumentThermistor : DIInstrument
    {
        private ThermistorType _thermistorType;
        [ProtoMember(1)]
        public ThermistorType ThermistorType { get { return _thermistorType; } set { _thermistorType = value; } }
        /// <summary>
        /// Starts as Wire.Three until a stored value or the instrument's value replaces it.
        /// </summary>
        private Wire _wiredType = Wire.Three;
        [ProtoMember(2)]
        public Wire WiredType { get { return _wiredType; } set { _wiredType = value; } }
        private double _param1;
        /// <summary>
        /// Param1, Param2 and Param3 are copied and stored exactly as given, whatever
        /// ThermistorType holds.
        /// </summary>
        [ProtoMember(3)]
        public double Param1 { get { return _param1; } set { _param1 = value; } }
        private double _param2;
        [ProtoMember(4)]
        public double Param2 { get { return _param2; } set { _param2 = value; } }
        private double _param3;
        [ProtoMember(5)]
        public double Param3 { get { return _param3; } set { _param3 = value; } }

        public DIInstrumentThermistor()
        {
        }

        public DIInstrumentThermistor(ThermistorInstrument instrument)
            : base(instrument)
        {
            ThermistorType = instrument.ThermistorType;
            WiredType = instrument.WiredType;
            Param1 = instrument.Param1;
            Param2 = instrument.Param2;
            Param3 = instrument.Param3;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new ThermistorInstrument(this);
        }
    }
}
