/*
 * Defines a step test result and the two payloads StepTestDataManager stores with it:
 * ConfigurationInfo, written as protobuf, and TestData, written as JSON with type names. TestData
 * groups setpoint arrays by repeat index in one dictionary. Add, RemoveLastOne, Clear and
 * GetItemCount expect keys 1 to 3 to exist, which the bool constructor creates.
 */
using System;
using ProtoBuf;

namespace ALVENEX.Apps.StepTest
{
    /// <summary>
    /// Header fields map to the Guid, Operator, Notes and TestDate columns. The parameterless
    /// constructor is used by LoadHeadPage and LoadInfo, which leave ConfigInfo and TestData null
    /// until they are filled.
    /// </summary>
    public class StepTestResult
    {
        string _guid;
        string _recordOperator;
        string _recordNote;
        DateTime _recordDate;
        ConfigurationInfo _configInfo;
        TestData _testData;

        public string Guid
        {
            get { return _guid; }
            set { _guid = value; }
        }

        public string RecordOperator
        {
            get { return _recordOperator; }
            set { _recordOperator = value; }
        }

        public string RecordNote
        {
            get { return _recordNote; }
            set { _recordNote = value; }
        }

        public DateTime RecordDate
        {
            get { return _recordDate; }
            set { _recordDate = value; }
        }

        public ConfigurationInfo ConfigInfo
        {
            get { return _configInfo; }
            set { _configInfo = value; }
        }

        public TestData TestData
        {
            get { return _testData; }
            set { _testData = value; }
        }

        public StepTestResult(string guid, string recordOperator, string recordNote, DateTime testDate, ConfigurationInfo configInfo, TestData testData)
        {
            Guid = guid;
            RecordOperator = recordOperator;
            RecordNote = recordNote;
            RecordDate = testDate;
            ConfigInfo = configInfo;
            TestData = testData;
        }

        public StepTestResult()
        {

        }
    }

    /// <summary>
    /// The ProtoMember numbers identify fields inside stored Configuration blobs. Changing or
    /// reusing a number stops saved rows from decoding into the same properties.
    /// </summary>
    [ProtoContract]
    public class ConfigurationInfo
    {
        [ProtoMember(1)]
        public string CtrllerUnitName { get; set; }

        [ProtoMember(2)]
        public bool IsExternalOnline { get; set; }

        [ProtoMember(3)]
        public string ExternalName { get; set; }

        [ProtoMember(4)]
        public bool CHAVisible { get; set; }

        [ProtoMember(5)]
        public string CHAUnitName { get; set; }

        [ProtoMember(6)]
        public bool CHBVisible { get; set; }

        [ProtoMember(7)]
        public string CHBUnitName { get; set; }

        public ConfigurationInfo(string ctrllerUnitName, bool isExternalOnline,string externalName, bool chaVisible,string chaUnitName, bool chbVisible,string chbUnitName)
        {
            CtrllerUnitName = ctrllerUnitName;
            IsExternalOnline = isExternalOnline;
            ExternalName = externalName;
            CHAVisible = chaVisible;
            CHAUnitName = chaUnitName;
            CHBVisible = chbVisible;
            CHBUnitName = chbUnitName;
        }
        /// <summary>
        /// protobuf-net needs a parameterless constructor to create the instance before filling its
        /// members.
        /// </summary>
        public ConfigurationInfo()
        {

        }
    }

    [ProtoContract]
    public class TestData
    {
        /// <summary>
        /// Keyed by repeat index, and each list holds setpoint arrays in the order they were added.
        /// </summary>
        protected System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<double[]>> _innerList = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<double[]>>(3);

        /// <summary>
        /// Leaves the dictionary empty. When JSON is read, Json.NET fills the dictionary exposed by
        /// Points.
        /// </summary>
        public TestData()
        {
        }

        /// <summary>
        /// The argument is not used: every call creates empty lists for repeat indices 1, 2 and 3.
        /// </summary>
        public TestData(bool defauLtEnable)
        {
            _innerList.Add(1, new System.Collections.Generic.List<double[]>());
            _innerList.Add(2, new System.Collections.Generic.List<double[]>());
            _innerList.Add(3, new System.Collections.Generic.List<double[]>());
        }

        public void Add(int repeatIndex, int currentIndex, double[] setpoint)
        {
            // Indices outside 1 to 3 are ignored without error.
            if (repeatIndex <= 0 || repeatIndex > 3)
                return;

            // An existing non-null slot is overwritten, and otherwise the setpoint is appended.
            // For example, with 2 items, currentIndex 1 replaces the second item, while
            // currentIndex 5 appends a third item.
            if (_innerList[repeatIndex].Count > currentIndex && _innerList[repeatIndex][currentIndex] != null)
            {
                _innerList[repeatIndex][currentIndex] = setpoint;
            }
            else
            {
                _innerList[repeatIndex].Add(setpoint);
            }
        }

        public void RemoveLastOne(int repeatIndex)
        {
            if (repeatIndex <= 0 || repeatIndex > 3)
                return;

            // The list must be non-empty. On an empty list, RemoveAt(-1) throws
            // ArgumentOutOfRangeException.
            _innerList[repeatIndex].RemoveAt(_innerList[repeatIndex].Count - 1);
        }

        public void Clear()
        {
            // The keys stay and only their lists are emptied. All three keys must exist, or a
            // KeyNotFoundException is thrown.
            _innerList[1].Clear();
            _innerList[2].Clear();
            _innerList[3].Clear();
        }

        /// <summary>
        /// Counts repeat-index keys (3 after the bool constructor), not stored setpoints.
        /// </summary>
        int Count
        {
            get
            {
                return _innerList.Count;
            }
        }

        public int GetItemCount(int repeatIndex)
        {
                // Unlike Add, there is no range check here, so a missing key throws
                // KeyNotFoundException.
                return _innerList[repeatIndex].Count;

        }

        /// <summary>
        /// Points is the public member that Json.NET writes into the TestData column. It returns
        /// the live dictionary, so changes made through it affect this instance.
        /// </summary>
        public System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<double[]>> Points
        {
            get { return _innerList; }
        }

        public virtual System.Collections.Generic.List<double[]> this[int repeatIndex]
        {
            get
            {
                // Returns null instead of throwing when the repeat index has no list.
                if (_innerList.ContainsKey(repeatIndex))
                    return _innerList[repeatIndex];
                else
                    return null;
            }
        }
    }
}
