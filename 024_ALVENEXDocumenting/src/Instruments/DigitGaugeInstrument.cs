using ALVENEX.Documenting.Serialization.DIInstruments;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A digital thermometer.
    /// </summary>
    public class DigitGaugeInstrument : TInstrument
    {
        internal DigitGaugeInstrument(DIInstrumentDigitGauge diInstrument)
            : base(diInstrument)
        {
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentDigitGauge(this);
        }
    }
}
