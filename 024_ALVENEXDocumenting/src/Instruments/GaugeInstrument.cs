using ALVENEX.Documenting.Serialization.DIInstruments;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A liquid-in-glass thermometer (gauge).
    /// </summary>
    public class GaugeInstrument : TInstrument
    {
        internal GaugeInstrument(DIInstrumentGauge diInstrument)
            : base(diInstrument)
        {
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentGauge(this);
        }
    }
}
