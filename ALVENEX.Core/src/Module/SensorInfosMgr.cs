using System;
using System.Drawing;
using ALVENEX.Core.Settings;
using ALVENEX.Resources;
using SelreFen.Formulae.Temperature;
using SelreFen.Formulae.Temperature.CotPRTReferenceFunc;
using SelreFen.Formulae.Temperature.NTCS;
using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.Formulae.Temperature.SPRTS;
using SelreFen.Formulae.Temperature.TCS;
using SelreFen.SensorLib;
using SelreFen.SensorLib.DataAccess;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;

namespace ALVENEX.Core.Module
{
    /// <summary>
    /// The sensor library of the program: opens Sensors.db at start-up, turns its records into
    /// formula sensors, converts between records and smart probe data, and gives the heads and
    /// colours the sensor lists draw.
    /// </summary>
    public static class SensorInfosMgr
    {
        /// <summary>
        /// Sensors.db beside the other profiles, so it is backed up and restored with them.
        /// </summary>
        private static readonly string SensorLibPath = FilePath.Profiles + @"\SensorLib\Sensors.db";

        /// <summary>
        /// Smart probe type bytes (SmartReferenceSensorInfo.SensorType).
        /// </summary>
        private const byte SmartCVD = 0x01;
        private const byte SmartSPRT = 0x02;

        /// <summary>
        /// Unit id of °C, in which sensors take their calibration corrections.
        /// </summary>
        private const int TemperatureUnitC = 1001;

        /// <summary>
        /// Head colour of the built-in (industry) sensors.
        /// </summary>
        public static readonly Color HeadTextIndustyColor = Color.FromArgb(230, 120, 0);

        /// <summary>
        /// Head colour of the user's library sensors.
        /// </summary>
        public static readonly Color HeadTextCustomColor = Color.FromArgb(0, 120, 215);

        // The heads are read on every use so that they follow a change of language. Lists and
        // SensorMgrForm compare them to choose an editor, so each kind has its own text.
        public static string RTDHead
        {
            get { return StringsManager.GetString(StringsConstants.ATC_Sensor_RTD); }
        }

        /// <summary>
        /// The built-in RTD curves; told apart from RTDHead by HeadTextIndustyColor.
        /// </summary>
        public static string StandardRTDHead
        {
            get { return RTDHead; }
        }

        public static string CVDHead
        {
            get { return StringsManager.GetString(StringsConstants.ATC_Sensor_CVD); }
        }

        public static string SPRTHead
        {
            get { return StringsManager.GetString(StringsConstants.ATC_Sensor_SPRT); }
        }

        public static string SmartCVDHead
        {
            get { return string.Format("{0} {1}", StringsManager.GetString(StringsConstants.ATC_Sensor_Smart), CVDHead); }
        }

        public static string SmartSPRTHead
        {
            get { return string.Format("{0} {1}", StringsManager.GetString(StringsConstants.ATC_Sensor_Smart), SPRTHead); }
        }

        public static string NTCHead
        {
            get { return StringsManager.GetString(StringsConstants.ATC_Sensor_Thermistor); }
        }

        public static string STCHead
        {
            get { return StringsManager.GetString(StringsConstants.ATC_Sensor_StandardTC); }
        }

        public static string TCHead
        {
            get { return "TC"; }
        }

        /// <summary>
        /// Opens (or creates) the sensor library; TableUUTSensor works on it from then on.
        /// </summary>
        public static void InitializeSensorLib()
        {
            SensorSQLiteHelper.InitializeSensorSQLiteHelper(SensorLibPath);
        }

        /// <summary>
        /// The formula sensor of a whole library record (as TableUUTSensor.GetSensor reads it),
        /// bound to the record; null for null or a kind that has no formula here.
        /// </summary>
        public static TemperatureSensor GetSensor(TemperatureSensorInfo info)
        {
            TemperatureSensor sensor = null;
            string id = info == null ? null : info.Id.ToString();
            if (info is RTDCVDSensor)
            {
                RTDCVDSensor cvd = (RTDCVDSensor)info;
                sensor = new CVDEquation(id, cvd.SN, cvd.Name, cvd.R0, cvd.A, cvd.B, cvd.C);
                if (cvd.TMax > cvd.TMin)
                {
                    sensor.TMin = cvd.TMin;
                    sensor.TMax = cvd.TMax;
                }
                sensor.EMin = cvd.RMax > cvd.RMin ? cvd.RMin : sensor.ConvertToElectrical(sensor.TMin);
                sensor.EMax = cvd.RMax > cvd.RMin ? cvd.RMax : sensor.ConvertToElectrical(sensor.TMax);
            }
            else if (info is SPRTSensor)
            {
                SPRTSensor s = (SPRTSensor)info;
                sensor = new SPRT(id, s.SN, s.Name, s.TMin, s.TMax, s.Rtp, s.W660_323, s.a, s.b, s.c, s.d, s.a4, s.b4,
                    (CotPRTSensorLR)s.LRType, (CotPRTSensorHR)s.HRType);
                if (s.SensorCalibrateInfo != null)
                    sensor.CaliData = SensorCalibrateDataInfo.GetLinearCalCorrectValue(TemperatureUnitC, s.SensorCalibrateInfo);
            }
            else if (info is NTCSensor)
            {
                NTCSensor n = (NTCSensor)info;
                sensor = new NTC(id, n.SN, n.Name, n.Name, n.TemperatureUnitId, n.TMin, n.TMax, n.Rn, n.Tn, n.B);
            }
            else if (info is RTDSensor)
            {
                RTDSensor r = (RTDSensor)info;
                RTD rtd = RTD.GetRTDByOfficalName(r.BaseSensorName, false);
                if (rtd != null)
                {
                    // The base curve scaled to the sensor's R0, its resistance range with it.
                    sensor = new RTD(rtd, r.R0, r.Name, id, r.SN, true);
                    if (r.TMax > r.TMin)
                    {
                        sensor.TMin = r.TMin;
                        sensor.TMax = r.TMax;
                    }
                }
            }
            else if (info is TCStandardSensor)
            {
                TCStandardSensor s = (TCStandardSensor)info;
                TC tc = TC.GetTCByName(s.BaseTCName);
                if (tc != null)
                {
                    // The calibration points (temperature to correction) correct the type's curve.
                    sensor = new CustomTC(tc, id, s.SN, s.Name, 0, 0, 0, 0);
                    sensor.CaliData = s.SensorParameter;
                }
            }
            else if (info is CustomTCSensor)
            {
                CustomTCSensor s = (CustomTCSensor)info;
                TC tc = TC.GetTCByName(s.BaseTCName);
                if (tc != null)
                    sensor = new CustomTC(tc, id, s.SN, s.Name, s.A, s.B, s.C, s.D);
            }
            if (sensor != null)
                sensor.BindingSensorInfo = info;
            return sensor;
        }

