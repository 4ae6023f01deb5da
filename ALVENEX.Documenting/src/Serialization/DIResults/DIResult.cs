/*
 * Holds one result as a protobuf-net record. It keeps the ids of the result's task, instrument and
 * run, the pass flag, the operator, the result type as a byte and the time. It also keeps copies
 * of the task name, instrument name, category and serial, and, optionally, the recorded points.
 * TResult's implicit operators build this record on save and turn it back into a TResult on load.
 */
using System;
using ProtoBuf;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Serialization.DIResults
{
    /// <summary>
    /// A stored test result: which task, instrument and run it belongs to, who ran it, when, and
    /// whether it passed; ResultData holds the recorded points (absent in the header lists).
    /// </summary>
    [ProtoContract]
    public class DIResult
    {
        private Guid _id;
        /// <summary>
        /// Starts at 1, and TResult's conversion never sets it, so every record built there carries
        /// 1.
        /// </summary>
        private UInt16 _resultVersion = 1;
        private Guid _taskId;
        private Guid _dutId;
        private Guid _executionId;
        private bool _isPassed;
        private string _operator;
        private byte _resultType;
        private DateTime _executeDateTime;
        private string _taskName;
        private string _dutName;
        private InstrumentCategory _category;
        private string _dutSN;
        private DIResultData _resultData;

        /// <summary>
        /// The IsRequired members are written even when they hold their default values, such as an
        /// empty Guid.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get { return _id; } set { _id = value; } }
        [ProtoMember(2)]
        public UInt16 ResultVersion { get { return _resultVersion; } set { _resultVersion = value; } }
        [ProtoMember(3, IsRequired = true)]
        public Guid TaskId { get { return _taskId; } set { _taskId = value; } }
        [ProtoMember(4, IsRequired = true)]
        public Guid DUTId { get { return _dutId; } set { _dutId = value; } }
        [ProtoMember(5, IsRequired = true)]
        public Guid ExecutionId { get { return _executionId; } set { _executionId = value; } }
        [ProtoMember(6)]
        public bool IsPassed { get { return _isPassed; } set { _isPassed = value; } }
        [ProtoMember(7)]
        public string Operator { get { return _operator; } set { _operator = value; } }
        /// <summary>
        /// Holds the TResultType cast to a byte, which TResult casts back to the enum on load.
        /// </summary>
        [ProtoMember(8)]
        public byte ResultType { get { return _resultType; } set { _resultType = value; } }
        [ProtoMember(9, IsRequired = true)]
        public DateTime ExecuteDateTime { get { return _executeDateTime; } set { _executeDateTime = value; } }
        [ProtoMember(10)]
        public string TaskName { get { return _taskName; } set { _taskName = value; } }
        [ProtoMember(11)]
        public string DUTName { get { return _dutName; } set { _dutName = value; } }
        [ProtoMember(12, IsRequired = true)]
        public InstrumentCategory Category { get { return _category; } set { _category = value; } }
        [ProtoMember(13)]
        public string DUTSN { get { return _dutSN; } set { _dutSN = value; } }
        /// <summary>
        /// Uses number 20, which leaves 14 to 19 unused. A new member needs a number that no other
        /// member here has taken.
        /// </summary>
        [ProtoMember(20)]
        public DIResultData ResultData { get { return _resultData; } set { _resultData = value; } }
    }
}
