namespace ALVENEX.Apps.SwitchTest
{
    /// <summary>
    /// 开关类型枚举
    /// </summary>
    public enum SwitchNormalType
    {
        /// <summary>
        ///  常开
        /// </summary>
        NO = 0,
        /// <summary>
        /// 常闭
        /// </summary>
        NC = 1
    }
}
