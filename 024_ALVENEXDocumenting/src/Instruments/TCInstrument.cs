using ALVENEX.Documenting.Serialization.DIInstruments;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A thermocouple.
    /// </summary>
    public class TCInstrument : TInstrument
    {
        internal TCInstrument(DIInstrumentTC diInstrument)
            : base(diInstrument)
        {
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentTC(this);
        }
    }
}
