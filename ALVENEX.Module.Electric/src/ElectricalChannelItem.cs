using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// 电参数通道分类枚举
    /// </summary>
    public enum ElectricalChannelItem : int
    {
        /// <summary>
        /// Values are not contiguous; keep existing numbers unchanged.
        /// </summary>
        None = -1,
        V = 0,
        /// <summary>
        /// 24 V 回路电源输出
        /// </summary>
        Supply24V = 1,
        mA = 2,
        mV = 3,
        R400 = 4,
        R4k = 5,
        Switch = 6,
        HART = 7,
        /// <summary>
        /// 差分测量 / 半波测量 (read by the annealing app's sensor tiles)
        /// </summary>
        DIFFERENTIAL = 8,
        HALF = 9,

        RTD = 11,
        CJC = 12,
        Ref = 13,
        /// <summary>
        /// 热电偶类型
        /// </summary>
        TC = 20
    }
}
