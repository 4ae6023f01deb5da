using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Serialization.DIInstruments;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A thermostat switch with two contacts.
    /// </summary>
    public class DoubleContactSwitchInstrument : TInstrument
    {
        internal DoubleContactSwitchInstrument(DIIstrumentDoubleContactSwitch diInstrument)
            : base(diInstrument)
        {
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIIstrumentDoubleContactSwitch(this);
        }

        public double FirstSetpoint { get; set; }
        public double SetpointLower { get; set; }
        public double SetpointUpper { get; set; }
        public double SecondSetpoint { get; set; }
        public double SecondSetpointLower { get; set; }
        public double SecondSetpointUpper { get; set; }

        /// <summary>
        /// The errors of the second contact (the first one's are ErrorInfo).
        /// </summary>
        public TErrorInfo SecondErrorInfo { get; set; }
    }
}
