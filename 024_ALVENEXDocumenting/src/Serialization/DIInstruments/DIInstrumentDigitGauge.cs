using ProtoBuf;
using ALVENEX.Documenting.Instruments;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// The stored form of a DigitGaugeInstrument.
    /// </summary>
    [ProtoContract]
    public class DIInstrumentDigitGauge : DIInstrument
    {
        public DIInstrumentDigitGauge()
        {
        }

        public DIInstrumentDigitGauge(DigitGaugeInstrument instrument)
            : base(instrument)
        {
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new DigitGaugeInstrument(this);
        }
    }
}
