using SelreFen.Application.Core;

namespace ALVENEX.Core.ControllerCalibration
{
    /// <summary>
    /// 省表枚举
    /// </summary>
    public enum DataType : byte
    {
        /// <summary>
        /// 轴向均匀性
        /// </summary>
        [EnumDescription("ATC_Calibration_TempField")]
        AxialHomogeneity = 0,
        /// <summary>
        /// 自校
        /// </summary>
        [EnumDescription("ATC_Calibration_IndicationCorrection")]
        SelfCalibration = 1,
        /// <summary>
        /// 干体场校准
        /// </summary>
        [EnumDescription("ATC_Calibration_TempAutoCal")]
        DrywellFieldCalibration = 2
    }
}
