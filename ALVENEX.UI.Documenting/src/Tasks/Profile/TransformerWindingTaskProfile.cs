/*
 * Holds the settings for a transformer winding test task, adding one contact-group flag to the
 * TaskProfile base. The constructor gives each setting a default: one upward stroke, 60 for the
 * dwell and stable times, and 0.5 for both stability limits. The static constructor creates the
 * task test folder on first use, and FILEPATH names the JSON file there.
 */
using ALVENEX.Core;
using ALVENEX.Documenting.Types;

namespace ALVENEX.UI.Documenting.Tasks.Profile
{
    public class TransformerWindingTaskProfile:TaskProfile
    {
        /// <summary>
        /// The name comes from the enum member, so this resolves to
        /// "&lt;Profiles&gt;\task\test\TransformerWind.json" rather than using the class name.
        /// </summary>
        internal static readonly string FILEPATH = string.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, InstrumentCategory.TransformerWind.ToString());
        bool _isFirstContactCH1Group;
        static TransformerWindingTaskProfile()
        {
            if (!System.IO.Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles))) System.IO.Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
        }
        public TransformerWindingTaskProfile()
        {
            Name = "TW_TEST-000";
            Stroke = ProcessMode.Up;
            Repeat = 1;
            DwellTime = 60;
            ReadingTimes = 1;
            ReadingInterval = 0;
            ControllerRefType = 0;
            ControlOffset = 0.5;
            ControlSpeed = 20.0;
            StableTime = 60;
            Stability = 0.5;
            DeviceStableTime = 60;
            DeviceStability = 0.5;
            // This default is true, while the backing field alone would start as false.
            IsFirstContactCH1Group = true;
        }
        public bool IsFirstContactCH1Group
        {
            get { return _isFirstContactCH1Group; }
            set { _isFirstContactCH1Group = value; }
        }
    }
}
