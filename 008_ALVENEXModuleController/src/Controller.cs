using ALVENEX.Core.Module;
using ALVENEX.Resources.Strings;
using ALVENEX.Resources.Themes.Properties;
using SelreFen.Application.Core;
using SelreFen.Application.ExceptionV2;
using SelreFen.Formulae;
using SelreFen.Protocols;
using SelreFen.SensorLib;
using ALVENEX.Diagnosis;
using SelreFen.IO.Log;
using SelreFen.OS;
using System.Reflection;
using SelreFen.Comm;

namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// 主控模块类型
    /// </summary>
    public enum ControllerType
    {
        /// <summary>
        /// Unknown is the first member, so it has the value 0 and is what default(ControllerType)
        /// and any unset field of this type hold.
        /// </summary>
        Unknown,
        /// <summary>
        /// 低温
        /// </summary>
        LowTemperatureDryBlock,
        /// <summary>
        /// 高温
        /// </summary>
        HighTemperatureDryBlock
    }

    /// <summary>
    /// 主控控制状态
    /// </summary>
    public enum ControlStatus
    {
        /// <summary>
        /// Unkown is pinned to -1 so that it sits outside the range of real states, which run from
        /// Measure = 0 to Test = 5. Because every value is explicit, reordering members keeps their
        /// numbers.
        /// </summary>
        Unkown = -1,
        /// <summary>
        /// 测量中
        /// </summary>
        Measure = 0, 
        /// <summary>
        /// 控制中
        /// </summary>
        Control = 1,
        /// <summary>
        /// 半自动控制中
        /// </summary>
        SemiAutoControl = 2,
        /// <summary>
        /// 手动状态
        /// </summary>
        Manual = 3,
        /// <summary>
        /// 维护状态
        /// </summary>
        Maintenance = 4,
        /// <summary>
        /// 模块自测中
        /// </summary>
        Test = 5
    }

    /// <summary>
    /// Auto is listed first, so it has the value 0 and is the default for an unset field of this
    /// type.
    /// </summary>
    public enum AutoControlMode
    {
        Auto,
        SemiAuto
    }


    public enum ControllerCategories
    {
        /// <summary>
        /// Unknow is the only member, so it has the value 0 and every default or unset value of
        /// this type is Unknow.
        /// </summary>
        Unknow,
    }

    /// <summary>
    /// The values are implicit, Base = 0 and DiagnosisEx = 1. Inserting a member before DiagnosisEx
    /// would renumber it.
    /// </summary>
    public enum LiveDataType
    {
        /// <summary>
        /// 核心数据
        /// </summary>
        Base, 
        /// <summary>
        /// 诊断数据
        /// </summary>
        DiagnosisEx
    }

    /// <summary>
    /// 运行模式
    /// </summary>
    public enum RunMode
    {
        /// <summary>
        /// 正常模式
        /// </summary>
        Normal,

        /// <summary>
        /// 控制电校准模式
        /// </summary>
        ControlElectricCal,

        /// <summary>
        /// 温场校准模式
        /// </summary>
        TemperatureFieldCal
    }

    /// <summary>
    /// 校对项
    /// </summary>
    public enum ControllerCalibrationItem : byte
    {
        /// <summary>
        /// 指示校正
        /// </summary>
        IndicationCorrection = 2,
        /// <summary>
        /// 温度场校准
        /// </summary>
        TemperatureField = 3,
        /// <summary>
        /// 交流电压校准
        /// </summary>
        ACVolt = 1
    }

    /// <summary>
    /// CJC类型枚举
    /// </summary>
    public enum ControllerCJCType
    {
        /// <summary>
        /// 内部CJC
        /// </summary>
        [EnumDescription("Int CJC")]
        Int,
        /// <summary>
        /// 外部CJC
        /// </summary>
        [EnumDescription("Ext CJC")]
        Ext,
        /// <summary>
        /// 固定CJC
        /// </summary>
        [EnumDescription("Fixed")]
        Fixed

    }


    /// <summary>
    /// 使用的干井参考温度的类型
    /// </summary>
    public enum ReferenceSensorType
    {
        /// <summary>
        /// 只使用RTD
        /// </summary>
        RTD,
        /// <summary>
        /// 只使用TC
        /// </summary>
        TC
    }

    /// <summary>
    /// 外部温度参考类型枚举
    /// </summary>
    public enum ExtRefSource
    {
        /// <summary>
        /// 外部温度通道
        /// </summary>
        ExtChannel = 0,

        /// <summary>
        /// 其他来源
        /// </summary>
        OtherSource = 1
    }

    public delegate void OnSetpointLimitsChangedEventHandler(Controller sender, SetpointLimits setpointLimits);

    /// <summary>
    /// 通讯模块状态切换事件
    /// </summary>
    public delegate void OnControllingStatusChangedEventHandler(Controller sender, ControlStatus status);

    /// <summary>
    /// 压力稳定状态更改事件
    /// </summary>
    public delegate void OnPressureStabledChangedEventHandler(Controller sender, bool stabled);

    public delegate void OnReferenceChangedEventHandler(Controller sender, TemperatureReference refType);

    /// <summary>
    /// 同步外部参考温度的Profile
    /// </summary>
    public delegate void OnExtChannelParamsChangedHandler(ExternalReferenceChannel sender, ExternalRefTemperatureParams config);


    /// <summary>
    /// 端口开启关闭事件
    /// </summary>
    public delegate void OnlineStatusChangedHandler(ExternalReferenceChannel sender, bool isOnline);

    /// <summary>
    /// UI界面智能通道弹出设置温度传感器Dialog事件
    /// </summary>
    /// <param name="sender">触发的参考通道</param>
    /// <returns>返回选择的传感器</returns>
    public delegate TemperatureSensorInfo OnSensorSelectionUINotifyHandler(ExternalReferenceChannel sender);

    /// <summary>
    /// 智能传感器读取FEEPROM失败事件
    /// </summary>
    /// <param name="sender">触发的参考通道</param>
    /// <returns>返回选择的传感器</returns>
    public delegate TemperatureSensorInfo OnSmartSensorInfoAbnormalUINotifyHandler(ExternalReferenceChannel sender,SmartReferenceSensorInfo exSensorInfo);
}
