/*
 * Holds the settings for an RTD dial gauge instrument and gives every one a default: a three-wire
 * Pt100 sensor, a 0–100 input and output range, and a 0.5 dial accuracy. The static constructor
 * creates the instrument profile folder the first time the class is used. FILEPATH names the JSON
 * file for these settings inside that folder.
 */
using ALVENEX.Core;
using ALVENEX.Documenting.Types;
using System;

namespace ALVENEX.UI.Documenting.Instrument.Profile
{
    public class RTDDialGaugeProfile:InstrumentProfile
    {
        /// <summary>
        /// The file name comes from the enum member's name, so this resolves to
        /// "&lt;Profiles&gt;\task\instrument\RTDDialGauge.json".
        /// </summary>
        internal static readonly string FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json", FilePath.Profiles, InstrumentCategory.RTDDialGauge.ToString());
        /// <summary>
        /// Runs once, before the first instance is made or a static member is read, so the folder
        /// in FILEPATH exists by then.
        /// </summary>
        static RTDDialGaugeProfile()
        {
            if (!System.IO.Directory.Exists(string.Format("{0}\\task\\instrument", FilePath.Profiles))) System.IO.Directory.CreateDirectory(string.Format("{0}\\task\\instrument", FilePath.Profiles));
        }
        ALVENEX.Documenting.Types.RTDSensorType _sensorType; public ALVENEX.Documenting.Types.RTDSensorType SensorType { get { return _sensorType; } set { _sensorType = value; } }
        double _r0; public double R0 { get { return _r0; } set { _r0 = value; } }
        double _a; public double A { get { return _a; } set { _a = value; } }
        double _b; public double B { get { return _b; } set { _b = value; } }
        double _c; public double C { get { return _c; } set { _c = value; } }
        ALVENEX.Documenting.Types.Wire _rTDWiredType; public ALVENEX.Documenting.Types.Wire RTDWiredType { get { return _rTDWiredType; } set { _rTDWiredType = value; } }
        Guid _errorID; public Guid ErrorID { get { return _errorID; } set { _errorID = value; } }
        double _resolution; public double Resolution { get { return _resolution; } set { _resolution = value; } }
        double _dialAccurary; public double DialAccurary { get => _dialAccurary; set => _dialAccurary = value; }
        double _dialScaleInterval; public double DialScaleInterval { get => _dialScaleInterval; set => _dialScaleInterval = value; }
        public RTDDialGaugeProfile()
        {
            Name = "RDG-000";
            InputLRV = 0.0;
            InputURV = 100.0;
            InputDigits = 6;
            InputUnitId = 1001;
            OutputLRV = 0.0;
            OutputURV = 100.0;
            OutputDigits = 6;
            OutputUnitId = 1001;
            TransferFunctionCode = 0;
            Accuracy = "0.1";
            // A single segment from 0 to 100, matching the default InputLRV and InputURV.
            SegmentPoints = new double[] { 0.0, 100.0 };
            // The tolerance grows with temperature: at t = 100 it is 0.1 + 0.002·100 = 0.3 °C.
            ToleranceStrs = new string[] { "± (0.1+0.002*|t|) °C" };
            DisplayToleranceStrs = new string[] { "± (0.1+0.002*|t|) °C" };
            ErrorID = Guid.Empty;
            SensorType = RTDSensorType.Pt100;
            // R0 of 100 Ω matches the Pt100 sensor type set just above.
            R0 = 100.0;
            // A, B and C are the standard Callendar–Van Dusen coefficients for platinum sensors of
            // this kind.
            A = 3.9083E-3;
            B = -5.775E-7;
            C = -4.183E-12;
            RTDWiredType = Wire.Three;
            Resolution = 0.1;
            DialAccurary = 0.5;
            DialScaleInterval = 1;
        }
    }
}
