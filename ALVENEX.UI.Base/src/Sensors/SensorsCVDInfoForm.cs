using System;

using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;

using SelreFen.Formulae.Temperature.RTDS;
using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;

namespace ALVENEX.UI.Base.Sensors
{
    /// <summary>
    /// CVD传感器信息: a platinum RTD's Callendar-Van Dusen R0, A, B and C. OK adds a new or copied
    /// record to the sensor library, or updates the edited one.
    /// </summary>
    public class SensorsCVDInfoForm : SensorsInfoFormBase
    {
        private readonly RTDCVDSensor sensor;
        private readonly bool isNew;

        /// <summary>
        /// A new CVD sensor, starting at the IEC 60751 coefficients of a Pt100.
        /// </summary>
        public SensorsCVDInfoForm()
            : this(new RTDCVDSensor(Guid.Empty, string.Empty, 0x0501, 0x03E9, -200, 660, DateTime.Today, 365, string.Empty, string.Empty,
                100, 0, 0, RTD.PT3850_A, RTD.PT3850_B, RTD.PT3850_C, false), true)
        {
        }

        public SensorsCVDInfoForm(RTDCVDSensor info)
            : this(info, false)
        {
        }

        /// <summary>
        /// Edits info, or a copy of it (a new record) when isCopy.
        /// </summary>
        public SensorsCVDInfoForm(RTDCVDSensor info, bool isCopy)
        {
            this.sensor = info;
            this.isNew = isCopy;
            this.SuspendLayout();
            Title = SensorInfosMgr.CVDHead;
            AddTextRow("Name", () => sensor.Name, v => sensor.Name = v);
            AddNumberRow("R0 (Ω)", () => sensor.R0, v => sensor.R0 = v);
            AddNumberRow("A", () => sensor.A, v => sensor.A = v);
            AddNumberRow("B", () => sensor.B, v => sensor.B = v);
            AddNumberRow("C", () => sensor.C, v => sensor.C = v);
            AddCommonRows(sensor, false);
            this.ResumeLayout(false);
        }

        protected override bool Save()
        {
            if (sensor.R0 <= 0)
                return false;
            sensor.Type = SensorType.RTDCVDSensor;
            sensor.IsReadOnly = false;
            return Store(sensor, isNew, SensorsCheck.CVDs, SystemSettings.CVDDisplay);
        }
    }
}
