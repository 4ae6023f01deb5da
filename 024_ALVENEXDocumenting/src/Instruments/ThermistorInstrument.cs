using ALVENEX.Documenting.Serialization.DIInstruments;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A thermistor.
    /// </summary>
    public class ThermistorInstrument : TInstrument
    {
        internal ThermistorInstrument(DIInstrumentThermistor diInstrument)
            : base(diInstrument)
        {
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentThermistor(this);
        }
    }
}
