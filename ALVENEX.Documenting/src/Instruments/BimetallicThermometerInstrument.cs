/*
 * Holds a bimetallic thermometer's data beyond what TInstrument keeps: a contact count, a first
 * and a second contact each with a lower and an upper limit, and a scale interval. An instance is
 * built only from its stored form, DIInstrumentBimetallicThermometer. The base constructor runs
 * first and sets the shared fields, including the ranges, the transfer function and the errors.
 * Saving goes through ConverToDIInstrument, which the implicit conversion in TInstrument calls.
 */
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Documenting.Serialization.DIInstruments;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A bimetallic dial thermometer.
    /// </summary>
    public class BimetallicThermometerInstrument : TInstrument
    {
        private int _contactCount;
        private double _firstContact;
        private double _firstContactLower;
        private double _firstContactUpper;
        private double _secondContact;
        private double _secondContactLower;
        private double _secondContactUpper;
        /// <summary>
        /// The default of 1 holds only until the constructor copies the stored interval.
        /// </summary>
        private double _scaleInterval = 1;
        public int ContactCount { get { return _contactCount; } set { _contactCount = value; } }
        public double FirstContact { get { return _firstContact; } set { _firstContact = value; } }
        public double FirstContactLower { get { return _firstContactLower; } set { _firstContactLower = value; } }
        public double FirstContactUpper { get { return _firstContactUpper; } set { _firstContactUpper = value; } }
        public double SecondContact { get { return _secondContact; } set { _secondContact = value; } }
        public double SecondContactLower { get { return _secondContactLower; } set { _secondContactLower = value; } }
        public double SecondContactUpper { get { return _secondContactUpper; } set { _secondContactUpper = value; } }
        public double ScaleInterval { get { return _scaleInterval; } set { _scaleInterval = value; } }

        /// <summary>
        /// This is the only constructor, and it is internal, so code outside the assembly gets
        /// instances through the stored form.
        /// </summary>
        internal BimetallicThermometerInstrument(DIInstrumentBimetallicThermometer diInstrument)
            : base(diInstrument)
        {
            ContactCount = diInstrument.ContactCount;
            FirstContact = diInstrument.FirstContact;
            FirstContactLower = diInstrument.FirstContactLower;
            FirstContactUpper = diInstrument.FirstContactUpper;
            SecondContact = diInstrument.SecondContact;
            SecondContactLower = diInstrument.SecondContactLower;
            SecondContactUpper = diInstrument.SecondContactUpper;
            ScaleInterval = diInstrument.ScaleInterval;
        }

        /// <summary>
        /// A field of this class survives a save and load only if DIInstrumentBimetallicThermometer
        /// takes it from this instance and the constructor above reads it back.
        /// </summary>
        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentBimetallicThermometer(this);
        }
    }
}
