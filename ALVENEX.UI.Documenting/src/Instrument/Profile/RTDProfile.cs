/*
 * Describes an RTD instrument profile: the InstrumentProfile fields plus sensor type, nominal
 * resistance, three coefficients, wiring and resolution. The constructor gives every field a
 * default for a Pt100 sensor. The static constructor creates the folder that FILEPATH points into
 * before the type is first used.
 */
using Newtonsoft.Json;
using ALVENEX.Documenting.Types;
using ALVENEX.FieldBus.HART;
using ALVENEX.UI.HART;
using System;
namespace ALVENEX.UI.Documenting.Instrument.Profile
{
    public class RTDProfile : InstrumentProfile
    {
        /// <summary>
        /// Built from the profile root and the enum member name, so a root of "P" gives
        /// "P\task\instrument\RTD.json".
        /// </summary>
        internal static readonly string FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json", Core.FilePath.Profiles, InstrumentCategory.RTD.ToString());

        static RTDProfile()
        {
            // Runs once, before the type is first used, so a file can be created at FILEPATH even
            // when the folder does not yet exist.
            if (!System.IO.Directory.Exists(string.Format("{0}\\task\\instrument", Core.FilePath.Profiles))) System.IO.Directory.CreateDirectory(string.Format("{0}\\task\\instrument", Core.FilePath.Profiles));
        }

        public RTDProfile()
        {
            Name = "RTD-000";
            // Input and output both span 0 to 100 with the same unit id, and SegmentPoints below
            // covers that same span.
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
            SegmentPoints = new double[2] { 0.0, 100.0 };
            // The tolerance grows with the magnitude of the temperature: at t = 100 it is 0.1 +
            // 0.002*100 = 0.3 °C.
            ToleranceStrs = new string[1] { "± (0.1+0.002*|t|) °C" };
            DisplayToleranceStrs = new string[1] { "± (0.1+0.002*|t|) °C" };

            ErrorID = Guid.Empty;

            SensorType = RTDSensorType.Pt100;
            // A Pt100 element is nominally 100 ohm, paired with the A, B and C coefficients set
            // below.
            R0 = 100.0;
            A = 0.0039083;
            B = -0.000000577500;
            C = -0.00000000000418300;

            RTDWiredType = Wire.Three;
            Resolution = 0.1;
        }

        private RTDSensorType _sensorType;
        /// <summary>
        /// 传感器类型
        /// </summary>
        public RTDSensorType SensorType
        {
            get { return _sensorType; }
            set { _sensorType = value; }
        }

        private double _r0;
        /// <summary>
        /// 标称值
        /// </summary>
        public double R0
        {
            get { return _r0; }
            set { _r0 = value; }
        }

        private double _a;
        public double A
        {
            get { return _a; }
            set { _a = value; }
        }

        private double _b;
        public double B
        {
            get { return _b; }
            set { _b = value; }
        }

        private double _c;
        public double C
        {
            get { return _c; }
            set { _c = value; }
        }

        private Wire _rTDWiredType;
        /// <summary>
        /// 电阻线制
        /// </summary>
        public Wire RTDWiredType
        {
            get { return _rTDWiredType; }
            set { _rTDWiredType = value; }
        }

        private Guid _errorID;
        /// <summary>
        /// 回检标准ID
        /// </summary>
        public Guid ErrorID
        {
            get { return _errorID; }
            set { _errorID = value; }
        }

        private double _resolution;
        /// <summary>
        /// 分辨率
        /// </summary>
        public double Resolution
        {
            get { return _resolution; }
            set { _resolution = value; }
        }
    }
}
