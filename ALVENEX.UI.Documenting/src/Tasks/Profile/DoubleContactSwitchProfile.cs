/*
 * Defines the test task profile for double contact switch instruments. A static constructor fixes
 * its JSON file path under the profiles folder's task\test directory and makes sure that directory
 * exists. The instance constructor fills in default stroke, timing, control and stability
 * settings.
 */
using ALVENEX.Core;
using ALVENEX.Documenting;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using System.IO;
using System.Windows.Forms;
using Newtonsoft.Json;


namespace ALVENEX.UI.Documenting.Tasks.Profile
{
    public class DoubleContactSwitchProfile : TaskProfile
    {
        internal static readonly string FILEPATH;

        static DoubleContactSwitchProfile()
        {
            FILEPATH = string.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, InstrumentCategory.DoubleContactSwitch);
            // The static constructor runs once before the type is first used, so a write to
            // FILEPATH does not fail for a missing folder.
            if (!Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles))) Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
        }

        public DoubleContactSwitchProfile()
        {
            Name = "CSW_TEST-000";
            Stroke = ProcessMode.Up;

            Repeat = 1;
            DwellTime = 60;
            ReadingTimes = 1;
            ReadingInterval = 0;

            ControllerRefType = 0;
            ControlOffset = 0.5;
            ControlSpeed = 10;
            StableTime = 60;
            Stability = 0.5;
            DeviceStableTime = 60;
            DeviceStability = 0.5;
            // New profiles start with the CH1 group first.
            IsFirstCH1Group = true;
        }

        private bool _isFirstCH1Group;
        /// <summary>
        /// A plain wrapper over the backing field that accepts any value.
        /// </summary>
        public bool IsFirstCH1Group
        {
            get
            {
                return _isFirstCH1Group;
            }
            set
            {
                _isFirstCH1Group = value;
            }
        }
    }
    
}
