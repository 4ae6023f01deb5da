/*
 * Exposes the six low bits of the live data exception byte as named flags; bits 6 and 7 have no
 * property.
 */
namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// 实时数据中的异常标志位（1个字节）
    /// </summary>
    public class LiveDataException
    {
        /// <summary>
        /// Only the constructor sets this, so a LiveDataException never changes after it is
        /// created.
        /// </summary>
        byte flags;

        public LiveDataException(byte flags)
        {
            this.flags = flags;
        }

        public bool IsEnvironmentTemperatureError { get { return (flags & 0x01) != 0; } }
        public bool IsALVENEXTemperatureError { get { return (flags & 0x02) != 0; } }
        public bool IsRTDError { get { return (flags & 0x04) != 0; } }
        public bool IsDiffKThermocoupleError { get { return (flags & 0x08) != 0; } }
        public bool IsAnalogSwitchError { get { return (flags & 0x10) != 0; } }
        public bool IsOverTemperature { get { return (flags & 0x20) != 0; } }
    }
}
