/*
 * Defines the default task profile for the RTDDialGauge instrument category. It pairs a fixed JSON
 * path under the profiles folder with a type-level step that creates that folder when it is
 * absent. The instance constructor fills every inherited setting with starting values and adds one
 * flag of its own, IsFirstCH1Group.
 */
using System;
using System.IO;
using ALVENEX.Core;
using ALVENEX.Documenting.Types;
using SelreFen.IO.Profile;

namespace ALVENEX.UI.Documenting.Tasks.Profile
{
	/// <summary>
	/// RTD仪表盘检查任务
	/// </summary>
	public class RTDDialGaugeTaskProfile : TaskProfile
	{
        /// <summary>
        /// 任务文件
        /// </summary>
	    internal static readonly string FILEPATH = String.Format("{0}\\task\\test\\{1}.json", FilePath.Profiles, InstrumentCategory.RTDDialGauge.ToString());

        /// <summary>
        /// Runs once, before the type is first used. Creating the task\test folder here means
        /// anything writing to FILEPATH finds its directory already in place, and the Exists check
        /// skips creation when the folder is present.
        /// </summary>
        static RTDDialGaugeTaskProfile()
        {

            if (!System.IO.Directory.Exists(String.Format("{0}\\task\\test", FilePath.Profiles)))
                System.IO.Directory.CreateDirectory(String.Format("{0}\\task\\test",FilePath.Profiles));
        }


        public RTDDialGaugeTaskProfile()
        {
            this.Name = "RDG_TEST-000";
            this.Stroke = ProcessMode.Down;
            this.Repeat = 1;
            this.DwellTime = 60;
            this.ReadingTimes = 1;
            this.ReadingInterval = 0;
            this.ControllerRefType = 0;
            this.ControlOffset = 0.5;
            this.ControlSpeed = 20.0;
            this.StableTime = 60;
            this.Stability = 0.5;
            this.DeviceStableTime = 60;
            this.DeviceStability = 0.5;
            // Replaces the field's false default, so each newly built profile starts with this
            // flag on.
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
