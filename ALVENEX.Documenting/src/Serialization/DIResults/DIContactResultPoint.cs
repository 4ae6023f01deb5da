/*
 * Stores a contact result point's switch state as an int and its action value as a number with its
 * decimal count, on top of the fields the base copies. ConverToTResultPoint rebuilds a
 * TContactResultPoint from this record.
 */
using ProtoBuf;
using ALVENEX.Documenting.Results;

namespace ALVENEX.Documenting.Serialization.DIResults
{
    /// <summary>
    /// The stored form of a TContactResultPoint.
    /// </summary>
    [ProtoContract]
    public class DIContactResultPoint : DIResultPoint
    {
        private int _status;
        /// <summary>
        /// Starts as NaN until a stored value or a copied one replaces it.
        /// </summary>
        private double _actionValue = double.NaN;
        private int _actionDecimals;

        /// <summary>
        /// IsRequired makes protobuf-net write all three members every time, including a zero
        /// Status or a zero ActionDecimals.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public int Status { get { return _status; } set { _status = value; } }
        [ProtoMember(2, IsRequired = true)]
        public double ActionValue { get { return _actionValue; } set { _actionValue = value; } }
        [ProtoMember(3, IsRequired = true)]
        public int ActionDecimals { get { return _actionDecimals; } set { _actionDecimals = value; } }

        public DIContactResultPoint()
        {
        }

        /// <summary>
        /// Needs resultPoint.ActionValue to be set, because its Value and Decimals are read with no
        /// null check.
        /// </summary>
        public DIContactResultPoint(TContactResultPoint resultPoint)
            : base(resultPoint)
        {
            Status = (int)resultPoint.SWState;
            ActionValue = resultPoint.ActionValue.Value;
            ActionDecimals = resultPoint.ActionValue.Decimals;
        }

        public override TResultPoint ConverToTResultPoint()
        {
            return new TContactResultPoint(this);
        }
    }
}
