/*
 * Defines a measuring or sourcing channel and the numeric channel kinds it can report. PV
 * (measured), SV (output), TV (target) and FV (reference) each come with their own unit, total
 * digits, decimals and ready-made text. The range is given both as LRV/URV and as limits in the
 * current unit. Capability flags such as IsCanMeasure, IsCanSource, IsCanAutoSource and
 * ZeroEnabled tell callers which operations apply. SetTargetValue accepts a channel-unit value or,
 * with isRawValue true, a device-unit value, and one overload starts a delayed arrival tick;
 * changes are pushed through events typed by the Module delegates.
 */
using System;
using SelreFen.Application.Core;
using SelreFen.Conversion;
using System.Drawing;

namespace ALVENEX.Core.Module
{
    /// <summary>
    /// 通道通道类型
    /// </summary>
    public enum ChannelType
    {
        /// <summary>
        /// Values fall into numeric bands, each opening with an abstract member: 100 for pressure,
        /// 200 for temperature and 1000 for virtual modules. Concrete members follow, so
        /// InternalTemperature 201 and ExternalTemperature 202 sit right after AbstractTemperature
        /// 200. None at -1 lies outside every band. Custom1 at 10001 stands on its own, as do
        /// Indication 0 and Electricity 1.
        /// </summary>
        None = -1,
        /// <summary>
        /// 指示
        /// </summary>
        Indication = 0,
        /// <summary>
        /// 电量
        /// </summary>
        Electricity = 1,

        /// <summary>
        /// 虚拟压力抽象（抽象表达）
        /// </summary>
        AbstractPressure = 100,
        /// <summary>
        /// 内部引用压力
        /// </summary>
        InternalPressure = 101,
        /// <summary>
        /// 外部引用压力
        /// </summary>
        ExternalPressure = 102,

        /// <summary>
        /// 虚拟温度抽象（抽象表达）
        /// </summary>
        AbstractTemperature = 200,
        /// <summary>
        /// 内部引用温度
        /// </summary>
        InternalTemperature = 201,
        /// <summary>
        /// 外部引用温度
        /// </summary>
        ExternalTemperature = 202,

        /// <summary>
        /// 虚拟模组（抽象表达）
        /// </summary>
        AbstractVirtualModule = 1000,
        /// <summary>
        /// 虚拟模组
        /// </summary>
        VirtualModule = 1001,

        /// <summary>
        /// 自定义通道（外部参考的虚拟通道）
        /// </summary>
        Custom1 = 10001
    }

    /// <summary>
    /// 通道控制
    /// </summary>
    public interface IChannel
    {
        /// <summary>
        /// 唯一表示
        /// </summary>
        Guid Id { get; }
        /// <summary>
        /// 名称
        /// </summary>
        string Name { get; }
        /// <summary>
        /// 通道类型
        /// </summary>
        ChannelType ChannelType { get; }

        /// <summary>
        /// 通道所属模块的图片
        /// </summary>
        Image Image { get; }
        /// <summary>
        /// 当前单位对应的通道图片
        /// </summary>
        Image ActiveImage { get; }
        /// <summary>
        /// 下限量值
        /// </summary>
        double LRV { get; }
        /// <summary>
        /// 上限量值
        /// </summary>
        double URV { get; }
        /// <summary>
        /// 当前单位
        /// </summary>
        Unit Unit { get; set; }
        /// <summary>
        /// 当前单位的量程下限值
        /// </summary>
        double LowerLimit { get; }
        /// <summary>
        /// 当前单位的量程上限值
        /// </summary>
        double UpperLimit { get; }
        /// <summary>
        /// 下限量程最低数字位数
        /// </summary>
        int DigitsLowerLimit { get; }
        /// <summary>
        /// 上限量程最低数字位数
        /// </summary>
        int DigitsUpperLimit { get; }
        /// <summary>
        /// 当前单位下限量程数字位数
        /// </summary>
        int DigitsLower { get; }
        /// <summary>
        /// 当前单位上限量程数字位数
        /// </summary>
        int DigitsUpper { get; }
        /// <summary>
        /// 设置当前单位的数字总位数
        /// </summary>
        int Digits { get; set; }
        /// <summary>
        /// 设置当前单位的小数位数
        /// </summary>
        int Decimals { get; }

        /// <summary>
        /// 测量值
        /// </summary>
        double PV { get; }

        /// <summary>
        /// 测量值
        /// </summary>
        string PVText { get; }
        /// <summary>
        /// 是否量程溢出
        /// </summary>
        bool IsPVOverRange { get; }
        /// <summary>
        /// 当前单位名称
        /// </summary>
        string UnitName { get; }
        /// <summary>
        /// 量程(显示)
        /// </summary>
        string RangeText { get; }
        /// <summary>
        /// 量程文本(不带单位，用于编辑状态上的显示)
        /// </summary>
        string RangeTextWithoutUnit { get; }
        /// <summary>
        /// 准确度
        /// </summary>
        string Accuracy { get; }

        /// <summary>
        /// 输出值
        /// </summary>
        double SV { get; }
        /// <summary>
        /// 当前输出值的单位
        /// </summary>
        Unit SVUnit { get; }
        /// <summary>
        /// 输出值的总数字位数
        /// </summary>
        int SVDigits { get; }
        /// <summary>
        /// 输出值的小数位数
        /// </summary>
        int SVDecimals { get; }
        /// <summary>
        /// 输出值的文本（带单位）
        /// </summary>
        string SVText { get; }

