using ALVENEX.Documenting.Serialization.DIInstruments;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A winding-temperature thermometer of a transformer.
    /// </summary>
    public class ThermometersForTransformerWindingsInstrument : TInstrument
    {
        internal ThermometersForTransformerWindingsInstrument(DIInstrumentThermometersForTransformerWindings diInstrument)
            : base(diInstrument)
        {
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentThermometersForTransformerWindings(this);
        }
    }
}
