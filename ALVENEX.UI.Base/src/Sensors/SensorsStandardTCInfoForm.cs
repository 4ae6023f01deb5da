using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;

using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;

namespace ALVENEX.UI.Base.Sensors
{
    /// <summary>
    /// 标准热电偶信息: a standard thermocouple of type B, S or R and its calibration points
    /// (temperature, °C, to its correction, indicated minus true). OK adds a new or copied record
    /// to the sensor library, or updates the edited one.
    /// </summary>
    public class SensorsStandardTCInfoForm : SensorsInfoFormBase
    {
        private static readonly string[] TCTypes = new string[] { "B", "S", "R" };

        private TCStandardSensor sensor;
        private readonly bool isNew;
        private string baseTCName;
        private ucListItem liPoints;

        /// <summary>
        /// A new type S standard thermocouple.
        /// </summary>
        public SensorsStandardTCInfoForm()
            : this(Retype(new TCSStandardSensor() { TMax = 1500, CalibrateDate = DateTime.Today, IndateDays = 365 }, "S"), true)
        {
        }

        public SensorsStandardTCInfoForm(TCStandardSensor info)
            : this(info, false)
        {
        }

        /// <summary>
        /// Edits info, or a copy of it (a new record) when isCopy.
        /// </summary>
        public SensorsStandardTCInfoForm(TCStandardSensor info, bool isCopy)
        {
            this.sensor = info;
            this.isNew = isCopy;
            this.baseTCName = info.BaseTCName;
            this.SuspendLayout();
            Title = SensorInfosMgr.STCHead;
            // Only a new record chooses its type: the type is the record's class, made on OK.
            if (isCopy)
                AddOptionRow("Type", TCTypes, () => Array.IndexOf(TCTypes, baseTCName), v => baseTCName = TCTypes[v]);
            else
                AddRow("Type", () => sensor.BaseTCName, null);
            AddTextRow("Name", () => sensor.Name, v => sensor.Name = v);
            liPoints = AddRow("Calibration points", ShowPoints, new EventHandler(AddPoint_Tapped));
            AddRow("Clear points", () => string.Empty, delegate
            {
                sensor.SensorParameter.Clear();
                liPoints.TailText = ShowPoints();
            });
            AddCommonRows(sensor, false);
            this.ResumeLayout(false);
        }

        private string ShowPoints()
        {
            return string.Join("; ", sensor.SensorParameter.OrderBy(p => p.Key).Select(p => string.Format("{0}: {1}", p.Key, p.Value)).ToArray());
        }

        /// <summary>
        /// Asks a point's temperature, then its correction; a temperature already given is replaced.
        /// </summary>
        private void AddPoint_Tapped(object sender, EventArgs e)
        {
            double t, correction;
            if (!AskNumber("t (°C)", out t) || !AskNumber("Correction (°C)", out correction))
                return;
            sensor.SensorParameter[t] = correction;
        }

        private static bool AskNumber(string title, out double value)
        {
            value = double.NaN;
            using (NumericBox nb = new NumericBox())
            {
                nb.Title = title;
                if (nb.ShowDialog() != DialogResult.OK)
                    return false;
                value = nb.Value;
                return true;
            }
        }

        /// <summary>
        /// The record of type tc ("B", "S" or "R") holding what info holds.
        /// </summary>
        private static TCStandardSensor Retype(TCStandardSensor info, string tc)
        {
            TCStandardSensor s = tc == "B" ? new TCBStandardSensor() : tc == "R" ? (TCStandardSensor)new TCRStandardSensor() : new TCSStandardSensor();
            s.Type = SensorType.TCStandardSensor;
            s.BaseTCName = tc;
            s.Name = info.Name;
            s.SN = info.SN;
            s.TMin = info.TMin;
            s.TMax = info.TMax;
            s.CalibrateDate = info.CalibrateDate;
            s.IndateDays = info.IndateDays;
            s.Note = info.Note;
            s.SensorParameter = new Dictionary<double, double>(info.SensorParameter);
            return s;
        }

        protected override bool Save()
        {
            // The rows edit sensor, so a new type is stored as a copy and sensor stays.
            TCStandardSensor s = isNew && sensor.BaseTCName != baseTCName ? Retype(sensor, baseTCName) : sensor;
            s.IsReadOnly = false;
            return Store(s, isNew, SensorsCheck.StandardTCs, SystemSettings.TCDisplay);
        }
    }
}
