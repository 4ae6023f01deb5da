/*
 * Bit masks for AC heating error status bytes; several bits may be set together, so test each one
 * with &.
 */
namespace ALVENEX.Module.Controller.Diagnosis
{
    /// <summary>
    /// 交流加热错误位（诊断数据中的错误状态字节）
    /// </summary>
    public enum TACHeatingError
    {
        /// <summary>
        /// 0x01, 0x02, 0x04 and 0x08 each use a separate bit, so values can be combined with | and
        /// tested with &amp;.
        /// </summary>
        TimeOut = 0x01,
        SyncErr = 0x02,
        OverRange = 0x04,
        HotResistFanFault = 0x08
    }
}
