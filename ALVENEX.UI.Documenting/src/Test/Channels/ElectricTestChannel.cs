/*
 * Adapts an electrical measurement channel to the TestChannel shape the test forms use. Its
 * properties read the wrapped channel's live state: image, indicating value, range and unit text,
 * over-range flag, and the raw value of temperature sensors. The constructor subscribes to the
 * channel's PV-change and over-range events, and to its stability event when the run needs DUT
 * stability. These are forwarded through the base-class triggers and the Stabled property. The
 * current over-range and stability states are pushed once at construction, and Dispose(true)
 * unsubscribes the handlers so the channel stops referencing this object.
 */
using System.Drawing;
using SelreFen.Application.Core;

using ALVENEX.Module.Electric;
using ALVENEX.Core.Module;

namespace ALVENEX.UI.Documenting.Test.Channels
{
    /// <summary>
    /// 接电气测试的通道
    /// </summary>
    class ElectricTestChannel : TestChannel
    {
        /// <summary>
        /// 电气测试的通道
        /// </summary>
        internal ElectricalChannel Channel
        {
            get { return _Channel; }
        }

        /// <summary>
        /// 通道的图片
        /// </summary>
        public override System.Drawing.Image Image
        {
            get
            {
                // Only this getter guards against a null channel; the others dereference it
                // directly, relying on the constructor, which throws on a null ch before
                // finishing.
                if (_Channel == null)
                    return null;
                //获取该电气通道的图片
                return _Channel.IsInCHAGroup ? Electricity.CH1Image : Electricity.CH2Image;
            }
        }

        /// <summary>
        /// 通道的当前指示值
        /// </summary>
        public override SelreFen.Application.Core.TValue IndicatingValue
        {
            get
            {
                // Out-of-range readings are reported as positive or negative infinity with the
                // channel's decimal count instead of the raw PV; the upper limit is tested first,
                // so it wins if both flags are set.
                if (_Channel.IsPVOverUpperLimit)
                    return new TValue(double.PositiveInfinity, _Channel.Decimals);
                else if (_Channel.IsPVOverLowerLimit)
                    return new TValue(double.NegativeInfinity, _Channel.Decimals);
                else
                    return new TValue(_Channel.PV, _Channel.Decimals);
            }
        }
        /// <summary>
        /// 通道的量程文本
        /// </summary>
        public override string OptionsText
        {
            get { return _Channel.RangeText; }
        }
        /// <summary>
        /// 过程变量
        /// </summary>
        public override string PVText
        {
            get { return _Channel.PVText; }
        }

        /// <summary>
        /// 获取通道的单位名称
        /// </summary>
        public override string UnitText
        {
            get
            {
                return _Channel.UnitName;
            }
        }

        /// <summary>
        /// 将通道的当前测量值是否过范围
        /// </summary>
        public override bool IsOverRange
        {
            get
            {
                return _Channel.IsPVOverRange;
            }
        }
        /// <summary>
        /// 获取当前过程变量是否被作为Pt100/热电偶的原始量单位响应修正
        /// </summary>
        public override bool IsPrimitiveValueSupplied
        {
            get
            {
                // The same type test is used by PrimitiveValue, so the two properties agree on
                // which channels supply a raw value.
                if (_Channel is TemperatureSensorChannel)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// 读取当前Pt100，热电偶通道的原始测量值
        /// </summary>
        public override TValue PrimitiveValue
        {
            get
            {
                // For temperature sensors the raw value is taken from SV with SVDecimals, not from
                // PV; any other channel yields TValue.Undefined.
                if (_Channel is TemperatureSensorChannel)
                    return new TValue(_Channel.SV, _Channel.SVDecimals);
                return TValue.Undefined;
            }
        }
        #region 电气通道

        private ElectricalChannel _Channel = null;
        /// <summary>
        /// 创建一个基于电气通道的测试通道
        /// </summary>
        /// <param name="runningInfo"></param>
        /// <param name="ch"></param>
        public ElectricTestChannel(ALVENEX.Documenting.Runtime.TRunningInfo runningInfo, ElectricalChannel ch)
            : base(runningInfo)
        {
            _Channel = ch;
            // Removing handlers that are not attached is a no-op, so this only ensures each +=
            // below leaves exactly one subscription.
            RemoveAttachedEvents();
            _Channel.OnPVValueChanged += Channel_OnPVValueChanged;
            _Channel.OnPVValueOverranged += Channel_OnPVValueOverranged;
            // The stability event is hooked only when the run asks for DUT stability; otherwise
            // Stabled is never updated from the channel.
            if (RunningInfo.IsDUTStabilityNeeded)
            {
                _Channel.OnPVStabledChanged += Channel_OnPVStabledChanged;
                // Seeds Stabled with the channel's present state so it is right immediately
                // instead of after the next change event.
                Channel_OnPVStabledChanged(_Channel, _Channel.PVStabled);
            }
            
            // Raises the over-range event once with the present state so listeners start in step
            // with the channel.
            Channel_OnPVValueOverranged(_Channel, _Channel.IsPVOverRange);
        }

        ~ElectricTestChannel()
        {
            // The finalizer passes false, so event handlers are detached only by an explicit
            // Dispose(true).
            Dispose(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                RemoveAttachedEvents();
            }
            base.Dispose(disposing);
        }

        private void RemoveAttachedEvents()
        {
            if (_Channel != null)
            {
                _Channel.OnPVValueChanged -= Channel_OnPVValueChanged;
                _Channel.OnPVValueOverranged -= Channel_OnPVValueOverranged;
                // Unsubscribing the stability handler is harmless even when the run never
                // subscribed it.
                _Channel.OnPVStabledChanged -= Channel_OnPVStabledChanged;
            }
        }

        private void Channel_OnPVValueChanged(object sender, params double[] value)
        {
            // The new values are ignored; the formatted PVText is republished instead.
            TriggerPVTextChangedEvent(PVText);
        }
        private void Channel_OnPVValueOverranged(IChannel ch, bool isOverrange)
        {
            TriggerPVOverRangedEvent(isOverrange);
        }
        private void Channel_OnPVStabledChanged(IChannel ch, bool bStabled)
        {
            Stabled = bStabled;
        }
        #endregion
    }
}
