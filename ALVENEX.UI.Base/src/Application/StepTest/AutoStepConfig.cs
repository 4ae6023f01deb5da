/*
 * Holds one step-test setup: the temperature range with its unit, the step points, step time,
 * stroke, cycle counts, a description and date, and two electric channel records. The static
 * methods keep a single instance in a JSON file under the profiles folder. GetStepConfig returns
 * the stored setup, or writes and returns a default one when no file exists, and SaveStepConfig
 * replaces the file. Convert and DeepCopy build independent copies, Convert also rescaling every
 * temperature value into another unit. A static handler is raised when the channels-attached flag
 * changes through its property.
 */
using System;
using System.Collections.Generic;
using ALVENEX.Core;
using ALVENEX.Module;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using SelreFen.Application.Core;
using Newtonsoft.Json;
using System.IO;
using System.Text;

namespace ALVENEX.UI.Base.Application.StepTest
{
    public class AutoStepConfig
    {
        private const char SetpointSeparator = ':';

        /// <summary>
        /// Shared by every instance; the ElectricChannelsAttached setter invokes it with the new
        /// value, and only when the value actually changes.
        /// </summary>
        public static AppElectricChannelsAttachedChangedHandler OnAppElectricChannelsAttachedChangedEvent = null;
        private int _number;
        private double _rangeLow;
        private double _rangeUpper;
        private int _stroke;
        private int _stepTime;
        private int _cycleTimes;
        private int _cycleTimesCustom;
        private bool _isKeepRecord;
        private string _description;
        private DateTime _configDate;
        private List<double> _stepPoints = new List<double>();
        private int _rangeUnitId;
        private bool _ElectricChannelsAttached;
        private ElectricChannelInfo _chaInfo;
        private ElectricChannelInfo _chbInfo;

        #region .ctor

        /// <summary>
        /// The number starts at -1 and the description at a placeholder. The range defaults to the
        /// controller's inner limits, which are read in Celsius and converted into RangeUnit.
        /// </summary>
        public AutoStepConfig()
        {
            _number = -1;
            _description = "------";
            _configDate = DateTime.MinValue;
            // This must run before the two conversions below, because RangeUnit is resolved from
            // this id. Since the id is Celsius here, the conversions are from Celsius to Celsius.
            _rangeUnitId = TemperatureUnit.C.Id;
            _rangeLow = Unit.Convert(Controller.Entity.InnerLRV, TemperatureUnit.C, RangeUnit);
            _rangeUpper = Unit.Convert(Controller.Entity.InnerURV, TemperatureUnit.C, RangeUnit);
            _cycleTimes = 1;
            _isKeepRecord = false;
            _cycleTimesCustom = 1;
            _stroke = 0;
            _stepTime = 60;
            // Seeded from the global electricity settings through the field, so no change event is
            // raised during construction.
            _ElectricChannelsAttached = ElectricitySettings.ElectricChannelsAttached;
            _chaInfo = new ElectricChannelInfo();
            _chbInfo = new ElectricChannelInfo();
        }

        /// <summary>
        /// Passing true seeds the step list with two points, the range low and then the range upper
        /// value. GetStepConfig uses this form for the default file.
        /// </summary>
        public AutoStepConfig(bool defauLtEnable)
            : this()
        {
            if (defauLtEnable)
            {
                _stepPoints.Add(_rangeLow);
                _stepPoints.Add(_rangeUpper);
            }
        }

        #endregion

        #region Public Properties

        public int Number
        {
            get { return _number; }
            set { _number = value; }
        }

        public double RangeLow
        {
            get { return _rangeLow; }
            set { _rangeLow = value; }
        }

        public double RangeUpper
        {
            get { return _rangeUpper; }
            set { _rangeUpper = value; }
        }

        public List<double> StepPoints
        {
            get { return _stepPoints; }
            set { _stepPoints = value; }
        }

        public int Stroke
        {
            get { return _stroke; }
            set { _stroke = value; }
        }

        public int StepTime
        {
            get { return _stepTime; }
            set { _stepTime = value; }
        }

        public int CycleTimes
        {
            get { return _cycleTimes; }
            set { _cycleTimes = value; }
        }

        public int CycleTimesCustom
        {
            get { return _cycleTimesCustom; }
            set { _cycleTimesCustom = value; }
        }

