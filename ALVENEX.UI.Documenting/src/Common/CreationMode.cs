namespace ALVENEX.UI.Documenting.Common
{
    /// <summary>
    /// 创建模式
    /// </summary>
    public enum CreationMode
    {
        /// <summary>
        /// 新建
        /// </summary>
        New,
        /// <summary>
        /// 复制
        /// </summary>
        Copy,
        /// <summary>
        /// 编辑
        /// </summary>
        Edit,
        /// <summary>
        /// 任务库编辑
        /// </summary>
        TaskEdit,
        /// <summary>
        /// 任务执行
        /// </summary>
        Execute,
        /// <summary>
        /// 任务继续
        /// </summary>
        Continue
    }
}
