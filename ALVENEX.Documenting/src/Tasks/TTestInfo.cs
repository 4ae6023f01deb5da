/*
 * Runtime form of a task's test information: process and standard settings, a list of contact-test
 * settings, enable flags for indication, contact and analog testing, the operator, the execution
 * time, and the ambient conditions. Implicit operators convert to and from DITestInfo and map null
 * to null. The DITestInfo constructor converts the contact list and resolves the temperature unit
 * from its stored id.
 */
using System.Collections.Generic;
using ALVENEX.Documenting.Serialization.DITasks;
using SelreFen.Application.Core;

namespace ALVENEX.Documenting.Tasks
{
    public class TTestInfo
    {
        private TProcessTestSettings _ProcessSetting;
        private bool _indicationEnable;
        private bool _contactEnable;
        private bool _analogEnable;

        public TProcessTestSettings ProcessSetting
        {
            get
            {
                return _ProcessSetting;
            }
            set
            {
                _ProcessSetting = value;
            }
        }
        /// <summary>
        /// The list is never null after construction unless a caller assigns null.
        /// </summary>
        public List<TContactTestSettings> ContactTestSettingList { get => _ContactTestSettingList; set => _ContactTestSettingList = value; }
        public bool IndicationEnable
        {
            get
            {
                return _indicationEnable;
            }
            set
            {
                _indicationEnable = value;
            }
        }
        public bool ContactEnable
        {
            get
            {
                return _contactEnable;
            }
            set
            {
                _contactEnable = value;
            }
        }
        public bool AnalogEnable
        {
            get
            {
                return _analogEnable;
            }
            set
            {
                _analogEnable = value;
            }
        }


        /// <summary>
        /// The list is initialized here so that the three-argument constructor can call AddRange.
        /// Field initializers run before any constructor body, whatever their position in the
        /// class.
        /// </summary>
        private List<TContactTestSettings> _ContactTestSettingList = new List<TContactTestSettings>();
        private string _Operator = string.Empty;
        public string Operator { get => _Operator; set => _Operator = value; }
        private DateTimeEx _ExecuteDateTime;
        /// <summary>
        /// Ambient conditions default to a temperature of 25 in degrees C and a humidity of 60.
        /// </summary>
        private float _Temperature = 25f;
        private TemperatureUnit _TemperatureUnit = TemperatureUnit.C;
        private int _Humidity = 60;
        private TStandardSettings _StandardSettings;

        public DateTimeEx ExecuteDateTime { get => _ExecuteDateTime; set => _ExecuteDateTime = value; }
        public float Temperature { get => _Temperature; set => _Temperature = value; }
        public TemperatureUnit TemperatureUnit { get => _TemperatureUnit; set => _TemperatureUnit = value; }
        public int Humidity { get => _Humidity; set => _Humidity = value; }
        public TStandardSettings StandardSettings { get => _StandardSettings; set => _StandardSettings = value; }


        public TTestInfo()
        {

        }

        /// <summary>
        /// AddRange copies the given items into the existing list; a null contact list throws.
        /// </summary>
        public TTestInfo(TProcessTestSettings process, TStandardSettings standard, List<TContactTestSettings> contact)
        {
            ProcessSetting = process;
            StandardSettings = standard;
            ContactTestSettingList.AddRange(contact);
        }

        /// <summary>
        /// The contact list stays empty, and the ambient fields keep their defaults.
        /// </summary>
        public TTestInfo(TProcessTestSettings process, TStandardSettings standard)
        {
            ProcessSetting = process;
            StandardSettings = standard;
        }

        public TTestInfo(DITestInfo diTestInfo)
        {
            ProcessSetting = diTestInfo.ProcessTestSetting;
            // Replaces the initial empty list with a newly converted copy of the stored list.
            ContactTestSettingList = _ContactTestSettingList = TContactTestSettings.Convert(diTestInfo.ContactTestSettingList);
            Operator = diTestInfo.Operator;
            Temperature = diTestInfo.Temperature;
            // The as cast gives null when the unit found for the id is not a TemperatureUnit, and
            // in that case it replaces the C default.
            TemperatureUnit = Units.GetUnitById(diTestInfo.TemperatureUnitId) as TemperatureUnit;
            ExecuteDateTime = diTestInfo.ExecuteDateTime;
            Humidity = diTestInfo.Humidity;
            StandardSettings = diTestInfo.StandardSettings;
            IndicationEnable = diTestInfo.IndicationEnable;
            ContactEnable = diTestInfo.ContactEnable;
            AnalogEnable = diTestInfo.AnalogEnable;
        }

        /// <summary>
        /// Null maps to null, so a task without test info still converts.
        /// </summary>
        public static implicit operator DITestInfo(TTestInfo testInfo)
        {
            return testInfo == null ? null : new DITestInfo(testInfo);
        }

        public static implicit operator TTestInfo(DITestInfo diTestInfo)
        {
            return diTestInfo == null ? null : new TTestInfo(diTestInfo);
        }
    }
}
