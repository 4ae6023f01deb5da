using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Serialization.DIInstruments;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A dial thermometer with an RTD output.
    /// </summary>
    public class RTDDialGaugeInstrument : TInstrument
    {
        internal RTDDialGaugeInstrument(DIInstrumentRTDDialGauge diInstrument)
            : base(diInstrument)
        {
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentRTDDialGauge(this);
        }

        /// <summary>
        /// The errors of the dial (the RTD's are ErrorInfo).
        /// </summary>
        public TErrorInfo DialErrorInfo { get; set; }
    }
}
