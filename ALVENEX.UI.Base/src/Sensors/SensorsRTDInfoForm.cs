using System;

using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;

using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;

namespace ALVENEX.UI.Base.Sensors
{
    /// <summary>
    /// RTD传感器信息: a user RTD, a built-in RTD curve with its own R0, name and SN. OK adds a new
    /// or copied record to the sensor library, or updates the edited one.
    /// </summary>
    public class SensorsRTDInfoForm : SensorsInfoFormBase
    {
        private readonly RTDSensor sensor;
        private readonly bool isNew;

        /// <summary>
        /// A new RTD based on the curve rtd, starting at R0 r0 and SN sn.
        /// </summary>
        public SensorsRTDInfoForm(RTD rtd, double r0, string sn)
        {
            this.sensor = new RTDSensor();
            this.sensor.BaseSensorName = rtd.OfficalName;
            this.sensor.R0 = r0;
            this.sensor.SN = sn;
            this.sensor.TMin = rtd.TMin;
            this.sensor.TMax = rtd.TMax;
            this.sensor.CalibrateDate = DateTime.Today;
            this.sensor.IndateDays = 365;
            this.isNew = true;
            AddRows();
        }

        /// <summary>
        /// Edits rs, or a copy of it when isCopy.
        /// </summary>
        public SensorsRTDInfoForm(RTDSensor rs, bool isCopy)
        {
            this.sensor = rs;
            this.isNew = isCopy;
            AddRows();
        }

        private void AddRows()
        {
            this.SuspendLayout();
            Title = SensorInfosMgr.RTDHead;
            AddRow("Type", () => sensor.BaseSensorName, null);
            AddTextRow("Name", () => sensor.Name, v => sensor.Name = v);
            AddNumberRow("R0 (Ω)", () => sensor.R0, v => sensor.R0 = v);
            AddCommonRows(sensor, false);
            this.ResumeLayout(false);
        }

        protected override bool Save()
        {
            if (sensor.R0 <= 0 || RTD.GetRTDByOfficalName(sensor.BaseSensorName, false) == null)
                return false;
            sensor.Type = SensorType.RTDSensor;
            return Store(sensor, isNew, SensorsCheck.RTDs, SystemSettings.RTDDisplay);
        }
    }
}
