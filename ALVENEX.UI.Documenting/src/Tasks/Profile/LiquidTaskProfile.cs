/*
 * Gives liquid test tasks a default profile and a JSON file location. The static constructor runs
 * once before first use, building "<Profiles>\task\test\Liquid.json" from the enum member name and
 * creating the folder if it is missing. The constructor then fills the inherited TaskProfile
 * settings.
 */
using ALVENEX.Core;
using ALVENEX.Documenting.Types;
using System.IO;

namespace ALVENEX.UI.Documenting.Tasks.Profile
{
    public class LiquidTaskProfile: TaskProfile
    {
        internal static readonly string FILEPATH;

        static LiquidTaskProfile()
        {
            FILEPATH = string.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, InstrumentCategory.Liquid.ToString());

            if (!Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
        }

        public LiquidTaskProfile()
        {
            this.Name = "LG_TEST-000";
            this.Stroke = ProcessMode.Up;
            this.Repeat = 1;
            this.DwellTime = 60;
            // With one reading per point, the 0 interval has no gap between readings to set.
            this.ReadingTimes = 1;
            this.ReadingInterval = 0;
            this.ControllerRefType = 0;
            this.ControlOffset = 0.5;
            this.ControlSpeed = 20;
            this.StableTime = 60;
            this.Stability = 0.5;
            this.DeviceStableTime = 60;
            this.DeviceStability = 0.5;
        }
    }
}
