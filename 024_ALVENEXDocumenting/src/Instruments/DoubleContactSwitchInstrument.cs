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
    }
}
