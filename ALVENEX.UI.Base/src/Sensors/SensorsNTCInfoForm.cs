using System;

using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;

using SelreFen.SensorLib;
using SelreFen.SensorLib.Sensors;

namespace ALVENEX.UI.Base.Sensors
{
    /// <summary>
    /// 热敏电阻信息: a thermistor by its B value (Rn at Tn), or a Steinhart-Hart one by a, b and c.
    /// OK adds a new or copied record to the sensor library, or updates the edited one.
    /// </summary>
    public class SensorsNTCInfoForm : SensorsInfoFormBase
    {
        private readonly TemperatureSensorInfo sensor;
        private readonly bool isNew;

        /// <summary>
        /// A new B-value thermistor, starting at 10 kΩ at 25 °C and B 3435.
        /// </summary>
        public SensorsNTCInfoForm()
            : this(new NTCSensor(Guid.Empty, string.Empty, 0x0501, 0x03E9, -40, 150, DateTime.Today, 365, string.Empty, string.Empty,
                10000, 25, 3435), true)
        {
        }

        public SensorsNTCInfoForm(TemperatureSensorInfo info)
            : this(info, false)
        {
        }

        /// <summary>
        /// Edits info, or a copy of it (a new record) when isCopy.
        /// </summary>
        public SensorsNTCInfoForm(TemperatureSensorInfo info, bool isCopy)
        {
            this.sensor = info;
            this.isNew = isCopy;
            this.SuspendLayout();
            Title = SensorInfosMgr.NTCHead;
            AddTextRow("Name", () => sensor.Name, v => sensor.Name = v);
            NTCSensor ntc = info as NTCSensor;
            NTC_SH2Sensor sh = info as NTC_SH2Sensor;
            if (ntc != null)
            {
                AddNumberRow("Rn (Ω)", () => ntc.Rn, v => ntc.Rn = v);
                AddNumberRow("Tn (°C)", () => ntc.Tn, v => ntc.Tn = v);
                AddNumberRow("B (K)", () => ntc.B, v => ntc.B = v);
            }
            else if (sh != null)
            {
                AddNumberRow("a", () => sh.a, v => sh.a = v);
                AddNumberRow("b", () => sh.b, v => sh.b = v);
                AddNumberRow("c", () => sh.c, v => sh.c = v);
            }
            AddCommonRows(sensor, false);
            this.ResumeLayout(false);
        }

        protected override bool Save()
        {
            NTCSensor ntc = sensor as NTCSensor;
            if (ntc != null && (ntc.Rn <= 0 || ntc.B <= 0))
                return false;
            return Store(sensor, isNew, SensorsCheck.NTCs, SystemSettings.ThermistroDisplay);
        }
    }
}
