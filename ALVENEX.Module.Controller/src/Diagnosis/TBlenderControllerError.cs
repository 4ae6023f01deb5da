/*
 * Bit masks for blender control error bytes; both bits may be set at once, so test each one with
 * &.
 */
namespace ALVENEX.Module.Controller.Diagnosis
{
    /// <summary>
    /// 搅拌控制错误位（诊断数据中的错误状态字节）
    /// </summary>
    public enum TBlenderControllerError
    {
        OverLoad = 0x01,
        OverTime = 0x02
    }
}
