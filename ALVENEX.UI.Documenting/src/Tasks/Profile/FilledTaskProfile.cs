/*
 * Supplies the default settings for a test task on filled instruments and the JSON file path those
 * settings belong to. The static constructor makes sure the task\test folder under
 * FilePath.Profiles exists before the class is first used.
 */
using System.IO;
using System.IO.IsolatedStorage;
using Newtonsoft.Json;
using ALVENEX.Documenting.Runtime;
using ALVENEX.Documenting.Types;
using SelreFen.IO;
using ALVENEX.Module.Controller;
using ALVENEX.Core;

namespace ALVENEX.UI.Documenting.Tasks.Profile
{
    public class FilledTaskProfile : TaskProfile
    {
        /// <summary>
        /// The path is the profile root, then task\test, then the Filled category name with a .json
        /// extension.
        /// </summary>
        internal static readonly string FILEPATH = string.Format(@"{0}\task\test\{1}.json", FilePath.Profiles, InstrumentCategory.Filled.ToString());

        static FilledTaskProfile()
        {
            // This runs once per application domain, so code that writes FILEPATH does not have to
            // create the folder itself.
            if (!Directory.Exists(string.Format(@"{0}\task\test", FilePath.Profiles))) Directory.CreateDirectory(string.Format(@"{0}\task\test", FilePath.Profiles));
        }

        /// <summary>
        /// The new profile starts with fixed defaults: one upward pass, a dwell and stable time of
        /// 60, tolerances of 0.5, and a single reading per point.
        /// </summary>
        public FilledTaskProfile()
        {
            Name = "FT_TEST-000";
            Stroke = ProcessMode.Up;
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
            IsFirstContactCH1Group = true;
        }

        private bool _isFirstContactCH1Group;
        /// <summary>
        /// 首次接触标准器的通道组
        /// </summary>
        public bool IsFirstContactCH1Group { get { return _isFirstContactCH1Group; } set { _isFirstContactCH1Group = value; } }
    }
}