        /// <summary>
        /// 目标值
        /// </summary>
        double TV { get; }
        /// <summary>
        /// 目标值的单位
        /// </summary>
        Unit TVUnit { get; }
        /// <summary>
        /// 目标值的总数字位数
        /// </summary>
        int TVDigits { get; }
        /// <summary>
        /// 目标值的小数位数
        /// </summary>
        int TVDecimals { get; }
        /// <summary>
        /// 目标值的文本（带单位）
        /// </summary>
        string TVText { get; }

        /// <summary>
        /// 级差参考值
        /// </summary>
        double FV { get; }
        /// <summary>
        /// 级差参考值的单位
        /// </summary>
        Unit FVUnit { get; }
        /// <summary>
        /// 级差参考值单位的总数字位数
        /// </summary>
        int FVDigits { get; }
        /// <summary>
        /// 级差参考值单位的小数数字位数
        /// </summary>
        int FVDecimals { get; }
        /// <summary>
        /// 级差参考值的文本（带单位）
        /// </summary>
        string FVText { get; }

        /// <summary>
        /// 获取是否能测量
        /// </summary>
        bool IsCanMeasure { get; }
        /// <summary>
        /// 获取是否能输出
        /// </summary>
        bool IsCanSource { get; }
        /// <summary>
        /// 获取是否能自动输出
        /// </summary>
        bool IsCanAutoSource { get; }
        /// <summary>
        /// 获取实际的当前值是否稳定
        /// </summary>
        bool PVStabled { get; }

        /// <summary>
        /// 是否支持稳定状态改变
        /// </summary>
        bool IsSupportPVStableChangedEvent { get; }

        /// <summary>
        /// 目标值
        /// </summary>
        double TargetValue { get; }
        /// <summary>
        /// 目标值文本
        /// </summary>
        string TargetValueText { get; }
        /// <summary>
        /// 使目标值到某一个值
        /// </summary>
        /// <param name="targetValue"></param>
        /// <returns></returns>
        bool SetTargetValue(double targetValue);

        /// <summary>
        /// 使目标值到某一个值，并引发延时达到事件
        /// </summary>
        /// <param name="targetValue"></param>
        /// <param name="delaySec"></param>
        /// <param name="targetDelayArrivedTick"></param>
        /// <returns></returns>
        bool SetTargetValue(double targetValue, int delaySec, Action<double, int> targetDelayArrivedTick);


        /// <summary>
        /// 使目标值到某一个值
        /// </summary>
        /// <param name="targetValue"></param>
        /// <param name="isRawValue">值是否是原始值，如果为true则targetValue是设备单位的值(TargetValue所用到的能驱动设备输出的单位)，从。如果为False则是通道单位（GetTargetValue所使用的单位）</param>
        /// <returns></returns>
        bool SetTargetValue(double targetValue, bool isRawValue);

        /// <summary>
        /// 停止输出
        /// </summary>
        /// <returns></returns>
        bool StopSource();

        /// <summary>
        /// 设置测量值
        /// <para>用于万用表输入输出端</para>
        /// </summary>
        bool SetPVValue(double pv);

        /// <summary>
        /// 设置测量值
        /// <para>用于多功能校准仪：第2端为温度值，第3端为压力值，第4端为电压值。</para>
        /// </summary>
        /// <returns></returns>
        bool SetProcessValues(params double[] processValues);

        /// <summary>
        /// 设置量程
        /// </summary>
        /// <param name="lrv"></param>
        /// <param name="urv"></param>
        void SetRangeValue(double lrv, double urv);

        /// <summary>
        /// Returns a success flag, like Load and UnLoad below; those two move the channel between
        /// offline and online, while Initialize is declared apart from them.
        /// </summary>
        bool Initialize();
        /// <summary>
        /// 将通道从离线状态上线
        /// </summary>
        /// <returns>如果成功返回<c>true</c>，否则返回<c>false</c></returns>
        bool Load();
        /// <summary>
        /// 将通道从在线状态下线
        /// </summary>
        /// <returns>如果成功返回<c>true</c>，否则返回<c>false</c></returns>
        bool UnLoad();

        /// <summary>
        /// 可开启某个通道的零功能
        /// </summary>
        bool ZeroEnabled { get; }

        /// <summary>
        /// 是否是开关量输入
        /// </summary>
        bool IsIndicaton { get; }

        /// <summary>
        /// 测量值更改
        /// </summary>
        event OnPVValueChangedEventHandler OnPVValueChanged;
        /// <summary>
        /// 单位更改而导致测量值更改
        /// </summary>
        event OnPVUnitChangedEventHandler OnPVUnitChanged;
        /// <summary>
        /// 测量值超过量程，或者测量值从超过量程变为测量值未超过量程
        /// </summary>
        event OnPVValueOverrangedEventHandler OnPVValueOverranged;
        /// <summary>
        /// 显示分辨率更改
        /// </summary>
        event OnResolutionChangedEventHandler OnResolutionChanged;
        /// <summary>
        /// 通道的稳定状态变更时的事件
        /// </summary>
        event OnPVStabledChangedEventHandler OnPVStabledChanged;
        /// <summary>
        /// 目标值更改
        /// </summary>
        event OnTargerValueChangedEventHandler OnTargetValueChanged;
        /// <summary>
        /// 目标值到达更改<para></para>
        /// 引发此事件的前提条件<para></para>
        /// 当设置了SetTargetValue的值并且延时时间一到。PVValueChanged时，并且此时的目标值达到的话则认为到达。
        /// </summary>
        event OnTargetArrivalChangedEventHandler OnTargetArrivalChanged;
    }
}
