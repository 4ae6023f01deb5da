using ProtoBuf;
using ALVENEX.Documenting.Instruments;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// The stored form of a TCInstrument.
    /// </summary>
    [ProtoContract]
    public class DIInstrumentTC : DIInstrument
    {
        public DIInstrumentTC()
        {
        }

        public DIInstrumentTC(TCInstrument instrument)
            : base(instrument)
        {
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new TCInstrument(this);
        }
    }
}