        /// <summary>
        /// A new read-only library record (not yet stored) holding what a smart probe reports: an
        /// RTDCVDSensor for a CVD probe, an SPRTSensor for an SPRT probe, else null.
        /// </summary>
        public static TemperatureSensorInfo GetSensorInfo(SmartReferenceSensorInfo smart)
        {
            if (smart == null)
                return null;
            switch (smart.SensorType)
            {
                case SmartCVD:
                    return new RTDCVDSensor(Guid.NewGuid(), smart.Name, 0x0501, 0x03E9, smart.TMin, smart.TMax, smart.Date, smart.IndateDays,
                        smart.SN, smart.Note, smart.R0_Rtp, 0, 400, smart.A, smart.B, smart.C, true);
                case SmartSPRT:
                    return new SPRTSensor(Guid.NewGuid(), smart.Name, 0x0501, 0x03E9, smart.TMin, smart.TMax, smart.Date, smart.IndateDays,
                        smart.SN, smart.Note, smart.R0_Rtp, smart.W660_323, smart.A, smart.B, smart.C, smart.D, smart.A4, smart.B4, true,
                        smart.LRType, smart.HRType);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The smart probe data of a CVD or SPRT library record, to be written to the probe; null
        /// for any other record.
        /// </summary>
        public static SmartReferenceSensorInfo GetSmartSensorInfo(TemperatureSensorInfo info)
        {
            SmartReferenceSensorInfo smart = new SmartReferenceSensorInfo();
            if (info is RTDCVDSensor)
            {
                RTDCVDSensor cvd = (RTDCVDSensor)info;
                smart.SensorType = SmartCVD;
                smart.R0_Rtp = cvd.R0;
                smart.A = cvd.A;
                smart.B = cvd.B;
                smart.C = cvd.C;
            }
            else if (info is SPRTSensor)
            {
                SPRTSensor s = (SPRTSensor)info;
                smart.SensorType = SmartSPRT;
                smart.R0_Rtp = s.Rtp;
                smart.W660_323 = s.W660_323;
                smart.A = s.a;
                smart.B = s.b;
                smart.C = s.c;
                smart.D = s.d;
                smart.A4 = s.a4;
                smart.B4 = s.b4;
                smart.LRType = s.LRType;
                smart.HRType = s.HRType;
            }
            else
            {
                return null;
            }
            smart.Name = info.Name;
            smart.SN = info.SN;
            smart.Note = info.Note;
            smart.Date = info.CalibrateDate;
            smart.IndateDays = (ushort)info.IndateDays;
            smart.TMin = (float)info.TMin;
            smart.TMax = (float)info.TMax;
            return smart;
        }

        /// <summary>
        /// What a list shows for a library record: its name, or its serial number where the
        /// display setting of its kind (SystemSettings, Smart for read-only CVDs and SPRTs) asks
        /// for it.
        /// </summary>
        public static string GetSensorInfoShowStr(TemperatureSensorInfo info)
        {
            if (info == null)
                return string.Empty;
            SensorDisplay display = SensorDisplay.Name;
            switch (info.Type)
            {
                case SensorType.RTDSensor:
                    display = SystemSettings.RTDDisplay;
                    break;
                case SensorType.SPRTSensor:
                    display = info.IsReadOnly ? SystemSettings.SmartDisplay : SystemSettings.SPRTDisplay;
                    break;
                case SensorType.RTDCVDSensor:
                    display = info.IsReadOnly ? SystemSettings.SmartDisplay : SystemSettings.CVDDisplay;
                    break;
                case SensorType.NTCSensor:
                case SensorType.NTC_SH1Sensor:
                case SensorType.NTC_SH2Sensor:
                    display = SystemSettings.ThermistroDisplay;
                    break;
                case SensorType.TC:
                case SensorType.StandardTCSensor:
                case SensorType.TCStandardSensor:
                case SensorType.TCPolynomStandardSensor:
                case SensorType.CustomTCSensor:
                    display = SystemSettings.TCDisplay;
                    break;
            }
            return display == SensorDisplay.SN ? info.SN : info.Name;
        }

        /// <summary>
        /// What a channel shows for its sensor: as its library record is shown, or the name of a
        /// built-in sensor.
        /// </summary>
        public static string GetSensorShowStr(TemperatureSensor sensor)
        {
            if (sensor == null)
                return string.Empty;
            TemperatureSensorInfo info = sensor.BindingSensorInfo as TemperatureSensorInfo;
            return info != null ? GetSensorInfoShowStr(info) : sensor.Name;
        }
    }
}
