namespace ALVENEX.Core.Log4Function
{
    /// <summary>
    /// 日志级别
    /// </summary>
    public enum LogLevel
    {
        /// <summary>
        /// 全部
        /// </summary>
        All = -1,
        /// <summary>
        /// 跟踪
        /// </summary>
        TRACE = 0,
        /// <summary>
        /// 信息
        /// </summary>
        INFO = 1,
        /// <summary>
        /// 警告
        /// </summary>
        WARN = 2,
        /// <summary>
        /// 错误
        /// </summary>
        ERROR = 3,
        /// <summary>
        /// 严重错误
        /// </summary>
        FATAL = 4
    }
}
