/*
 * Holds one repair record: a short summary, the person who did the work, the date and the work
 * done, each kept in a private field behind a read/write property. Every instance gets a new Guid
 * when it is built, and ToString returns that id's text.
 */
using System;

namespace ALVENEX.UI.Setup.Service.Maintenance
{
    public class RepairInfo
    {
        private Guid _id;
        private string _briefInfo;
        private string _operator;
        private DateTime _repairDate;
        private string _repairContent;

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string BriefInfo
        {
            get { return _briefInfo; }
            set { _briefInfo = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public DateTime RepairDate
        {
            get { return _repairDate; }
            set { _repairDate = value; }
        }

        public string RepairContent
        {
            get { return _repairContent; }
            set { _repairContent = value; }
        }

        public RepairInfo()
        {
            _id = Guid.NewGuid();
        }

        /// <summary>
        /// This constructor chains to this() first, so the Guid is assigned before the other fields
        /// are set. Without the chain, Id would stay Guid.Empty.
        /// </summary>
        public RepairInfo(string briefInfo, string person, DateTime date,string content)
            : this()
        {
            _briefInfo = briefInfo;
            _operator = person;
            _repairDate = date;
            _repairContent = content;
        }

        public override string ToString()
        {
            return Id.ToString();
        }

    }
}
