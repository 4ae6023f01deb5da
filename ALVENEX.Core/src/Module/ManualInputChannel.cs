/*
 * A channel whose value is entered by hand: it reports no measuring, sourcing or zero-calibration
 * ability, and SetPVValue just stores the given value. Every constructor passes Guid.Empty and
 * ChannelType.Indication to the base. The short overload reuses lrv and urv as the limits and
 * fixes the digit bounds at 4 and 6. The IChannel overload copies another channel's name, unit,
 * range, limits and digit settings.
 */
using System;
using SelreFen.Application.Core;

namespace ALVENEX.Core.Module
{
    /// <summary>
    /// 手动输入通道
    /// </summary>
    public class ManualInputChannel : BaseChannel
    {
        /// <summary>
        /// 通道功能-是否可测量
        /// </summary>
        public override bool IsCanMeasure
        {
            // This flag and the two below return false in every case, marking the channel as
            // neither measurable, nor a source, nor zero-calibratable.
            get { return false; }
        }
        /// <summary>
        /// 通道功能-是否可源输出
        /// </summary>
        public override bool IsCanSource
        {
            get { return false; }
        }
        /// <summary>
        /// 通道功能-是否支持零点校准
        /// </summary>
        public override bool ZeroEnabled
        {
            get { return false; }
        }

        /// <summary>
        /// 设置测量模拟量工程值。
        /// </summary>
        /// <returns></returns>
        public override bool SetPVValue(double pv)
        {
            // No range check is done in this method. The value goes straight to PV, and the call
            // reports success regardless.
            this.PV = pv;
            return true;
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ManualInputChannel(string name, int unitId,
            double lrv, double urv,
            double lowerLimit, double upperLimit,
            int digits, int minDigits, int maxDigits, int deciamls)
            : base(Guid.Empty, name, ChannelType.Indication, unitId, lrv, urv,
            lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ManualInputChannel(string name, Unit unit,
            double lrv, double urv,
            double lowerLimit, double upperLimit,
            int digits, int minDigits, int maxDigits, int deciamls)
            : base(Guid.Empty, name, ChannelType.Indication, unit, lrv, urv,
            lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ManualInputChannel(string name, Unit unit,
            double lrv, double urv,
            int digits, int deciamls)
            : this(name, unit, lrv, urv, lrv, urv, digits, 4, 6, deciamls)
        {
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ManualInputChannel(IChannel channel)
            : this(channel.Name, channel.Unit, channel.LRV, channel.URV, channel.LowerLimit,
            channel.UpperLimit, channel.Digits, channel.DigitsLowerLimit, channel.DigitsUpperLimit, channel.Decimals)
        {
        }
    }
}
