/*
 * Carries a gauge's scale interval in a protobuf-net record, on top of the fields the base copies.
 * ConvertToTInstrument rebuilds the GaugeInstrument from this record.
 */
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ProtoBuf;
using ALVENEX.Documenting.Instruments;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// The stored form of a GaugeInstrument.
    /// </summary>
    [ProtoContract]
    public class DIInstrumentGauge : DIInstrument
    {
        /// <summary>
        /// Starts at 1, so a record without this value keeps 1.
        /// </summary>
        private double _scaleInterval = 1;
        [ProtoMember(1)]
        public double ScaleInterval { get { return _scaleInterval; } set { _scaleInterval = value; } }

        public DIInstrumentGauge()
        {
        }

        public DIInstrumentGauge(GaugeInstrument instrument)
            : base(instrument)
        {
            ScaleInterval = instrument.ScaleInterval;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new GaugeInstrument(this);
        }
    }
}
