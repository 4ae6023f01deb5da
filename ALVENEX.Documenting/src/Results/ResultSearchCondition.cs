/*
 * Carries the filter values for a search over stored results as plain read/write properties, with
 * no validation and no logic linking one field to another. Text fields start as empty strings, and
 * the category, result type, pass state and time bounds start as null. The code that runs a search
 * decides how each field is applied.
 */
using System;

using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Results
{
    public class ResultSearchCondition
    {
        /// <summary>
        /// Starts as true. Nothing in this class clears it when a specific filter below is set.
        /// </summary>
        bool _searchAll = true;
        public bool SearchAll
        {
            get { return _searchAll; }
            set { _searchAll = value; }
        }

        string _deviceName = string.Empty;
        public string DeviceName
        {
            get { return _deviceName; }
            set { _deviceName = value; }
        }

        string _deviceSN = string.Empty;
        public string DeviceSN
        {
            get { return _deviceSN; }
            set { _deviceSN = value; }
        }

        /// <summary>
        /// The nullable criteria start as null, which keeps them apart from the string criteria
        /// that start empty.
        /// </summary>
        int? _deviceCategory = null;
        public int? DeviceCategory
        {
            get { return _deviceCategory; }
            set { _deviceCategory = value; }
        }

        string _testName = string.Empty;
        public string TestName
        {
            get { return _testName; }
            set { _testName = value; }
        }

        TResultType? _resultType = null;
        public TResultType? ResultType
        {
            get { return _resultType; }
            set { _resultType = value; }
        }

        string _operator = string.Empty;
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        bool? _isPassed = null;
        public bool? IsPassed
        {
            get { return _isPassed; }
            set { _isPassed = value; }
        }

        /// <summary>
        /// The start and end bounds are stored independently. Nothing here checks that the start
        /// comes before the end or that both are set.
        /// </summary>
        DateTime? _executedStartTime = null;
        public DateTime? ExecutedStartTime
        {
            get { return _executedStartTime; }
            set { _executedStartTime = value; }
        }

        DateTime? _executedEndTime = null;
        public DateTime? ExecutedEndTime
        {
            get { return _executedEndTime; }
            set { _executedEndTime = value; }
        }
    }
}
