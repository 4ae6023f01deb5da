/*
 * Carries a TC instrument's TCType, CJCType and FixedCJC in a protobuf-net record, on top of the
 * fields the base copies. ConvertToTInstrument rebuilds the TCInstrument from this record.
 */
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ProtoBuf;
using ALVENEX.Documenting.Instruments;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// The stored form of a TCInstrument.
    /// </summary>
    [ProtoContract]
    public class DIInstrumentTC : DIInstrument
    {
        private TCType _tCType;
        [ProtoMember(1)]
        public TCType TCType { get { return _tCType; } set { _tCType = value; } }
        private CJCType _cJCType;
        [ProtoMember(2)]
        public CJCType CJCType { get { return _cJCType; } set { _cJCType = value; } }
        private double _fixedCJC;
        /// <summary>
        /// FixedCJC is copied and stored whatever CJCType holds.
        /// </summary>
        [ProtoMember(3)]
        public double FixedCJC { get { return _fixedCJC; } set { _fixedCJC = value; } }

        public DIInstrumentTC()
        {
        }

        public DIInstrumentTC(TCInstrument instrument)
            : base(instrument)
        {
            TCType = instrument.TCType;
            CJCType = instrument.CJCType;
            FixedCJC = instrument.FixedCJC;
        }

        public override TInstrument ConvertToTInstrument()
        {
            return new TCInstrument(this);
        }
    }
}
