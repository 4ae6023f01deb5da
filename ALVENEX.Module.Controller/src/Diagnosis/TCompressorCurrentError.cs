/*
 * Bit masks for compressor or DC current error bytes; the bits can combine, so test each one with
 * &.
 */
namespace ALVENEX.Module.Controller.Diagnosis
{
    /// <summary>
    /// 压缩机/直流电流错误位（诊断数据中的错误状态字节）
    /// </summary>
    public enum TCompressorCurrentError
    {
        Short = 0x01,
        Large = 0x02,
        Idling = 0x04
    }
}
