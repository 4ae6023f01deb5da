/*
 * Holds filter values for searching test results: device and test text, result type, pass state,
 * operator, category list, executed time range and LatestCount. A new instance has null for every
 * text and nullable member, an empty DeviceCategory list and a LatestCount of -1. Only plain
 * property access is defined; reading these values into a query happens elsewhere.
 */
using System;
using System.Collections.Generic;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Serialization.SearchCandition
{
    public class DIResultSearchCandition
    {
        private string _deviceName;
        private string _deviceSN;
        /// <summary>
        /// Created empty rather than null, so categories can be added straight away. The setter can
        /// still replace it with null.
        /// </summary>
        private List<int> _deviceCategory = new List<int>();
        private string _testName;
        /// <summary>
        /// Nullable, so "no result type chosen" is kept apart from every real TResultType value.
        /// </summary>
        private TResultType? _resultType;
        private string _operator;
        /// <summary>
        /// Three states: null, true or false, so leaving pass state unset differs from asking for
        /// failed results.
        /// </summary>
        private bool? _isPassed;
        /// <summary>
        /// Both ends of the executed time range start as null and are set independently.
        /// </summary>
        private DateTime? _executedStartTime = null;
        private DateTime? _executedEndTime = null;
        /// <summary>
        /// Starts at -1 rather than 0, a value no row count can take.
        /// </summary>
        private int _latestCount = -1;

        public string DeviceName
        {
            get { return _deviceName; }
            set { _deviceName = value; }
        }

        public string DeviceSN
        {
            get { return _deviceSN; }
            set { _deviceSN = value; }

        }

        public List<int> DeviceCategory
        {
            get { return _deviceCategory; }
            set { _deviceCategory = value; }
        }

        public string TestName
        {
            get { return _testName; }
            set { _testName = value; }
        }

        public TResultType? ResultType
        {
            get { return _resultType; }
            set { _resultType = value; }
        }
        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }
        public bool? IsPassed
        {
            get { return _isPassed; }
            set { _isPassed = value; }
        }
        public DateTime? ExecutedStartTime
        {
            get { return _executedStartTime; }
            set { _executedStartTime = value; }
        }
        public DateTime? ExecutedEndTime
        {
            get { return _executedEndTime; }
            set { _executedEndTime = value; }
        }
        public int LatestCount
        {
            get { return _latestCount; }
            set { _latestCount = value; }
        }
    }
}
