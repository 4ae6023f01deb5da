using System;
using ProtoBuf;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.DIErrors
{
    /// <summary>
    /// The stored errors of an instrument: each error as its text ("± 0.5 ℃", "± 1%FS ℃",
    /// "± (0.1+0.005*|t|) ℃"), the side it is taken on and the tolerances.
    /// </summary>
    [ProtoContract]
    public class DITErrorDataInfo
    {
        private Guid _id;
        private ErrorMode _mode;
        private string[] _segmentErrorStrs;
        private DITErrorTolerances _errorTolerances;

        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get { return _id; } set { _id = value; } }
        [ProtoMember(2, IsRequired = true)]
        public ErrorMode Mode { get { return _mode; } set { _mode = value; } }
        [ProtoMember(3)]
        public string[] SegmentErrorStrs { get { return _segmentErrorStrs; } set { _segmentErrorStrs = value; } }
        [ProtoMember(4)]
        public DITErrorTolerances ErrorTolerances { get { return _errorTolerances; } set { _errorTolerances = value; } }

        public DITErrorDataInfo()
        {
        }
    }
}
