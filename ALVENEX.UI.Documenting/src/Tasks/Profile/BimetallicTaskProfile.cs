/*
 * Holds the default settings of a bimetallic test task, tied to a JSON path under the task test
 * folder that is named after the Bimetal category. A static constructor creates that folder on
 * first use of the type. The instance constructor seeds stroke, repeat, dwell, reading, control
 * and stability values declared on TaskProfile, then the one flag declared here.
 */
using Newtonsoft.Json;
using ALVENEX.Core;
using ALVENEX.Documenting.Types;
using System.IO;

namespace ALVENEX.UI.Documenting.Tasks.Profile
{
    public class BimetallicTaskProfile : TaskProfile
    {
        internal static readonly string FILEPATH = $"{FilePath.Profiles}\\task\\test\\{InstrumentCategory.Bimetal}.json";

        static BimetallicTaskProfile()
        {
            if (!Directory.Exists($"{FilePath.Profiles}\\task\\test"))
                Directory.CreateDirectory($"{FilePath.Profiles}\\task\\test");
        }

        public BimetallicTaskProfile()
        {
            Name = "BT_TEST-000";
            Stroke = ProcessMode.Up;
            Repeat = 1;

            DwellTime = 60;
            ReadingTimes = 1;
            ReadingInterval = 0;
            ControllerRefType = 0;

            // The controller and the device get separate stability settings, both seeded with 60
            // and 0.5.
            ControlOffset = 0.5;
            ControlSpeed = 20;

            StableTime = 60;
            Stability = 0.5;

            DeviceStableTime = 60;
            DeviceStability = 0.5;

            IsFirstContactCH1Group = true;
        }

        /// <summary>
        /// Defaults to true; the setter stores any value without checks.
        /// </summary>
        private bool _isFirstContactCH1Group;
        public bool IsFirstContactCH1Group
        {
            get { return _isFirstContactCH1Group; }
            set { _isFirstContactCH1Group = value; }
        }
    }
}
