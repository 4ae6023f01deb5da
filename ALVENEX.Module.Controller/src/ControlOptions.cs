/*
 * Holds the controller's control options, with every temperature amount kept in Celsius. The
 * unit-dependent properties convert on each access using the controller's current unit, so their
 * readings change when the unit changes while the stored values do not. All such amounts are
 * differences or rates and go through the Diff conversions.
 */
using System;
using SelreFen.Application.Core;

namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// 控制选项：温度值以摄氏温度保存，不带Celsius的属性按控制器当前单位读写
    /// </summary>
    public class ControlOptions
    {
        /// <summary>
        /// 控温速率（℃/s）
        /// </summary>
        public double SlewRateCelsiusPerSeconds { get; set; }

        /// <summary>
        /// 控温速率（℃/min）
        /// </summary>
        public double SlewRatePerMintue
        {
            // Always Celsius per minute, whatever the unit: 0.5 ℃/s reads as 30.
            get { return SlewRateCelsiusPerSeconds * 60.0; }
            set { SlewRateCelsiusPerSeconds = value / 60.0; }
        }

        /// <summary>
        /// 控温速率（当前单位/s）
        /// </summary>
        public double SlewRatePerSeconds
        {
            // Reads the Celsius rate in the current unit and writes it back in Celsius, so a value
            // set and read under the same unit round-trips.
            get { return TemperatureUnit.ConvertDiffFromCelsius(SlewRateCelsiusPerSeconds, Unit); }
            set { SlewRateCelsiusPerSeconds = TemperatureUnit.ConvertDiffToCelsius(value, Unit); }
        }

        /// <summary>
        /// 稳定时间（分钟）
        /// </summary>
        public float StabilizationDwellMinutes { get; set; }

        /// <summary>
        /// 稳定时间（秒）
        /// </summary>
        public int StabilizationDwellSecond
        {
            // Rounded to whole seconds: 2.5 minutes gives 150.
            get { return (int)Math.Round(StabilizationDwellMinutes * 60); }
        }

        /// <summary>
        /// 稳定度（℃）
        /// </summary>
        public double StabilityToleranceCelsius { get; set; }

        /// <summary>
        /// 稳定度（当前单位）
        /// </summary>
        public double StabilityTolerance
        {
            get { return TemperatureUnit.ConvertDiffFromCelsius(StabilityToleranceCelsius, Unit); }
            set { StabilityToleranceCelsius = TemperatureUnit.ConvertDiffToCelsius(value, Unit); }
        }

        /// <summary>
        /// 目标容差（℃）
        /// </summary>
        public double TargetToleranceCelsius { get; set; }

        /// <summary>
        /// 目标容差（当前单位）
        /// </summary>
        public double TargetTolerance
        {
            get { return TemperatureUnit.ConvertDiffFromCelsius(TargetToleranceCelsius, Unit); }
            set { TargetToleranceCelsius = TemperatureUnit.ConvertDiffToCelsius(value, Unit); }
        }

        /// <summary>
        /// 设定点限制
        /// </summary>
        public SetpointLimits SetpointLimits { get; set; }

        /// <summary>
        /// 自动控制模式
        /// </summary>
        public AutoControlMode AutoCtrlMode { get; set; }

        /// <summary>
        /// 是否开启半自动控制
        /// </summary>
        public bool IsSemiAutoControlOpen
        {
            // Only SemiAuto counts; any other mode reads as off.
            get { return AutoCtrlMode == AutoControlMode.SemiAuto; }
        }

        public void SetSemiAutoControl(bool on)
        {
            // Turning semi-auto off always selects Auto, replacing whatever mode was set before.
            AutoCtrlMode = on ? AutoControlMode.SemiAuto : AutoControlMode.Auto;
        }

        /// <summary>
        /// 半自动控制差分（℃）
        /// </summary>
        public double ControlDifferentialCelsius { get; set; }

        /// <summary>
        /// 冷却模式
        /// </summary>
        public int CoolingMode { get; set; }

        /// <summary>
        /// 冷却温度截点（℃）
        /// </summary>
        public double CutoffDiffTemperature { get; set; }

        /// <summary>
        /// 风扇控制
        /// </summary>
        public bool WindBreakEnabled { get; set; }

        /// <summary>
        /// 超设定点关断
        /// </summary>
        public bool SetpointTrunOffEnable { get; set; }

        /// <summary>
        /// 超设定点关断温差（℃）
        /// </summary>
        public double SetpointTrunOffDiffCelsius { get; set; }

        TemperatureUnit Unit
        {
            // Read on every access rather than cached, so conversions follow unit changes
            // immediately.
            get { return Controller.Entity.TemperatureUnit; }
        }

        public ControlOptions()
        {
            // Other options start at their type defaults; only the limits need an object.
            SetpointLimits = new SetpointLimits();
        }

        public ControlOptions(ControlOptions src)
        {
            // Copies only the Celsius backing values, since the unit-dependent properties derive
            // from them.
            SlewRateCelsiusPerSeconds = src.SlewRateCelsiusPerSeconds;
            StabilizationDwellMinutes = src.StabilizationDwellMinutes;
            StabilityToleranceCelsius = src.StabilityToleranceCelsius;
            TargetToleranceCelsius = src.TargetToleranceCelsius;
            // A new SetpointLimits is built from the source's, so the two options never share one
            // limits object.
            SetpointLimits = new SetpointLimits(src.SetpointLimits);
            AutoCtrlMode = src.AutoCtrlMode;
            ControlDifferentialCelsius = src.ControlDifferentialCelsius;
            CoolingMode = src.CoolingMode;
            CutoffDiffTemperature = src.CutoffDiffTemperature;
            WindBreakEnabled = src.WindBreakEnabled;
            SetpointTrunOffEnable = src.SetpointTrunOffEnable;
            SetpointTrunOffDiffCelsius = src.SetpointTrunOffDiffCelsius;
        }
    }
}
