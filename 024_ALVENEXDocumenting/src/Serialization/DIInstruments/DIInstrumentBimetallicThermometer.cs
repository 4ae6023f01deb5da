using ProtoBuf;
using ALVENEX.Documenting.Instruments;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// The stored form of a BimetallicThermometerInstrument.
    /// </summary>
    [ProtoContract]
    public class DIInstrumentBimetallicThermometer : DIInstrument
    {
        public DIInstrumentBimetallicThermometer()
        {
        }

        public DIInstrumentBimetallicThermometer(BimetallicThermometerInstrument instrument)
            : base(instrument)
        {
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new BimetallicThermometerInstrument(this);
        }
    }
}
