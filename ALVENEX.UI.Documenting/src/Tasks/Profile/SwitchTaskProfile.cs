/*
 * Supplies the default task profile for the Switch instrument category, pairing a JSON path named
 * after that category with starting values for every inherited setting. A type-level constructor
 * makes the shared task\test folder before any instance exists, so the path's directory is
 * present. The instance constructor then sets the defaults, including a ControlSpeed of 10.0 and
 * the IsFirstCH1Group flag.
 */
using System;
using ALVENEX.Core;
using ALVENEX.Documenting.Types;
using SelreFen.IO.Profile;

namespace ALVENEX.UI.Documenting.Tasks.Profile
{
	/// <summary>
	/// 触点检查任务
	/// </summary>
	public class SwitchTaskProfile : TaskProfile
	{
        /// <summary>
        /// 任务文件
        /// </summary>
	    internal static readonly string FILEPATH = String.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, InstrumentCategory.Switch.ToString());

        static SwitchTaskProfile()
        {
            if (!System.IO.Directory.Exists(String.Format("{0}\\task\\test", FilePath.Profiles)))
                System.IO.Directory.CreateDirectory(String.Format("{0}\\task\\test", FilePath.Profiles));
        }


        public SwitchTaskProfile()
        {
            this.Name = "SW_TEST-000";
            this.Stroke = ProcessMode.Down;
            this.Repeat = 1;
            this.DwellTime = 60;
            this.ReadingTimes = 1;
            this.ReadingInterval = 0;
            this.ControllerRefType = 0;
            this.ControlOffset = 0.5;
            this.ControlSpeed = 10.0;
            this.StableTime = 60;
            this.Stability = 0.5;
            this.DeviceStableTime = 60;
            this.DeviceStability = 0.5;
            // Turns the flag on, overriding the false the field starts with.
            this.IsFirstCH1Group = true;
        }

        //是否为第一组CH1的输入
        private bool _isFirstCH1Group = false;
        /// <summary>
        /// 是否为第一组CH1的输入
        /// </summary>
        public bool IsFirstCH1Group
        {
            get
            { return this._isFirstCH1Group; }
            set
            { this._isFirstCH1Group = value; }
        }

    }
}
