/*
 * Carries the contact settings of a thermometer for transformer windings in a protobuf-net record
 * and back again. The constructor that takes the instrument first lets the base copy the shared
 * fields. It then copies the contact count, both contacts with their lower and upper limits, and
 * the scale interval. ConvertToTInstrument hands this record to the instrument's own constructor.
 * The parameterless constructor lets the serializer create an empty record before it reads the
 * members.
 */
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ProtoBuf;
using ALVENEX.Documenting.Instruments;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// The stored form of a ThermometersForTransformerWindingsInstrument.
    /// </summary>
    [ProtoContract]
    public class DIInstrumentThermometersForTransformerWindings : DIInstrument
    {
        private int _contactCount;
        /// <summary>
        /// The ProtoMember numbers identify these members in stored records. Renumbering or reusing
        /// one stops existing records from reading back into the same members.
        /// </summary>
        [ProtoMember(1)]
        public int ContactCount { get { return _contactCount; } set { _contactCount = value; } }
        private double _firstContact;
        [ProtoMember(2)]
        public double FirstContact { get { return _firstContact; } set { _firstContact = value; } }
        private double _firstContactLower;
        [ProtoMember(3)]
        public double FirstContactLower { get { return _firstContactLower; } set { _firstContactLower = value; } }
        private double _firstContactUpper;
        [ProtoMember(4)]
        public double FirstContactUpper { get { return _firstContactUpper; } set { _firstContactUpper = value; } }
        private double _secondContact;
        [ProtoMember(5)]
        public double SecondContact { get { return _secondContact; } set { _secondContact = value; } }
        private double _secondContactLower;
        [ProtoMember(6)]
        public double SecondContactLower { get { return _secondContactLower; } set { _secondContactLower = value; } }
        private double _secondContactUpper;
        [ProtoMember(7)]
        public double SecondContactUpper { get { return _secondContactUpper; } set { _secondContactUpper = value; } }
        /// <summary>
        /// Starts at 1, so a record that is read without a value for it keeps 1 instead of 0.
        /// </summary>
        private double _scaleInterval = 1;
        [ProtoMember(8)]
        public double ScaleInterval { get { return _scaleInterval; } set { _scaleInterval = value; } }

        public DIInstrumentThermometersForTransformerWindings()
        {
        }

        public DIInstrumentThermometersForTransformerWindings(ThermometersForTransformerWindingsInstrument instrument)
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
            return new ThermometersForTransformerWindingsInstrument(this);
        }
    }
}
