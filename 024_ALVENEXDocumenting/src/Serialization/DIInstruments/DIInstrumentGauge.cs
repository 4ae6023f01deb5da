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
        public DIInstrumentGauge()
        {
        }

        public DIInstrumentGauge(GaugeInstrument instrument)
            : base(instrument)
        {
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new GaugeInstrument(this);
        }
    }
}
