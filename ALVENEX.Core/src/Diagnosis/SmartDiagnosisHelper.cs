using System;

namespace ALVENEX.Core.Diagnosis
{
    /// <summary>
    /// 智能自诊断工具辅助类
    /// </summary>
    public class SmartDiagnosisHelper
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public SmartDiagnosisHelper()
        {
        }

        /// <summary>
        /// 智能自诊断数据保存路径
        /// </summary>
        public static string SelfDiagnosisDataPath = String.Format(@"{0}\SmartDiagnosisDatas\StatesOfSystem.dat", FilePath.Profiles);
        /// <summary>
        /// 系统阈值配置文件路径
        /// </summary>
        public static string DiagnosisParamsPath = String.Format(@"{0}\SmartDiagnosisDatas\Configs\DiagnosisParams.config", FilePath.Profiles);

    }
}
