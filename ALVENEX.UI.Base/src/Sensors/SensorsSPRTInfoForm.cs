using System;

using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;

using SelreFen.SensorLib.Enums;
using SelreFen.SensorLib.Sensors;

namespace ALVENEX.UI.Base.Sensors
{
    /// <summary>
    /// SPRT传感器信息: an SPRT's ITS-90 deviation coefficients (Rtp, W(660.323), a..d, a4, b4) and
    /// its low and high range types. OK adds a new or copied record to the sensor library, or
    /// updates the edited one.
    /// </summary>
    public class SensorsSPRTInfoForm : SensorsInfoFormBase
    {
        private static readonly string[] LRTypes = new string[] { "Range4 (-189.3442..0.01 °C)", "Range5 (-38.8344..29.7646 °C)" };
        private static readonly string[] HRTypes = new string[] { "Range6 (0.01..961.78 °C)", "Range7 (0.01..660.323 °C)", "Range8 (0.01..419.527 °C)",
            "Range9 (0.01..231.928 °C)", "Range10 (0.01..156.5985 °C)", "Range11 (0.01..29.7646 °C)" };

        private readonly SPRTSensor sensor;
        private readonly bool isNew;

        public SensorsSPRTInfoForm()
            : this(new SPRTSensor(Guid.Empty, string.Empty, 0x0501, 0x03E9, -189.3442, 660.323, DateTime.Today, 365, string.Empty, string.Empty,
                25.5, 0, 0, 0, 0, 0, 0, 0, 4, 7), true)
        {
        }

        public SensorsSPRTInfoForm(SPRTSensor info)
            : this(info, false)
        {
        }

        /// <summary>
        /// Edits info, or a copy of it (a new record) when isCopy.
        /// </summary>
        public SensorsSPRTInfoForm(SPRTSensor info, bool isCopy)
        {
            this.sensor = info;
            this.isNew = isCopy;
            this.SuspendLayout();
            Title = SensorInfosMgr.SPRTHead;
            AddTextRow("Name", () => sensor.Name, v => sensor.Name = v);
            AddNumberRow("Rtp (Ω)", () => sensor.Rtp, v => sensor.Rtp = v);
            AddNumberRow("W660_323", () => sensor.W660_323, v => sensor.W660_323 = v);
            AddNumberRow("a", () => sensor.a, v => sensor.a = v);
            AddNumberRow("b", () => sensor.b, v => sensor.b = v);
            AddNumberRow("c", () => sensor.c, v => sensor.c = v);
            AddNumberRow("d", () => sensor.d, v => sensor.d = v);
            AddNumberRow("a4", () => sensor.a4, v => sensor.a4 = v);
            AddNumberRow("b4", () => sensor.b4, v => sensor.b4 = v);
            // Range4 and Range5 are the low types 4 and 5, Range6..Range11 the high types 6..11.
            AddOptionRow("LR", LRTypes, () => sensor.LRType - 4, v => sensor.LRType = (byte)(v + 4));
            AddOptionRow("HR", HRTypes, () => sensor.HRType - 6, v => sensor.HRType = (byte)(v + 6));
            AddCommonRows(sensor, false);
            this.ResumeLayout(false);
        }

        protected override bool Save()
        {
            if (sensor.Rtp <= 0)
                return false;
            sensor.Type = SensorType.SPRTSensor;
            sensor.IsReadOnly = false;
            return Store(sensor, isNew, SensorsCheck.SPRTs, SystemSettings.SPRTDisplay);
        }
    }
}
