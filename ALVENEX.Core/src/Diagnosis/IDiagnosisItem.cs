/*
 * Non-generic view of a diagnosis record, so records of any value type can be held together, as in
 * the Dictionary<int, IDiagnosisItem> that OnNotifyInfosChangedHandler receives.
 */
using ALVENEX.Core.Log4Function;
using System;

namespace ALVENEX.Core.Diagnosis
{
    /// <summary>
    /// 诊断记录子项数据
    /// </summary>
    public interface IDiagnosisItem
    {
        int ItemId { get; set; }
        UInt16 FuncId { get; set; }
        byte SubFuncId { get; set; }
        LogLevel Level { get; set; }
        string Name { get; set; }
        string ValueText { get; set; }
        string Description { get; set; }
    }
}
