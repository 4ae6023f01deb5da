/*
 * Holds the default settings of a transformer winding thermometer instrument profile, plus the
 * contact fields it adds to InstrumentProfile. The static constructor creates the instrument
 * folder that FILEPATH points into. The instance constructor fills every setting with a default,
 * and the properties then store whatever they are given.
 */
using System.IO;

using SelreFen.OS;

using ALVENEX.Core;

using ALVENEX.Documenting.Types;

namespace ALVENEX.UI.Documenting.Instrument.Profile
{
    public class ThermometersForTransformerWindingsProfile : InstrumentProfile
    {

        /// <summary>
        /// The file name is the text of InstrumentCategory.TransformerWind, so renaming that enum
        /// member changes which file is used.
        /// </summary>
        internal static readonly string FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json",
            FilePath.Profiles, InstrumentCategory.TransformerWind.ToString());



        /// <summary>
        /// Because the class has a static constructor, reading FILEPATH or creating an instance
        /// runs this first, so the folder exists by then.
        /// </summary>
        static ThermometersForTransformerWindingsProfile()
        {
            if (!Directory.Exists(string.Format("{0}\\task\\instrument",FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\instrument", FilePath.Profiles));
        }

        public ThermometersForTransformerWindingsProfile()
        {
            // Input and output both default to a 0 to 100 range with 6 digits and the same unit
            // id, with transfer function code 0.
            Name = "TW-000";
            InputLRV = 0.0f;
            InputURV = 100.0f;
            InputDigits = 6;
            InputUnitId = 1001;
            OutputLRV = 0.0f;
            OutputURV = 100.0f;
            OutputDigits = 6;
            OutputUnitId = 1001;
            TransferFunctionCode = 0;

            Accuracy = "1.0";
            SegmentPoints = null;
            ToleranceStrs = new string[] { "± 1.0%*FS °C" };
            DisplayToleranceStrs = new string[] { "± 1.0%*FS °C" };
            ScaleInterval = 1;

            // ContactCount starts at 0 even though both contact setpoints are filled in. Each
            // contact's lower and upper bound sits 10 either side of it: 40 to 60 around 50, and
            // 70 to 90 around 80.
            ContactCount = 0;
            FirstContact = 50;
            SecondContact = 80;

            FirstContactLower = 40;
            FirstContactUpper = 60;
            SecondContactLower = 70;
            SecondContactUpper = 90;
        }

        private double _scaleInterval;
        public double ScaleInterval
        {
            get
            {
                return _scaleInterval;
            }
            set
            {
                _scaleInterval = value;
             }
        }

        private int _contactCount=0;

        public int ContactCount
        {
            get
            {
                return _contactCount;
            }
            set
            {
                _contactCount = value;
            }
        }

        /// <summary>
        /// None of these setters validate input. Nothing here keeps FirstContactLower below
        /// FirstContact below FirstContactUpper, or ContactCount within any range.
        /// </summary>
        private double _firstContact;
        public double FirstContact
        {
            get
            {
                return _firstContact;
            }
            set
            {
                _firstContact = value;
            }
        }
        private double _secondContact;
        public double SecondContact
        {
            get
            {
                return _secondContact;
            }
            set
            {
                _secondContact = value;
            }
        }

        private double _firstContactLower;
        public double FirstContactLower
        {
            get
            {
                return _firstContactLower;
            }
            set
            {
                _firstContactLower = value;
            }
        }

        private double _firstContactUpper;
        public double FirstContactUpper
        {
            get
            {
                return _firstContactUpper;
            }
            set
            {
                _firstContactUpper = value;
            }
        }

        private double _secondContactLower;
        public double SecondContactLower
        {
            get
            {
                return _secondContactLower;
            }
            set
            {
                _secondContactLower = value;
            }
        }

        private double _secondContactUpper;
        public double SecondContactUpper
        {
            get
            {
                return _secondContactUpper;
            }
            set
            {
                _secondContactUpper = value;
            }
        }

    }
}
