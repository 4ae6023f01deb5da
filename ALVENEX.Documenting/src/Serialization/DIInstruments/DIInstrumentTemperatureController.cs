/*
 * Carries a temperature controller's contact settings in a protobuf-net record and back again. The
 * constructor that takes the instrument first lets the base copy the shared fields. It then copies
 * the contact count, the value and the lower and upper limits of both contacts, and the scale
 * interval. ConvertToTInstrument hands this record to the instrument's own constructor. The
 * parameterless constructor lets the serializer create an empty record first.
 */
using ProtoBuf;
using ALVENEX.Documenting.Instruments;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// The stored form of a TemperatureControllerInstrument: its contacts with their limits and its scale interval.
    /// </summary>
    [ProtoContract]
    public class DIInstrumentTemperatureController : DIInstrument
    {
        private int _contactCount;
        private double _firstContact;
        private double _firstContactLower;
        private double _firstContactUpper;
        private double _secondContact;
        private double _secondContactLower;
        private double _secondContactUpper;
        /// <summary>
        /// Starts at 1, so a record that is read without a value for it keeps 1 instead of 0.
        /// </summary>
        private double _scaleInterval = 1;

        /// <summary>
        /// The ProtoMember numbers identify these members in stored records. Renumbering or reusing
        /// one stops existing records from reading back into the same members.
        /// </summary>
        [ProtoMember(1)]
        public int ContactCount { get { return _contactCount; } set { _contactCount = value; } }
        [ProtoMember(2)]
        public double FirstContact { get { return _firstContact; } set { _firstContact = value; } }
        [ProtoMember(3)]
        public double FirstContactLower { get { return _firstContactLower; } set { _firstContactLower = value; } }
        [ProtoMember(4)]
        public double FirstContactUpper { get { return _firstContactUpper; } set { _firstContactUpper = value; } }
        [ProtoMember(5)]
        public double SecondContact { get { return _secondContact; } set { _secondContact = value; } }
        [ProtoMember(6)]
        public double SecondContactLower { get { return _secondContactLower; } set { _secondContactLower = value; } }
        [ProtoMember(7)]
        public double SecondContactUpper { get { return _secondContactUpper; } set { _secondContactUpper = value; } }
        [ProtoMember(8)]
        public double ScaleInterval { get { return _scaleInterval; } set { _scaleInterval = value; } }

        public DIInstrumentTemperatureController()
        {
        }

        public DIInstrumentTemperatureController(TemperatureControllerInstrument instrument)
            : base(instrument)
        {
            // Both contacts are copied whatever ContactCount holds.
            ContactCount = instrument.ContactCount;
            FirstContact = instrument.FirstContact;
            FirstContactLower = instrument.FirstContactLower;
            FirstContactUpper = instrument.FirstContactUpper;
            SecondContact = instrument.SecondContact;
            SecondContactLower = instrument.SecondContactLower;
            SecondContactUpper = instrument.SecondContactUpper;
            ScaleInterval = instrument.ScaleInterval;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new TemperatureControllerInstrument(this);
        }
    }
}
