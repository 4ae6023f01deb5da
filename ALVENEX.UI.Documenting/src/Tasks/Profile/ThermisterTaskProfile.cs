/*
 * Holds the default settings for a thermister test task and sets where its profile file lives: the
 * static constructor builds that path from the profiles folder and the instrument category name,
 * and creates the folder if it does not exist yet.
 */
namespace ALVENEX.UI.Documenting.Tasks.Profile
{
    public class ThermisterTaskProfile : TaskProfile
    {
        internal static readonly string FILEPATH;

        static ThermisterTaskProfile()
        {
            FILEPATH = string.Format("{0}\\task\\test\\{1}.json", ALVENEX.Core.FilePath.Profiles, ALVENEX.Documenting.Types.InstrumentCategory.Thermister.ToString());
            // The folder is created once, before any instance is made, so a profile written to
            // FILEPATH has a directory to go into.
            if (!System.IO.Directory.Exists(string.Format("{0}\\task\\test", ALVENEX.Core.FilePath.Profiles))) System.IO.Directory.CreateDirectory(string.Format("{0}\\task\\test", ALVENEX.Core.FilePath.Profiles));
        }

        /// <summary>
        /// New profiles start with one upward run, 60-second dwell and stable times, and 0.5
        /// stability limits for both the controller and the device.
        /// </summary>
        public ThermisterTaskProfile()
        {
            Name = "TM_TEST-000";
            Stroke = ALVENEX.Documenting.Types.ProcessMode.Up;
            Repeat = 1;
            DwellTime = 60;
            ReadingTimes = 1;
            ReadingInterval = 0;
            ControllerRefType = 0;
            ControlOffset = 0.5D;
            ControlSpeed = 20D;
            StableTime = 60;
            Stability = 0.5D;
            DeviceStableTime = 60;
            DeviceStability = 0.5D;
            IsFirstCH1Group = true;
        }

        private bool _isFirstCH1Group;
        public bool IsFirstCH1Group
        {
            get { return _isFirstCH1Group; }
            set { _isFirstCH1Group = value; }
        }
    }
}
