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
        public DIInstrumentRTDDialGauge()
        {
        }

        public DIInstrumentRTDDialGauge(RTDDialGaugeInstrument instrument)
            : base(instrument)
        {
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new RTDDialGaugeInstrument(this);
        }
    }
}