        public bool IsKeepRecord
        {
            get { return _isKeepRecord; }
            set { _isKeepRecord = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public DateTime ConfigDate
        {
            get { return _configDate; }
            set { _configDate = value; }
        }

        /// <summary>
        /// Only the id is persisted. Each get looks the unit up by id again, and set keeps only the
        /// unit's Id.
        /// </summary>
        [JsonIgnore]
        public Unit RangeUnit
        {
            get { return Units.GetUnitById(RangeUnitId); }
            set { RangeUnitId = value.Id; }
        }

        public int RangeUnitId
        {
            get { return _rangeUnitId; }
            set { _rangeUnitId = value; }
        }

        /// <summary>
        /// Left out of JSON and raises the static handler when the value changes. The Serialize
        /// twin below carries the same field to and from the file without raising it.
        /// </summary>
        [JsonIgnore]
        public bool ElectricChannelsAttached
        {
            get { return _ElectricChannelsAttached; }
            set
            {
                if (_ElectricChannelsAttached == value)
                {
                    return;
                }
                _ElectricChannelsAttached = value;
                if (OnAppElectricChannelsAttachedChangedEvent != null)
                    OnAppElectricChannelsAttachedChangedEvent(value);
            }
        }

        /// <summary>
        /// Reads and writes the same field as ElectricChannelsAttached but skips the handler, so
        /// loading a file never raises the change event.
        /// </summary>
        public bool ElectricChannelsAttachedSerialize
        {
            get { return _ElectricChannelsAttached; }
            set { _ElectricChannelsAttached = value; }
        }

        public ElectricChannelInfo Ch1Info
        {
            get { return _chaInfo; }
            set { _chaInfo = value; }
        }

        public ElectricChannelInfo Ch2Info
        {
            get { return _chbInfo; }
            set { _chbInfo = value; }
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// One fixed file under the profiles folder holds the saved setup, and both GetStepConfig
        /// and SaveStepConfig use it.
        /// </summary>
        private static string path = string.Format(@"{0}\Applications\StepTest\StepTest.config", FilePath.Profiles);
        /// <summary>
        /// If the file is missing, this creates its folder, writes a default setup with two step
        /// points and returns that same instance. Otherwise it reads the file and returns the
        /// deserialized object.
        /// </summary>
        public static AutoStepConfig GetStepConfig()
        {
            AutoStepConfig stepConfig = null;
            JsonSerializerSettings setting = new JsonSerializerSettings();
            setting.TypeNameHandling = TypeNameHandling.All;
            if (!File.Exists(path))
            {
                string dir = Path.GetDirectoryName(path);
                if (!Directory.Exists(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                using (StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8))
                {
                    stepConfig = new AutoStepConfig(true);
                    var json = JsonConvert.SerializeObject(stepConfig, Newtonsoft.Json.Formatting.Indented, setting);
                    sw.Write(json);
                }
            }
            else
            {
                using (StreamReader sr = new StreamReader(path, Encoding.UTF8))
                {
                    string json = sr.ReadToEnd();
                    JsonSerializerSettings readSetting = new JsonSerializerSettings();
                    // Writing embeds type names, but reading uses None, so the declared property
                    // types decide which objects are built from the JSON.
                    readSetting.TypeNameHandling = TypeNameHandling.None;
                    stepConfig = (AutoStepConfig)JsonConvert.DeserializeObject(json, typeof(AutoStepConfig), readSetting);
                }
            }
            return stepConfig;
        }

        /// <summary>
        /// Creates the folder when needed and removes any old file, then writes the whole setup as
        /// indented UTF-8 JSON with type names.
        /// </summary>
        public static void SaveStepConfig(AutoStepConfig stepConfig)
        {
            string dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            JsonSerializerSettings setting = new JsonSerializerSettings();
            setting.TypeNameHandling = TypeNameHandling.All;
            using (StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8))
            {
                var json = JsonConvert.SerializeObject(stepConfig, Newtonsoft.Json.Formatting.Indented, setting);
                sw.Write(json);
            }
        }

        /// <summary>
        /// Works on a deep copy, so the argument is left unchanged. The range limits and every step
        /// point are converted from srcUnit to dstUnit, and the copy's unit is set to dstUnit. The
        /// caller must pass the source's real unit as srcUnit, because the copy's stored unit is
        /// not consulted.
        /// </summary>
        public static AutoStepConfig Convert(AutoStepConfig autoStepConfig, Unit srcUnit, Unit dstUnit)
        {
            AutoStepConfig ret = DeepCopy(autoStepConfig);
            ret.RangeUnit = dstUnit;
            ret.RangeLow = Unit.Convert(ret.RangeLow, srcUnit, dstUnit);
            ret.RangeUpper = Unit.Convert(ret.RangeUpper, srcUnit, dstUnit);
            for (int i = 0; i < ret.StepPoints.Count; i++)
            {
                ret.StepPoints[i] = Unit.Convert(ret.StepPoints[i], srcUnit, dstUnit);
            }
            return ret;
        }

        /// <summary>
        /// Starts from a fresh instance and copies the listed values across. Number is not among
        /// them, so the copy keeps the constructor's -1.
        /// </summary>
        public static AutoStepConfig DeepCopy(AutoStepConfig autoStepConfig)
        {
            AutoStepConfig copy = new AutoStepConfig();
            copy.RangeUnit = autoStepConfig.RangeUnit;
            copy.RangeLow = autoStepConfig.RangeLow;
            copy.RangeUpper = autoStepConfig.RangeUpper;
            copy.StepTime = autoStepConfig.StepTime;
            copy.Stroke = autoStepConfig.Stroke;
            copy.CycleTimes = autoStepConfig.CycleTimes;
            copy.CycleTimesCustom = autoStepConfig.CycleTimesCustom;
            copy.IsKeepRecord = autoStepConfig.IsKeepRecord;
            // The points go through a new array into the copy's own list, so later edits to either
            // list do not affect the other.
            double[] addArray = new double[autoStepConfig.StepPoints.Count];
            autoStepConfig.StepPoints.CopyTo(addArray);
            copy.StepPoints.AddRange(addArray);
            copy.Description = autoStepConfig.Description;
            copy.ConfigDate = autoStepConfig.ConfigDate;
            // Going through the property here raises the static handler whenever the source value
            // differs from the value the constructor read from the settings.
            copy.ElectricChannelsAttached = autoStepConfig.ElectricChannelsAttached;
            // Each channel record is built with the ElectricChannelInfo constructor that takes the
            // source, instead of sharing the source's reference.
            copy.Ch1Info = new ElectricChannelInfo(autoStepConfig.Ch1Info);
            copy.Ch2Info = new ElectricChannelInfo(autoStepConfig.Ch2Info);
            return copy;
        }

        #endregion
    }
}
