namespace ALVENEX.UI.Documenting.Results
{
    /// <summary>
    /// 记录文件管理器窗体类型
    /// </summary>
    public enum ResultMgrFormType
    {
        /// <summary>
        /// 普通模式
        /// </summary>
        Normal,
        /// <summary>
        /// 设备管理模式
        /// </summary>
        Instrument,
        /// <summary>
        /// 任务管理模式
        /// </summary>
        Task
    }
}
