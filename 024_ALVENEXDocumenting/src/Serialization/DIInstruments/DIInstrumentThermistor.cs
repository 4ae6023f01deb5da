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
        public DIInstrumentThermistor()
        {
        }

        public DIInstrumentThermistor(ThermistorInstrument instrument)
            : base(instrument)
        {
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new ThermistorInstrument(this);
        }
    }
}
