/*
 * Holds an instrument's identity, name, serial, category, run flag and times as a protobuf-net
 * record of its own. It does not derive from DIInstrument.
 */
using System;
using ProtoBuf;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// The searchable columns of a stored instrument, as listed without loading the whole record.
    /// </summary>
    [ProtoContract]
    public class DIInstrumentHeader
    {
        private Guid _id;
        private CreationFlag _creationFlag;
        private string _name;
        private string _sn;
        private InstrumentCategory _category;
        private bool _isExecuted;
        private DateTime _createTime;
        private DateTime _updateTime;

        /// <summary>
        /// IsRequired makes protobuf-net write Id, CreationFlag, Category and both times even when
        /// they hold their default values, so these members are always present in a stored header.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get { return _id; } set { _id = value; } }
        [ProtoMember(2, IsRequired = true)]
        public CreationFlag CreationFlag { get { return _creationFlag; } set { _creationFlag = value; } }
        /// <summary>
        /// Name and SN are written only when they are set, and a null one reads back as null.
        /// </summary>
        [ProtoMember(3)]
        public string Name { get { return _name; } set { _name = value; } }
        [ProtoMember(4)]
        public string SN { get { return _sn; } set { _sn = value; } }
        [ProtoMember(5, IsRequired = true)]
        public InstrumentCategory Category { get { return _category; } set { _category = value; } }
        [ProtoMember(6)]
        public bool IsExecuted { get { return _isExecuted; } set { _isExecuted = value; } }
        [ProtoMember(7, IsRequired = true)]
        public DateTime CreateTime { get { return _createTime; } set { _createTime = value; } }
        [ProtoMember(8, IsRequired = true)]
        public DateTime UpdateTime { get { return _updateTime; } set { _updateTime = value; } }
    }
}
