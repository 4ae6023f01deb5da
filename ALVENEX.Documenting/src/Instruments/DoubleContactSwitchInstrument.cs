/*
 * Holds a two-contact thermostat switch's data beyond TInstrument's: the switch type, and for each
 * contact a category, a set point and its lower and upper bounds. It is built from
 * DIIstrumentDoubleContactSwitch and saved through ConverToDIInstrument. The first contact's
 * errors are the inherited ErrorInfo, and the second contact's errors are SecondErrorInfo.
 */
using ALVENEX.Documenting.Errors;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Documenting.Serialization.DIInstruments;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A thermostat switch with two contacts.
    /// </summary>
    public class DoubleContactSwitchInstrument : TInstrument
    {
        private SwitchType _switchType;
        /// <summary>
        /// Only FirstSetpoint carries the "First" prefix. SwitchCatgory, SetpointLower and
        /// SetpointUpper also belong to the first contact, next to the Second-prefixed fields of
        /// the other contact.
        /// </summary>
        private SwitchCategory _switchCatgory;
        private double _firstSetpoint;
        private double _setpointLower;
        private double _setpointUpper;
        private SwitchCategory _secondSwitchCatgory;
        private double _secondSetpoint;
        private double _secondSetpointLower;
        private double _secondSetpointUpper;
        public SwitchType SwitchType { get { return _switchType; } set { _switchType = value; } }
        public SwitchCategory SwitchCatgory { get { return _switchCatgory; } set { _switchCatgory = value; } }
        public double FirstSetpoint { get { return _firstSetpoint; } set { _firstSetpoint = value; } }
        public double SetpointLower { get { return _setpointLower; } set { _setpointLower = value; } }
        public double SetpointUpper { get { return _setpointUpper; } set { _setpointUpper = value; } }
        public SwitchCategory SecondSwitchCatgory { get { return _secondSwitchCatgory; } set { _secondSwitchCatgory = value; } }
        public double SecondSetpoint { get { return _secondSetpoint; } set { _secondSetpoint = value; } }
        public double SecondSetpointLower { get { return _secondSetpointLower; } set { _secondSetpointLower = value; } }
        public double SecondSetpointUpper { get { return _secondSetpointUpper; } set { _secondSetpointUpper = value; } }

        /// <summary>
        /// Both contacts are copied field by field from the stored form. SecondErrorInfo is not
        /// read here, so it is null on a loaded instance until it is set.
        /// </summary>
        internal DoubleContactSwitchInstrument(DIIstrumentDoubleContactSwitch diInstrument)
            : base(diInstrument)
        {
            SwitchType = diInstrument.SwitchType;
            SwitchCatgory = diInstrument.SwitchCatgory;
            FirstSetpoint = diInstrument.FirstSetpoint;
            SetpointLower = diInstrument.SetpointLower;
            SetpointUpper = diInstrument.SetpointUpper;
            SecondSwitchCatgory = diInstrument.SecondSwitchCatgory;
            SecondSetpoint = diInstrument.SecondSetpoint;
            SecondSetpointLower = diInstrument.SecondSetpointLower;
            SecondSetpointUpper = diInstrument.SecondSetpointUpper;
        }

        /// <summary>
        /// A new contact field survives saving only if DIIstrumentDoubleContactSwitch takes it from
        /// this instance and the constructor reads it back.
        /// </summary>
        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIIstrumentDoubleContactSwitch(this);
        }

        /// <summary>
        /// The errors of the second contact (the first one's are ErrorInfo).
        /// </summary>
        public TErrorInfo SecondErrorInfo { get; set; }
    }
}
