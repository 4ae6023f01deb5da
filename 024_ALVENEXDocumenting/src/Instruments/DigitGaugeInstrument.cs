using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.Errors;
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

        /// <summary>
        /// The analog output of the thermometer (its range) and the errors of that output.
        /// </summary>
        public TRange AnalogOutputInfo { get; set; }
        public TErrorInfo AnalogErrorInfo { get; set; }
    }
}
