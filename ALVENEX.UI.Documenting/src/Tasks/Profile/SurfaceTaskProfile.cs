/*
 * Supplies default settings for a surface test task profile and fixes the file it is saved to,
 * creating the test folder once before the type is first used.
 */
using System.IO;
using ALVENEX.Core;
using ALVENEX.Documenting.Types;

namespace ALVENEX.UI.Documenting.Tasks.Profile
{
    public class SurfaceTaskProfile : TaskProfile
    {
        /// <summary>
        /// Because new hides the base path instead of overriding it, the path returned depends on
        /// the type the field is read through.
        /// </summary>
        internal new static readonly string FILEPATH =
            string.Format("{0}\\task\\test\\{1}.json",
                          FilePath.Profiles, 
                          InstrumentCategory.Surface.ToString());
        static SurfaceTaskProfile()
        {
            if (!Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
        }

        public SurfaceTaskProfile() : base()
        {
            Name = "ST_TEST-000";
            Stroke = ProcessMode.UpDown;
            Repeat = 1;
            DwellTime = 60;
            ReadingTimes = 1;
            ReadingInterval = 0;
            ControllerRefType = 0;
            ControlOffset = 0.5;
            ControlSpeed = 20;
            StableTime = 60;
            Stability = 0.5;
            DeviceStableTime = 60;
            DeviceStability = 0.5;
        }
    }
}
