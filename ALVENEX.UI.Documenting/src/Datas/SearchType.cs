using SelreFen.Application.Core;

namespace ALVENEX.UI.Documenting.Datas
{
    /// <summary>
    /// 存储管理搜寻
    /// </summary>
    public enum SearchType
    {
        /// <summary>
        /// 名称
        /// </summary>
        [EnumDescription("ATC_Task_Instrument_Name")]
        DeviceName = 1,
        /// <summary>
        /// 类别
        /// </summary>
        [EnumDescription("ATC_Task_Instrument_Category")]
        DeviceCategory,
        /// <summary>
        /// 任务
        /// </summary>
        [EnumDescription("ATC_Task_TestName")]
        TaskName,
        /// <summary>
        /// 结果类型
        /// </summary>
        [EnumDescription("ATC_Task_ResultType")]
        ResultType,
        /// <summary>
        /// 序列号
        /// </summary>
        [EnumDescription("ATC_Task_Instrument_SN")]
        DeviceSN,
        /// <summary>
        /// 操作者
        /// </summary>
        [EnumDescription("ATC_Task_Operator")]
        Operator,
        /// <summary>
        /// 是否通过
        /// </summary>
        [EnumDescription("ATC_Task_Passed")]
        IsPass,
        /// <summary>
        /// 执行时间
        /// </summary>
        [EnumDescription("ATC_Task_ExecDateTime")]
        ExecuteTime
    }
}
