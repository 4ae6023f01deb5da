/*
 * Carries a task's test settings and the conditions of a run (operator, temperature and its unit,
 * humidity and run time) in a protobuf-net contract. The constructor copies these from a
 * TTestInfo, converting the contact settings through TContactTestSettings.Convert and assigning
 * the process and standard settings directly. A new empty instance starts at 25 degrees Celsius
 * and a humidity of 60.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;
using SelreFen.Application.Core;
using ALVENEX.Documenting.Tasks;

namespace ALVENEX.Documenting.Serialization.DITasks
{
    /// <summary>
    /// The stored form of TTestInfo: the test settings of a task and the conditions it was run in.
    /// </summary>
    [ProtoContract]
    public class DITestInfo
    {
        private DIProcessTestSettings _processTestSetting;
        /// <summary>
        /// Starts as an empty list, but the TTestInfo constructor replaces it with whatever
        /// TContactTestSettings.Convert returns.
        /// </summary>
        private List<DIContactTestSettings> _contactTestSettingList = new List<DIContactTestSettings>();
        private string _operator = string.Empty;
        private float _temperature = 25f;
        private int _temperatureUnitId = TemperatureUnit.C.Id;
        private DateTime _executeDateTime;
        private int _humidity = 60;
        private DIStandardSettings _standardSettings;
        private bool _indicationEnable;
        private bool _contactEnable;
        private bool _analogEnable;

        [ProtoMember(1)]
        public DIProcessTestSettings ProcessTestSetting { get { return _processTestSetting; } set { _processTestSetting = value; } }
        [ProtoMember(2)]
        public List<DIContactTestSettings> ContactTestSettingList { get { return _contactTestSettingList; } set { _contactTestSettingList = value; } }
        [ProtoMember(3)]
        public string Operator { get { return _operator; } set { _operator = value; } }
        /// <summary>
        /// Temperature, TemperatureUnitId and Humidity are IsRequired, so protobuf-net always
        /// writes them. Otherwise a stored temperature of 0 would be skipped and read back as the
        /// initializer's 25, and a humidity of 0 as 60.
        /// </summary>
        [ProtoMember(4, IsRequired = true)]
        public float Temperature { get { return _temperature; } set { _temperature = value; } }
        [ProtoMember(5, IsRequired = true)]
        public int TemperatureUnitId { get { return _temperatureUnitId; } set { _temperatureUnitId = value; } }
        [ProtoMember(6)]
        public DateTime ExecuteDateTime { get { return _executeDateTime; } set { _executeDateTime = value; } }
        [ProtoMember(7, IsRequired = true)]
        public int Humidity { get { return _humidity; } set { _humidity = value; } }
        [ProtoMember(8)]
        public DIStandardSettings StandardSettings { get { return _standardSettings; } set { _standardSettings = value; } }
        [ProtoMember(9)]
        public bool IndicationEnable { get { return _indicationEnable; } set { _indicationEnable = value; } }
        [ProtoMember(10)]
        public bool ContactEnable { get { return _contactEnable; } set { _contactEnable = value; } }
        [ProtoMember(11)]
        public bool AnalogEnable { get { return _analogEnable; } set { _analogEnable = value; } }

        public DITestInfo()
        {
        }

        public DITestInfo(TTestInfo testInfo)
        {
            ProcessTestSetting = testInfo.ProcessSetting;
            ContactTestSettingList = TContactTestSettings.Convert(testInfo.ContactTestSettingList);
            Operator = testInfo.Operator;
            Temperature = testInfo.Temperature;
            // With no unit on the source, the Celsius id is stored, matching the field's default.
            TemperatureUnitId = testInfo.TemperatureUnit == null ? TemperatureUnit.C.Id : testInfo.TemperatureUnit.Id;
            if (testInfo.ExecuteDateTime != null)
                ExecuteDateTime = testInfo.ExecuteDateTime;
            Humidity = testInfo.Humidity;
            StandardSettings = testInfo.StandardSettings;
            IndicationEnable = testInfo.IndicationEnable;
            ContactEnable = testInfo.ContactEnable;
            AnalogEnable = testInfo.AnalogEnable;
        }
    }
}
