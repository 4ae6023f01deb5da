/*
 * Bit masks for blender drive board error bytes; both bits may be set at once, so test each one
 * with &.
 */
namespace ALVENEX.Module.Controller.Diagnosis
{
    /// <summary>
    /// 搅拌驱动板错误位（诊断数据中的错误状态字节）
    /// </summary>
    public enum TBlenderControlBoardError
    {
        OverHot = 0x01,
        Propeller_OverHot = 0x02
    }
}
