/*
 * Adds the TC type, the CJC type and a fixed CJC value to TInstrument's data; they are read from
 * DIInstrumentTC on load and written back through ConverToDIInstrument.
 */
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Documenting.Serialization.DIInstruments;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A thermocouple.
    /// </summary>
    public class TCInstrument : TInstrument
    {
        private TCType _tCType;
        private CJCType _cJCType;
        /// <summary>
        /// FixedCJC is kept whatever CJCType is, because the constructor copies both fields with no
        /// condition.
        /// </summary>
        private double _fixedCJC;
        public TCType TCType { get { return _tCType; } set { _tCType = value; } }
        public CJCType CJCType { get { return _cJCType; } set { _cJCType = value; } }
        public double FixedCJC { get { return _fixedCJC; } set { _fixedCJC = value; } }

        internal TCInstrument(DIInstrumentTC diInstrument)
            : base(diInstrument)
        {
            TCType = diInstrument.TCType;
            CJCType = diInstrument.CJCType;
            FixedCJC = diInstrument.FixedCJC;
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentTC(this);
        }
    }
}
