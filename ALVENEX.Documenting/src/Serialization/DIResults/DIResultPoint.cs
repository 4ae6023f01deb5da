/*
 * Adds the repeat index, process direction and process index shared by result points to DIPoint,
 * and serves as the protobuf-net base for DIProcessResultPoint (tag 601) and DIContactResultPoint
 * (tag 602). Subclasses convert a TResultPoint in through the constructor and back out through
 * ConverToTResultPoint.
 */
using ALVENEX.Documenting.Types;
using ProtoBuf;

namespace ALVENEX.Documenting.Serialization.DIResults
{
    [ProtoContract]
    [ProtoInclude(601, typeof(DIProcessResultPoint))]
    [ProtoInclude(602, typeof(DIContactResultPoint))]
    public abstract class DIResultPoint : DIPoint
    {
        private int _RepeatIndex;
        /// <summary>
        /// Without IsRequired, a zero index is omitted on the wire and reads back as the field's
        /// default of zero.
        /// </summary>
        [ProtoMember(1)]
        public int RepeatIndex
        {
            get { return _RepeatIndex; }
            set { _RepeatIndex = value; }
        }

        private ProcessDirection _Process;
        [ProtoMember(2, IsRequired = true)]
        public ProcessDirection ProcessDirection
        {
            get { return _Process; }
            set { _Process = value; }
        }

        private int _ProcessIndex;
        [ProtoMember(3)]
        public int ProcessIndex
        {
            get { return _ProcessIndex; }
            set { _ProcessIndex = value; }
        }

        public DIResultPoint()
        {
        }

        public DIResultPoint(Results.TResultPoint resultPoint)
            : base(resultPoint.Id, resultPoint.IsValid, resultPoint.SetValue.Value, resultPoint.SetValue.Decimals)
        {
            RepeatIndex = resultPoint.RepeatIndex;
            ProcessDirection = resultPoint.ProcessDirection;
            ProcessIndex = resultPoint.ProcessIndex;
        }

        public abstract Results.TResultPoint ConverToTResultPoint();
    }
}
