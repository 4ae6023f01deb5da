namespace ALVENEX.Module.Controller.Diagnosis
{
    /// <summary>
    /// 需停止控制的应用层异常，值按诊断码编号（201~232 之间的位映射，见 ControlBoardMapping.SetBitByCode）
    /// </summary>
    public enum MajorException : ushort
    {
        /// <summary>
        /// 油面低
        /// </summary>
        Level_Control_Low_1 = 201,
        /// <summary>
        /// 块温超过设定点
        /// </summary>
        Temperature_Over_SetPoint = 203,
        /// <summary>
        /// 块温超过量程
        /// </summary>
        Temperature_Over_Range = 231
    }
}
