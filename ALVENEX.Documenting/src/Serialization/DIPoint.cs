/*
 * Carries a test point's set value, its decimal count, identifier and validity flag as a
 * protobuf-net contract, built either from raw values or from a TPoint. DIResultPoint derives from
 * it and is serialized through ProtoInclude tag 500.
 */
using ALVENEX.Documenting.Serialization.DIResults;
using ALVENEX.Documenting.Types;
using ProtoBuf;
using System;

namespace ALVENEX.Documenting.Serialization
{
    [ProtoContract]
    [ProtoInclude(500, typeof(DIResultPoint))]
    public class DIPoint
    {
        private double _SetValue;
        [ProtoMember(1, IsRequired = true)]
        public double SetValue
        {
            get { return _SetValue; }
            set { _SetValue = value; }
        }

        private int _SetValueDecimals;
        [ProtoMember(2, IsRequired = true)]
        public int SetValueDecimals
        {
            get { return _SetValueDecimals; }
            set { _SetValueDecimals = value; }
        }

        private Guid _id;
        [ProtoMember(3, IsRequired = true)]
        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        /// <summary>
        /// Starts as true, and IsRequired makes a false value get written too, so a deserialized
        /// invalid point does not fall back to this initializer.
        /// </summary>
        private bool _isValid = true;
        [ProtoMember(4, IsRequired = true)]
        public bool IsValid
        {
            get { return _isValid; }
            set { _isValid = value; }
        }

        public DIPoint()
        {
        }

        public DIPoint(Guid id, bool isVaild, double refValue, int decimals)
        {
            Id = id;
            IsValid = isVaild;
            SetValue = refValue;
            SetValueDecimals = decimals;
        }

        /// <summary>
        /// Splits the TPoint's paired set value into a raw number and its decimal count.
        /// </summary>
        public DIPoint(TPoint testPoint)
        {
            Id = testPoint.Id;
            IsValid = testPoint.IsValid;
            SetValue = testPoint.SetValue.Value;
            SetValueDecimals = testPoint.SetValue.Decimals;
        }
    }
}
