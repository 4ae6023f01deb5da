/*
 * Holds the default settings for a transmitter instrument profile and builds its JSON file path
 * from the profiles root and the transmitter category. The static constructor makes sure the
 * task\instrument folder under the profiles root exists before the type is first used.
 */
using System.IO;
using ALVENEX.Core;
using ALVENEX.Documenting.Types;

namespace ALVENEX.UI.Documenting.Instrument.Profile
{
    public class TransmitterProfile : InstrumentProfile
    {
        internal static readonly string FILEPATH =
            $"{FilePath.Profiles}\\task\\instrument\\{InstrumentCategory.Transmitter}.json";
        /// <summary>
        /// Runs once, before the first use of the type, so that a file at FILEPATH can be created
        /// without the parent folder being missing.
        /// </summary>
        static TransmitterProfile()
        {
            if (!Directory.Exists(string.Format("{0}\\task\\instrument", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\instrument", FilePath.Profiles));
        }
        /// <summary>
        /// Defaults map an input range of 0 to 100 onto an output range of 4 to 20, with 6 digits
        /// on each side; the two tolerance arrays start with the same single entry.
        /// </summary>
        public TransmitterProfile()
        {
            Name = "TT-000";
            InputLRV = 0;
            InputURV = 100;
            InputDigits = 6;
            InputUnitId = 1001;
            OutputLRV = 4;
            OutputURV = 20;
            OutputDigits = 6;
            OutputUnitId = 1211;
            TransferFunctionCode = 0;
            Accuracy = "0.1";
            SegmentPoints = null;
            ToleranceStrs = new[] { "± 0.1%*FS °C" };
            DisplayToleranceStrs = new[] { "± 0.1%*FS °C" };

            TransmitterType = TransmitterType.Hart;
            TransmitterProcessType = HartProcessType.AO;
            Resolution = 0.1;
        }
        public TransmitterType TransmitterType { get; set; }
        public HartProcessType TransmitterProcessType { get; set; }
        public double Resolution { get; set; }
    }
}     
