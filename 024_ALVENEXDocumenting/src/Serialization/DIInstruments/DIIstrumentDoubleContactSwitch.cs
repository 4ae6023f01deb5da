using ProtoBuf;
using ALVENEX.Documenting.Instruments;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// The stored form of a DoubleContactSwitchInstrument.
    /// </summary>
    [ProtoContract]
    public class DIIstrumentDoubleContactSwitch : DIInstrument
    {
        public DIIstrumentDoubleContactSwitch()
        {
        }

        public DIIstrumentDoubleContactSwitch(DoubleContactSwitchInstrument instrument)
            : base(instrument)
        {
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new DoubleContactSwitchInstrument(this);
        }
    }
}
