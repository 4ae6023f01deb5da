/*
 * Snapshots a target and a set of control options into flat fields and serializes them into the
 * byte telegram for the control board. The constructor takes only the Celsius option values. The
 * PID gains and manual outputs stay zero until they are set directly.
 */
using System.Collections.Generic;
using SelreFen.Conversion;

namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// 下发给控制板的控制参数（摄氏温度）。报文顺序：状态、目标、速率、稳定度、稳定时间、目标容差、
    /// 冷却模式、风扇控制、半自动PID(kp, ki, kd)、手动输出(外加热、内加热、搅拌、鼓风、风扇、压缩机频率、加热片)。
    /// </summary>
    public class ControlParams
    {
        public ControlStatus Status;
        public float Target;
        public float SlewRateCelsiusPerSeconds;
        public float StabilityToleranceCelsius;
        public float StabilizationDwellMinutes;
        public float TargetToleranceCelsius;
        public byte CoolingMode;
        public bool WindBreakEnabled;
        public float Kp;
        public float Ki;
        public float Kd;
        public float[] ManualOutputs = new float[7];

        public ControlParams(ControlStatus status, float target, ControlOptions options)
        {
            Status = status;
            Target = target;
            SlewRateCelsiusPerSeconds = (float)options.SlewRateCelsiusPerSeconds;
            StabilityToleranceCelsius = (float)options.StabilityToleranceCelsius;
            StabilizationDwellMinutes = options.StabilizationDwellMinutes;
            TargetToleranceCelsius = (float)options.TargetToleranceCelsius;
            // The cast keeps only the low byte of CoolingMode.
            CoolingMode = (byte)options.CoolingMode;
            WindBreakEnabled = options.WindBreakEnabled;
        }

        public byte[] ToTelegram
        {
            get
            {
                List<byte> bytes = new List<byte>();
                bytes.Add((byte)Status);
                // Each float takes four bytes from IBitConverter with its flag set to true.
                foreach (float f in new float[] { Target, SlewRateCelsiusPerSeconds, StabilityToleranceCelsius, StabilizationDwellMinutes, TargetToleranceCelsius })
                {
                    bytes.AddRange(IBitConverter.GetBytes(f, true));
                }
                bytes.Add(CoolingMode);
                bytes.Add((byte)(WindBreakEnabled ? 1 : 0));
                foreach (float f in new float[] { Kp, Ki, Kd })
                {
                    bytes.AddRange(IBitConverter.GetBytes(f, true));
                }
                // With seven manual outputs the telegram is 1 + 20 + 2 + 12 + 28 = 63 bytes; its
                // length follows the length of ManualOutputs.
                foreach (float f in ManualOutputs)
                {
                    bytes.AddRange(IBitConverter.GetBytes(f, true));
                }
                return bytes.ToArray();
            }
        }
    }
}
