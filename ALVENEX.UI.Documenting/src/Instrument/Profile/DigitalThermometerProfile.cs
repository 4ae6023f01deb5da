/*
 * Holds the default settings of a digital thermometer instrument profile, tied to a JSON file path
 * under the profiles root that is named after the Digital instrument category. The static
 * constructor makes sure the instrument profile folder exists before the type is first used. The
 * instance constructor seeds range, unit, tolerance and output values declared on
 * InstrumentProfile, then the contact settings declared here. All properties in this class are
 * plain get/set wrappers with no validation, so any value a caller assigns is stored as given.
 */
using Newtonsoft.Json;
using ALVENEX.Core;
using ALVENEX.Documenting.Types;
using System.IO;
using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.UI.Documenting.Instrument.Profile
{
    public class DigitalThermometerProfile : InstrumentProfile
    {
        /// <summary>
        /// Only the parent folder is created by the static constructor; the JSON file itself is not
        /// created here.
        /// </summary>
        internal static readonly string FILEPATH = $"{FilePath.Profiles}\\task\\instrument\\{InstrumentCategory.Digital}.json";

        /// <summary>
        /// Runs once, before the first instance is built or a static member is read, so writing to
        /// FILEPATH does not fail on a missing folder; CreateDirectory also creates any missing
        /// intermediate folders.
        /// </summary>
        static DigitalThermometerProfile()
        {
            if (!Directory.Exists($"{FilePath.Profiles}\\task\\instrument"))
                Directory.CreateDirectory($"{FilePath.Profiles}\\task\\instrument");
        }

        public DigitalThermometerProfile()
        {
            Name = "DT-000";
            // The input span of 0 to 100 and the output span of 4 to 20 are seeded independently;
            // nothing here ties them to each other.
            InputLRV = 0;
            InputURV = 100;
            InputDigits = 6;
            InputUnitId = 1001;
            OutputLRV = 4;
            OutputURV = 20;
            OutputDigits = 6;
            OutputUnitId = 1240;
            TransferFunctionCode = 0;

            Accuracy = "0.1";
            SegmentPoints = null;

            // The same text is placed in both arrays, and each gets its own array instance.
            ToleranceStrs = new string[] { "± 0.1%*FS °C" };
            DisplayToleranceStrs = new string[] { "± 0.1%*FS °C" };

            AnalogAccuracy = "1.0";
            IsOutEnable = false;
            VoltageType = VoltageType.Voltage12;
            // Contact setpoints are filled even though ContactCount starts at 0, so values are
            // present if the count is raised later.
            ContactCount = 0;
            FirstContact = 50;
            SecondContact = 80;

            ScaleInterval = 1;
            // Each default window brackets its setpoint by 10 on either side: 40 to 60 around 50,
            // and 70 to 90 around 80. The setters do not keep this, so Lower can end up above
            // Upper.
            FirstContactLower = 40;
            FirstContactUpper = 60;
            SecondContactLower = 70;
            SecondContactUpper = 90;
        }

        private string _analogAccuracy;
        public string AnalogAccuracy
        {
            get { return _analogAccuracy; }
            set { _analogAccuracy = value; }
        }

        private double _scaleInterval;
        public double ScaleInterval
        {
            get { return _scaleInterval; }
            set { _scaleInterval = value; }
        }

        private int _contactCount;
        public int ContactCount
        {
            get { return _contactCount; }
            set { _contactCount = value; }
        }

        private double _firstContact;
        public double FirstContact
        {
            get { return _firstContact; }
            set { _firstContact = value; }
        }

        private double _secondContact;
        public double SecondContact
        {
            get { return _secondContact; }
            set { _secondContact = value; }
        }

        private double _firstContactLower;
        public double FirstContactLower
        {
            get { return _firstContactLower; }
            set { _firstContactLower = value; }
        }

        private double _firstContactUpper;
        public double FirstContactUpper
        {
            get { return _firstContactUpper; }
            set { _firstContactUpper = value; }
        }

        private double _secondContactLower;
        public double SecondContactLower
        {
            get { return _secondContactLower; }
            set { _secondContactLower = value; }
        }

        private double _secondContactUpper;
        public double SecondContactUpper
        {
            get { return _secondContactUpper; }
            set { _secondContactUpper = value; }
        }

        private bool _isOutEnable;
        public bool IsOutEnable
        {
            get { return _isOutEnable; }
            set { _isOutEnable = value; }
        }

        private VoltageType _voltageType;
        /// <summary>
        /// Property and enum share the name VoltageType, which C# resolves by context.
        /// </summary>
        public VoltageType VoltageType
        {
            get { return _voltageType; }
            set { _voltageType = value; }
        }
    }
}
