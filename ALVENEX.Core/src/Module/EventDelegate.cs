/*
 * Defines the shared enums for switch status, reference sensor category and control furnace
 * status. It also declares the delegate signatures channels use to report changes of measured
 * value, unit, overrange, resolution, stability, target and target arrival. The switch delegate
 * takes its SwitchAction by ref, so a handler can replace the action the raiser sees after the
 * call. The arrival and delayed-tick delegates receive a BaseChannel rather than an IChannel.
 */
using System;
using SelreFen.Application.Core;
using System.Reflection;

namespace ALVENEX.Core.Module
{
    /// <summary>
    /// 开关状态
    /// </summary>
    public enum SwitchStatus
    {
        /// <summary>
        /// 开
        /// </summary>
        Open = 0,

        /// <summary>
        /// 关
        /// </summary>
        Closed = 1
    }

    /// <summary>
    /// 参考传感器分类
    /// </summary>
    public enum ReferenceSensorCategory
    {
        /// <summary>
        /// 智能传感器
        /// </summary>
        Smart = 1,

        /// <summary>
        /// 普通传感器
        /// </summary>
        Ordinary = 2
    }

    /// <summary>
    /// 控温炉状态
    /// </summary>
    public enum ControlFurnaceStatus
    {
        /// <summary>
        /// 未知
        /// </summary>
        Unknow = -1,
        /// <summary>
        /// 测量
        /// </summary>
        Measuring = 0,
        /// <summary>
        /// 控制
        /// </summary>
        Controlling = 1,
        /// <summary>
        /// 加热
        /// </summary>
        Heating = 2,
        /// <summary>
        /// 制冷
        /// </summary>
        Refrigerating = 3
    }
    
    /// <summary>
    /// 指示变化更改事件
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="swAction"></param>
    public delegate void OnSwitchStatusChangedEventHandler(object sender, ref SwitchAction swAction);

    /// <summary>
    /// Takes no arguments, so a handler learns only that the range changed and must read the new
    /// range itself.
    /// </summary>
    public delegate void ScaleRangeChanged();

    /// <summary>
    /// 测量值更改
    /// </summary>
    public delegate void OnPVValueChangedEventHandler(IChannel ch, params double[] value);

    /// <summary>
    /// 单位更改
    /// </summary>
    public delegate void OnPVUnitChangedEventHandler(IChannel ch, Unit unit);

    /// <summary>
    /// 测量值超量程状态更改
    /// </summary>
    public delegate void OnPVValueOverrangedEventHandler(IChannel ch, bool isOverrange);

    /// <summary>
    /// 显示分辨率更改
    /// </summary>
    public delegate void OnResolutionChangedEventHandler(IChannel ch, int digits, int decimials);

    /// <summary>
    /// 稳定状态更改
    /// </summary>
    public delegate void OnPVStabledChangedEventHandler(IChannel ch, bool bStabled);

    /// <summary>
    /// 目标值更改
    /// </summary>
    public delegate void OnTargerValueChangedEventHandler(IChannel ch, double target);

    /// <summary>
    /// 目标值到达状态更改
    /// </summary>
    public delegate void OnTargetArrivalChangedEventHandler(BaseChannel ch, bool isArrival);

    /// <summary>
    /// 延时到达计时函数更改
    /// </summary>
    public delegate void OnTargetDelayArrivedTickChangedEventHandler(BaseChannel ch, Delegate newTickFunc);

    /// <summary>
    /// 温度参考类型
    /// </summary>
    public enum TemperatureReference
    {
        /// <summary>
        /// The explicit values 0 to 3 keep each member's number fixed even if members are
        /// reordered.
        /// </summary>
        Int = 0,
        Ext = 1,
        DualExt = 2,
        TopExt = 3,
    }
}
