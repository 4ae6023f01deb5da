/*
 * Carries a double-contact switch's settings in a protobuf-net record and back again. It stores
 * the switch type and, for each of the two contacts, a category, a setpoint and lower and upper
 * limits. The constructor that takes the instrument lets the base copy the shared fields first and
 * then copies each member under the same name. ConvertToTInstrument hands this record to the
 * instrument's own constructor.
 */
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ProtoBuf;
using ALVENEX.Documenting.Instruments;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// The stored form of a DoubleContactSwitchInstrument.
    /// </summary>
    [ProtoContract]
    public class DIIstrumentDoubleContactSwitch : DIInstrument
    {
        private SwitchType _switchType;
        /// <summary>
        /// The ProtoMember numbers identify these members in stored records. Renumbering or reusing
        /// one stops existing records from reading back into the same members.
        /// </summary>
        [ProtoMember(1)]
        public SwitchType SwitchType { get { return _switchType; } set { _switchType = value; } }
        private SwitchCategory _switchCatgory;
        [ProtoMember(2)]
        public SwitchCategory SwitchCatgory { get { return _switchCatgory; } set { _switchCatgory = value; } }
        private double _firstSetpoint;
        [ProtoMember(3)]
        public double FirstSetpoint { get { return _firstSetpoint; } set { _firstSetpoint = value; } }
        private double _setpointLower;
        [ProtoMember(4)]
        public double SetpointLower { get { return _setpointLower; } set { _setpointLower = value; } }
        private double _setpointUpper;
        [ProtoMember(5)]
        public double SetpointUpper { get { return _setpointUpper; } set { _setpointUpper = value; } }
        private SwitchCategory _secondSwitchCatgory;
        [ProtoMember(6)]
        public SwitchCategory SecondSwitchCatgory { get { return _secondSwitchCatgory; } set { _secondSwitchCatgory = value; } }
        private double _secondSetpoint;
        [ProtoMember(7)]
        public double SecondSetpoint { get { return _secondSetpoint; } set { _secondSetpoint = value; } }
        private double _secondSetpointLower;
        [ProtoMember(8)]
        public double SecondSetpointLower { get { return _secondSetpointLower; } set { _secondSetpointLower = value; } }
        private double _secondSetpointUpper;
        [ProtoMember(9)]
        public double SecondSetpointUpper { get { return _secondSetpointUpper; } set { _secondSetpointUpper = value; } }

        public DIIstrumentDoubleContactSwitch()
        {
        }

        public DIIstrumentDoubleContactSwitch(DoubleContactSwitchInstrument instrument)
            : base(instrument)
        {
            // Copies each member one to one. A member added to this record needs its own line here
            // and a ProtoMember number that is not already taken.
            SwitchType = instrument.SwitchType;
            SwitchCatgory = instrument.SwitchCatgory;
            FirstSetpoint = instrument.FirstSetpoint;
            SetpointLower = instrument.SetpointLower;
            SetpointUpper = instrument.SetpointUpper;
            SecondSwitchCatgory = instrument.SecondSwitchCatgory;
            SecondSetpoint = instrument.SecondSetpoint;
            SecondSetpointLower = instrument.SecondSetpointLower;
            SecondSetpointUpper = instrument.SecondSetpointUpper;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new DoubleContactSwitchInstrument(this);
        }
    }
}
