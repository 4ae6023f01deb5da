using ALVENEX.Documenting.Serialization.DIInstruments;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A bimetallic dial thermometer.
    /// </summary>
    public class BimetallicThermometerInstrument : TInstrument
    {
        internal BimetallicThermometerInstrument(DIInstrumentBimetallicThermometer diInstrument)
            : base(diInstrument)
        {
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentBimetallicThermometer(this);
        }
    }
}
