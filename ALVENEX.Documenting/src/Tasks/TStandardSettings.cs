using ALVENEX.Documenting.Serialization.DITasks;

namespace ALVENEX.Documenting.Tasks
{
    /// <summary>
    /// When the calibrator and the instruments count as stable during a test: the controller's
    /// reference (0 internal, 1 external), its allowed deviation from the set point and its
    /// stability band and time, and the same for the instruments when they are read on a channel.
    /// </summary>
    public class TStandardSettings
    {
        private byte _controllerRefType;
        private double _controllerTargetDeviation;
        private double _controllerStabilityTolerance;
        private int _controllerStabilityTimeSeconds;
        private bool _isDUTCh;
        private double _dutStatbilityTolerance;
        private int _dutStabilityTimeSeconds;

        public byte ControllerRefType { get { return _controllerRefType; } set { _controllerRefType = value; } }
        public double ControllerTargetDeviation { get { return _controllerTargetDeviation; } set { _controllerTargetDeviation = value; } }
        public double ControllerStabilityTolerance { get { return _controllerStabilityTolerance; } set { _controllerStabilityTolerance = value; } }
        public int ControllerStabilityTimeSeconds { get { return _controllerStabilityTimeSeconds; } set { _controllerStabilityTimeSeconds = value; } }
        public bool IsDUTCh { get { return _isDUTCh; } set { _isDUTCh = value; } }
        public double DUTStatbilityTolerance { get { return _dutStatbilityTolerance; } set { _dutStatbilityTolerance = value; } }
        public int DUTStabilityTimeSeconds { get { return _dutStabilityTimeSeconds; } set { _dutStabilityTimeSeconds = value; } }

        public TStandardSettings()
        {
        }

        /// <summary>
        /// The settings the task editor gives: the controller's reference, its stability (tolerance in °C, time in
        /// seconds), target deviation and speed, the channel of the first instrument and the instrument's stability.
        /// </summary>
        public TStandardSettings(byte controllerRefType, float controllerStabilityTolerance, ushort controllerStabilityTimeSeconds,
            float controllerTargetDeviation, float slewRate, bool isDUTCh, float dutStabilityTolerance, ushort dutStabilityTimeSeconds)
        {
            ControllerRefType = controllerRefType;
            ControllerStabilityTolerance = controllerStabilityTolerance;
            ControllerStabilityTimeSeconds = controllerStabilityTimeSeconds;
            ControllerTargetDeviation = controllerTargetDeviation;
            ControllerSlewRateCelsius = slewRate;
            IsDUTCh = isDUTCh;
            DUTStatbilityTolerance = dutStabilityTolerance;
            DUTStabilityTimeSeconds = dutStabilityTimeSeconds;
        }

        public static implicit operator DIStandardSettings(TStandardSettings settings)
        {
            if (settings == null)
                return null;
            return new DIStandardSettings()
            {
                ControllerRefType = settings.ControllerRefType,
                ControllerTargetDeviation = settings.ControllerTargetDeviation,
                ControllerStabilityTolerance = settings.ControllerStabilityTolerance,
                ControllerStabilityTimeSeconds = settings.ControllerStabilityTimeSeconds,
                IsDUTCh = settings.IsDUTCh,
                DUTStatbilityTolerance = settings.DUTStatbilityTolerance,
                DUTStabilityTimeSeconds = settings.DUTStabilityTimeSeconds,
                ControllerSlewRateCelsius = settings.ControllerSlewRateCelsius,
            };
        }

        public static implicit operator TStandardSettings(DIStandardSettings diSettings)
        {
            if (diSettings == null)
                return null;
            return new TStandardSettings()
            {
                ControllerRefType = diSettings.ControllerRefType,
                ControllerTargetDeviation = diSettings.ControllerTargetDeviation,
                ControllerStabilityTolerance = diSettings.ControllerStabilityTolerance,
                ControllerStabilityTimeSeconds = diSettings.ControllerStabilityTimeSeconds,
                IsDUTCh = diSettings.IsDUTCh,
                DUTStatbilityTolerance = diSettings.DUTStatbilityTolerance,
                DUTStabilityTimeSeconds = diSettings.DUTStabilityTimeSeconds,
                ControllerSlewRateCelsius = diSettings.ControllerSlewRateCelsius,
            };
        }

        /// <summary>
        /// The controller's speed towards each setpoint (°C a minute).
        /// </summary>
        public double ControllerSlewRateCelsius { get; set; }
    }
}
