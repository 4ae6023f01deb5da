/*
 * Models a calibration task and converts it to and from its stored DITask through implicit
 * operators. A new task gets a fresh Guid, and the current time as both its creation and update
 * time. Loading from a DITask rebuilds the instrument list from a comma-separated id string,
 * looking each id up in TableInstruments. It then overwrites the fresh id and times with the
 * stored ones. UpdateUUTs replaces the instruments and moves UpdateTime forward.
 */
using System;
using System.Collections.Generic;
using ALVENEX.Documenting.DataAccess;
using ALVENEX.Documenting.Instruments;
using ALVENEX.Documenting.Serialization.DITasks;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Tasks
{
    /// <summary>
    /// A calibration task: the instruments it tests and how (TestInfo). Stored as a DITask.
    /// </summary>
    public class TTask
    {
        private Guid _id;
        private CreationFlag _creationFlag;
        /// <summary>
        /// A new task starts at revision 1; loading copies the stored revision over it.
        /// </summary>
        private UInt16 _taskRevision = 1;
        private string _name;
        private string _notes;
        private DateTime _createTime;
        private DateTime _updateTime;
        private bool _isExecuted;
        private List<TInstrument> _instruments;
        private TTestInfo _testInfo;

        public Guid Id { get { return _id; } set { _id = value; } }
        public CreationFlag CreationFlag { get { return _creationFlag; } set { _creationFlag = value; } }
        public UInt16 TaskRevision { get { return _taskRevision; } set { _taskRevision = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string Notes { get { return _notes; } set { _notes = value; } }
        public DateTime CreateTime { get { return _createTime; } set { _createTime = value; } }
        public DateTime UpdateTime { get { return _updateTime; } set { _updateTime = value; } }
        public bool IsExecuted { get { return _isExecuted; } set { _isExecuted = value; } }
        public List<TInstrument> Instruments { get { return _instruments; } set { _instruments = value; } }
        public TTestInfo TestInfo { get { return _testInfo; } set { _testInfo = value; } }

        public int InstrumentsCount
        {
            // Guards against null because UpdateUUTs and the Instruments setter store the list as
            // given. A null can reach this property even though the constructor never leaves the
            // list null.
            get { return Instruments == null ? 0 : Instruments.Count; }
        }

        public TTask(string name, string notes, TTestInfo testInfo, List<TInstrument> instruments)
        {
            Id = Guid.NewGuid();
            Name = name;
            Notes = notes;
            TestInfo = testInfo;
            Instruments = instruments ?? new List<TInstrument>();
            // UpdateTime copies CreateTime rather than reading DateTime.Now again, so the two are
            // exactly equal on a new task.
            CreateTime = DateTime.Now;
            UpdateTime = CreateTime;
        }

        /// <summary>
        /// The instruments the task tests are replaced, e.g. after they were chosen again in the editor.
        /// </summary>
        public void UpdateUUTs(List<TInstrument> instruments)
        {
            Instruments = instruments;
            UpdateTime = DateTime.Now;
        }

        public static implicit operator DITask(TTask task)
        {
            return task == null ? null : new DITask(task);
        }

        /// <summary>
        /// The stored task with its instruments, loaded by the ids the task row keeps; one no longer stored is an
        /// EmptyInstrument.
        /// </summary>
        public static implicit operator TTask(DITask diTask)
        {
            if (diTask == null)
                return null;
            List<TInstrument> instruments = new List<TInstrument>();
            // RemoveEmptyEntries drops empty pieces, so a null or empty UutIDs gives no
            // instruments and "a,,b" gives two. new Guid throws FormatException on a piece that is
            // not a Guid.
            foreach (string id in (diTask.UutIDs ?? string.Empty).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                TInstrument instrument = TableInstruments.Load(new Guid(id));
                // An instrument no longer in the table becomes an EmptyInstrument with the same
                // id, so the list keeps its length, order and ids.
                instruments.Add(instrument ?? new EmptyInstrument(new Guid(id)));
            }
            // The object initializer runs after the constructor, so it replaces the Guid.NewGuid
            // id and the DateTime.Now times with the stored values. CreationFlag is cast from its
            // stored number.
            return new TTask(diTask.Name, diTask.Notes, diTask.TestInfo, instruments)
            {
                Id = diTask.Id,
                CreationFlag = (CreationFlag)diTask.CreationFlag,
                TaskRevision = diTask.TaskRevision,
                CreateTime = diTask.CreateTime,
                UpdateTime = diTask.UpdateTime,
                IsExecuted = diTask.IsExecuted,
            };
        }
    }
}
