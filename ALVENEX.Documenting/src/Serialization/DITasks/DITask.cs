/*
 * Protobuf-net contract for storing a task. It is a flat record of task metadata plus the
 * instruments' names, serial numbers and IDs packed into comma-separated strings, with the test
 * info stored under member 20. The TTask constructor fills it from a runtime task and takes the
 * category from the first instrument. The field-by-field constructor sets only metadata, leaving
 * TaskRevision at 1 and TestInfo unset.
 */
using System;
using ProtoBuf;
using ALVENEX.Documenting.Serialization.DITxFunctions;
using ALVENEX.Documenting.Tasks;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Types;
using ALVENEX.Documenting.DIErrors;
using SelreFen.Application.Core;

namespace ALVENEX.Documenting.Serialization.DITasks
{
    [ProtoContract]
    public class DITask
    {
        private Guid _id;
        private UInt16 _creationFlag;
        /// <summary>
        /// The revision starts at 1 unless a task or stored data supplies another value.
        /// </summary>
        private UInt16 _taskRevision = 1;
        private string _name;
        private string _notes;
        private DateTime _createTime;
        private DateTime _updateTime;
        private bool _isExecuted = false;
        private string _uutNames;
        private string _uutSNs;
        private string _uutIDs;
        private InstrumentCategory _category;
        private DITestInfo _testInfo;

        [ProtoMember(1)]
        public Guid Id { get => _id; set => _id = value; }
        [ProtoMember(2)]
        public UInt16 CreationFlag { get => _creationFlag; set => _creationFlag = value; }
        [ProtoMember(3)]
        public UInt16 TaskRevision { get => _taskRevision; set => _taskRevision = value; }
        [ProtoMember(4)]
        public string Name { get => _name; set => _name = value; }
        [ProtoMember(5)]
        public string Notes { get => _notes; set => _notes = value; }
        [ProtoMember(6)]
        public DateTime CreateTime { get => _createTime; set => _createTime = value; }
        [ProtoMember(7)]
        public DateTime UpdateTime { get => _updateTime; set => _updateTime = value; }
        [ProtoMember(8)]
        public bool IsExecuted { get => _isExecuted; set => _isExecuted = value; }
        [ProtoMember(9)]
        public string UutNames { get => _uutNames; set => _uutNames = value; }
        [ProtoMember(10)]
        public string UutSNs { get => _uutSNs; set => _uutSNs = value; }
        [ProtoMember(11)]
        public string UutIDs { get => _uutIDs; set => _uutIDs = value; }
        [ProtoMember(12, IsRequired = true)]
        public InstrumentCategory Category { get => _category; set => _category = value; }
        [ProtoMember(20)]
        public DITestInfo TestInfo { get => _testInfo; set => _testInfo = value; }

        public DITask()
        {

        }

        /// <summary>
        /// TaskRevision and TestInfo are not parameters here; they keep their defaults of 1 and
        /// null.
        /// </summary>
        public DITask(Guid id, UInt16 creationFlag, string name, string notes, DateTime createTime,
            DateTime updateTime, bool isExecute, string uutNames, string uutSNs, string uutIds, InstrumentCategory category)
        {
            Id = id;
            Name = name;
            CreationFlag = creationFlag;
            Notes = notes;
            CreateTime = createTime;
            UpdateTime = updateTime;
            IsExecuted = isExecute;
            UutIDs = uutIds;
            UutNames = uutNames;
            UutSNs = uutSNs;
            Category = category;
        }

        public DITask(TTask task)
        {
            Id = task.Id;
            CreationFlag = (UInt16)task.CreationFlag;
            TaskRevision = task.TaskRevision;
            Name = task.Name;
            Notes = task.Notes;
            CreateTime = task.CreateTime;
            UpdateTime = task.UpdateTime;
            IsExecuted = task.IsExecuted;

            // Each instrument appends its value followed by a comma. The properties start as null,
            // and C# concatenation treats null as empty, so instruments A and B give "A,B," before
            // trimming.
            for (int i = 0; i < task.Instruments.Count; i++)
            {
                UutNames += $"{task.Instruments[i].Name},";
                UutSNs += $"{task.Instruments[i].SN},";
                UutIDs += $"{task.Instruments[i].Id.ToString()},";
            }

            // Removes the trailing comma. With no instruments these stay null and TrimEnd cannot
            // be called, so this constructor needs at least one instrument.
            UutNames = UutNames.TrimEnd(',');
            UutSNs = UutSNs.TrimEnd(',');
            UutIDs = UutIDs.TrimEnd(',');

            // The first instrument's category stands for the whole task.
            Category = task.Instruments[0].Category;
            TestInfo = task.TestInfo;
        }
    }
}
