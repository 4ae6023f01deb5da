using System;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// Filters for searching stored instruments. SearchAll starts true and then every other filter
    /// is ignored; an empty text or a null value leaves its filter unset.
    /// </summary>
    public class InstrumentSearchCondition
    {
        private bool _searchAll = true;
        private string _name = string.Empty;
        private string _sn = string.Empty;
        private int? _category;
        private bool? _isExecuted;
        private DateTime? _createStartTime;
        private DateTime? _createEndTime;

        public bool SearchAll { get { return _searchAll; } set { _searchAll = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string Sn { get { return _sn; } set { _sn = value; } }
        public int? Category { get { return _category; } set { _category = value; } }
        public bool? IsExecuted { get { return _isExecuted; } set { _isExecuted = value; } }
        public DateTime? CreateStartTime { get { return _createStartTime; } set { _createStartTime = value; } }
        public DateTime? CreateEndTime { get { return _createEndTime; } set { _createEndTime = value; } }
    }
}
