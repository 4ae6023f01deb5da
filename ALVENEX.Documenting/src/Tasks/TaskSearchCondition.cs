/*
 * Holds the filters of a task search as plain settable values with no checks, defaults or
 * validation of their own beyond the starting values given here.
 */
using System;

namespace ALVENEX.Documenting.Tasks
{
    /// <summary>
    /// Filters for searching stored tasks. SearchAll starts true and then every other filter is
    /// ignored; an empty text or a null value leaves its filter unset.
    /// </summary>
    public class TaskSearchCondition
    {
        private bool _searchAll = true;
        /// <summary>
        /// The text filters start as empty strings, not null, so a fresh condition holds no null
        /// text; the setters still accept null.
        /// </summary>
        private string _name = string.Empty;
        private string _deviceName = string.Empty;
        private string _deviceSN = string.Empty;
        /// <summary>
        /// Nullable, so this filter has three states: true, false, or null.
        /// </summary>
        private bool? _isExecuted;
        /// <summary>
        /// Creation and update times each come as a start and end pair, and either end of a pair
        /// may be null on its own.
        /// </summary>
        private DateTime? _createStartTime;
        private DateTime? _createEndTime;
        private DateTime? _updateStartTime;
        private DateTime? _updateEndTime;

        public bool SearchAll { get { return _searchAll; } set { _searchAll = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public string DeviceName { get { return _deviceName; } set { _deviceName = value; } }
        public string DeviceSN { get { return _deviceSN; } set { _deviceSN = value; } }
        public bool? IsExecuted { get { return _isExecuted; } set { _isExecuted = value; } }
        public DateTime? CreateStartTime { get { return _createStartTime; } set { _createStartTime = value; } }
        public DateTime? CreateEndTime { get { return _createEndTime; } set { _createEndTime = value; } }
        public DateTime? UpdateStartTime { get { return _updateStartTime; } set { _updateStartTime = value; } }
        public DateTime? UpdateEndTime { get { return _updateEndTime; } set { _updateEndTime = value; } }
    }
}
