/*
 * Stores the calculator's sensor choice, a type code and a sensor name, in static fields backed by
 * a profile config file, loading them in the static constructor and saving each change. GetSensor
 * turns that choice into a TemperatureSensor: type 0 finds a thermocouple by name, falling back to
 * K; type 1 tries a built-in RTD, then the sensor database, falling back to Pt100_385; any other
 * type returns null.
 */
using System;
using System.Collections.Generic;
using SelreFen.IO.Profile;

namespace ALVENEX.Apps.ThermalCalculator
{
    using ALVENEX.Core;
    using ALVENEX.Core.Module;
    using SelreFen.Formulae.Temperature;
    using TCS = SelreFen.Formulae.Temperature.TCS;
    using RTDS = SelreFen.Formulae.Temperature.RTDS;

    public class ThermalSettings
    {
        #region 
        private static iProfile _profile = null;
        /// <summary>
        /// Opens the config file on first use and reuses that instance for every later read and
        /// write.
        /// </summary>
        private static iProfile Profile
        {
            get
            {
                if (_profile == null)
                {
                    _profile = new iProfile(String.Format(@"{0}\Applications\ThermalSettings.config", FilePath.Profiles));
                }
                return _profile;
            }
        }

        private static Int32 _sensorType = 1;
        public static Int32 iSensorType
        {
            get { return _sensorType; }
            set
            {
                // Writes to the profile only when the value actually changes, so repeated
                // identical assignments don't touch the file.
                if (_sensorType != value)
                {
                    _sensorType = value;
                    Profile.SetValue("Sensor", "SensorType", value);
                }
            }
        }

        private static String _sensorName = "PT100(385)";
        public static String SensorName
        {
            get { return _sensorName; }
            set
            {
                if (value != _sensorName)
                {
                    _sensorName = value;
                    Profile.SetValue("Sensor", "SensorName", value);
                }
            }
        }

        /// <summary>
        /// If SensorType isn't a valid integer, int.Parse throws before the name is read, so both
        /// fields keep their defaults of 1 and "PT100(385)".
        /// </summary>
        static ThermalSettings()
        {
            try
            {
                _sensorType = int.Parse(Profile.GetValue("Sensor", "SensorType", "1"));
                _sensorName = Profile.GetValue("Sensor", "SensorName", "PT100(385)");
            }
            catch { }
        }
        #endregion

        #region --== 取得傳感器值 ==--
        public static TemperatureSensor GetSensor()
        {
            TemperatureSensor sensor = null;
            switch (ThermalSettings.iSensorType)
            {
                case 0: //TC
                    TCS.TC tc = TCS.TC.GetTCByName(ThermalSettings.SensorName);
                    // An unrecognised thermocouple name quietly becomes type K rather than
                    // returning null.
                    if (tc == null)
                        sensor = TCS.TC.K;
                    else
                        sensor = tc;
                    break;
                case 1: //RTD
                    RTDS.RTD rtd = RTDS.RTD.GetRTDByName(ThermalSettings.SensorName, false);
                    sensor = rtd;
                    if (rtd == null)
                    {
                        // Runs only when the name isn't a built-in RTD, searching the database by
                        // the stored sensor name.
                        SelreFen.SensorLib.SearchCondition searchCondition = new SelreFen.SensorLib.SearchCondition();
                        searchCondition.SearchAll = false;
                        searchCondition.IsReadOnlyEnable = true;
                        searchCondition.IsReadOnly = false;
                        searchCondition.SensorString = ThermalSettings.SensorName;

                        List<SelreFen.SensorLib.TemperatureSensorInfo> sensorInfos = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensorInfo(searchCondition);
                        SelreFen.SensorLib.TemperatureSensorInfo sensorInfo = null;
                        // Only the first result whose name equals the setting, ignoring case, is
                        // used, and its full record is then loaded by Id.
                        foreach (var s in sensorInfos)
                        {
                            if (s.Name.Equals(ThermalSettings.SensorName, StringComparison.OrdinalIgnoreCase))
                            {
                                sensorInfo = SelreFen.SensorLib.DataAccess.TableUUTSensor.GetSensor(s.Id);
                                break;
                            }
                        }

                        if (sensorInfo != null)
                        {
                            sensor = SensorInfosMgr.GetSensor(sensorInfo);
                        }
                    }

                    // Catches both an unknown name and a database lookup that yields nothing, so
                    // RTD mode always ends with a sensor.
                    if (sensor == null)
                    {
                        sensor = RTDS.RTD.Pt100_385;
                    }
                    break;
            }
            return sensor;
        }
        #endregion
    }
}
