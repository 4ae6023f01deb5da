namespace ALVENEX.Module.Controller.Diagnosis
{
    /// <summary>
    /// 提示类应用层异常，值按诊断码编号（见 MajorException）
    /// </summary>
    public enum MinorException : ushort
    {
        /// <summary>
        /// 显示超出范围
        /// </summary>
        Displaybeyondrange = 232
    }
}
