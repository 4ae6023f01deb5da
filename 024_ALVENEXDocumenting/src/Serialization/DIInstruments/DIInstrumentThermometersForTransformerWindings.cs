using ProtoBuf;
using ALVENEX.Documenting.Instruments;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// The stored form of a ThermometersForTransformerWindingsInstrument.
    /// </summary>
    [ProtoContract]
    public class DIInstrumentThermometersForTransformerWindings : DIInstrument
    {
        public DIInstrumentThermometersForTransformerWindings()
        {
        }

        public DIInstrumentThermometersForTransformerWindings(ThermometersForTransformerWindingsInstrument instrument)
            : base(instrument)
        {
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new ThermometersForTransformerWindingsInstrument(this);
        }
    }
}
