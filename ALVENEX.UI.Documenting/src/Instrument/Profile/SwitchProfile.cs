/*
 * Holds the default settings for a switch instrument profile and the JSON file location tied to
 * it. The static constructor runs once, before the type is first used: it fixes FILEPATH and
 * creates its folder if that folder is missing. The instance constructor then fills both the
 * inherited InstrumentProfile values and the switch-specific fields. Every switch property is a
 * plain field-backed get/set with no validation, so values such as SetpointLower and SetpointUpper
 * are not kept in step with SetPoint.
 */
using ALVENEX.Core;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric.Enums;
using System.IO;
using System.Xml.Serialization;

namespace ALVENEX.UI.Documenting.Instrument.Profile
{
    public class SwitchProfile : InstrumentProfile
    {
        internal static readonly string FILEPATH;

        static SwitchProfile()
        {
            // Yields "<Profiles>\task\instrument\Switch.json", since an enum's ToString returns
            // the member name.
            FILEPATH = string.Format("{0}\\task\\instrument\\{1}.json", FilePath.Profiles, InstrumentCategory.Switch.ToString());

            // Only the folder is created here, not the JSON file; CreateDirectory also builds any
            // missing parent folders.
            if (!Directory.Exists(string.Format("{0}\\task\\instrument", FilePath.Profiles)))
                Directory.CreateDirectory(string.Format("{0}\\task\\instrument", FilePath.Profiles));
        }

        public SwitchProfile()
        {
            this.Name = "SW-000";
            this.InputLRV = 0d;
            this.InputURV = 100d;
            this.InputDigits = 6;
            this.InputUnitId = 1001;
            this.OutputLRV = 1d;
            this.OutputURV = 100d;
            this.OutputDigits = 6;
            this.OutputUnitId = 1001;
            this.TransferFunctionCode = 0;
            this.Accuracy = "0.1";
            this.SegmentPoints = null;
            // Tolerance and display tolerance start as two separate arrays holding the same text,
            // so changing an element of one array leaves the other unchanged.
            this.ToleranceStrs = new string[] { "± 0.1%*FS °C" };
            this.DisplayToleranceStrs = new string[] { "± 0.1%*FS °C" };

            this.SwitchType = SwitchType.Absolute;
            this.SetPoint = 50;
            this.SetpointError = 3;
            this.DeadBandMin = 0;
            this.DeadBandMax = 0;
            // 45 and 55 sit 5 either side of SetPoint 50 and are stored independently of it.
            this.SetpointLower = 45;
            this.SetpointUpper = 55;
            this.SwitchCatgory = SwitchCategory.Switch;
            this.Resolution = 0.1;
        }

        private SwitchType _switchType;
        /// <summary>
        /// 開關類型
        /// </summary>
        public SwitchType SwitchType { get { return this._switchType; } set { this._switchType = value; }  }

        private double _setPoint;
        /// <summary>
        /// 設定值(Setpoint)
        /// </summary>
        public double SetPoint { get { return this._setPoint; } set { this._setPoint = value; } }

        private double _setpointError;
        /// <summary>
        /// 設定點誤差(Setpoint Error($ERR$))
        /// </summary>
        public double SetpointError { get { return this._setpointError; } set { this._setpointError = value; } }


        private double _setpointLower;
        public double SetpointLower { get { return this._setpointLower; } set {  this._setpointLower=value; } }

        private double _setpointUpper;
        public double SetpointUpper { get { return this._setpointUpper; } set { this._setpointUpper=value; } }

        private double _deadBandMax;
        public double DeadBandMax { get { return this._deadBandMax; } set { this._deadBandMax = value; } }

        private double _deadBandMin;
        public double DeadBandMin { get { return this._deadBandMin; } set { this._deadBandMin=value; } }

        private SwitchCategory _switchCatgory;
        /// <summary>
        /// 開關分類
        /// </summary>
        public SwitchCategory SwitchCatgory { get { return this._switchCatgory; } set { this._switchCatgory = value; } }
        /// <summary>
        /// 解析度
        /// </summary>
        private double _resolution;

        public double Resolution { get { return this._resolution; } set { this._resolution = value; } }  

    }
}
