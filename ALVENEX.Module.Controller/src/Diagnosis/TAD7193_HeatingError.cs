/*
 * Bit masks for AD7193 heating measurement error bytes; both bits may be set at once, so test each
 * one with &.
 */
namespace ALVENEX.Module.Controller.Diagnosis
{
    /// <summary>
    /// AD7193加热测量错误位（诊断数据中的错误状态字节）
    /// </summary>
    public enum TAD7193_HeatingError
    {
        Sensor_2nd = 0x01,
        Environment_2nd = 0x02
    }
}
