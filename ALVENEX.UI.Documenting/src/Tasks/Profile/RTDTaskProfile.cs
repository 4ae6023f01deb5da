/*
 * Supplies default test-task settings for the RTD instrument category and the JSON path they
 * belong to. A static constructor makes the task\test folder under the profiles directory, and the
 * instance constructor fills the inherited TaskProfile settings with starting values.
 */
using System.IO;
using ALVENEX.Core;
using ALVENEX.Documenting.Types;

namespace ALVENEX.UI.Documenting.Tasks.Profile
{
	public class RTDTaskProfile : TaskProfile
	{
        /// <summary>
        /// The enum name forms the file name, giving the profiles folder followed by
        /// \task\test\RTD.json.
        /// </summary>
        internal static readonly string FILEPATH = string.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, InstrumentCategory.RTD.ToString());

        private bool _isFirstCH1Group;

        /// <summary>
        /// Runs once, before FILEPATH is first read or the first instance is built, so the folder
        /// for the file exists by then.
        /// </summary>
        static RTDTaskProfile()
        {
            if (!Directory.Exists(string.Format("{0}\\task\\test", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\test", FilePath.Profiles));
        }

        public RTDTaskProfile()
        {
            Name = "RTD_TEST-000";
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

            IsFirstCH1Group = true;
        }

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
