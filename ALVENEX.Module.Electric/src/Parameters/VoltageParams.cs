/*
 * Describes a voltage input channel by its range type, either 12V or 30V. The channel code,
 * nominal range, wider measurement limits and display text are all derived from that type and the
 * channel group. Only Type is saved to the profile, and the derived values are recomputed on every
 * read, so changing Type updates them all at once. Any other type value yields None, NaN limits
 * and an empty name. Four shared presets cover each group at each range.
 */
using System;
using System.Reflection;
using SelreFen.IO.Profile;
using ALVENEX.Module.Electric.Enums;
using SelreFen.Application.Core;


namespace ALVENEX.Module.Electric.Parameters
{
    [iProfileContract]
    public class VoltageParams : ElectricChannelParams
    {
        #region 对外属性
        [iProfileKey]
        public VoltageType Type
        {
            get { return type; }
            set { type = value; }
        }

        /// <summary>
        /// 电压通道测量类型描述
        /// </summary>
        public override ElectricalChannelCode ChannelCode
        {
            get
            {
                // CHA selects the _1 code and any other group selects the _2 code.
                switch (Type)
                {
                    case VoltageType.Voltage12:
                        return IsCHAGroup == Enums.ChannelGroup.CHA ? ElectricalChannelCode.V12_1 : ElectricalChannelCode.V12_2;

                    case VoltageType.Voltage30:
                        return IsCHAGroup == Enums.ChannelGroup.CHA ? ElectricalChannelCode.V30_1 : ElectricalChannelCode.V30_2;

                    default:
                        return ElectricalChannelCode.None;
                }
            }
        }

        /// <summary>
        /// 电压值下限
        /// </summary>
        public double LRV
        {
            get
            {
                // The nominal range is symmetric about zero: -12 to 12 for the 12V type and -30 to
                // 30 for the 30V type.
                switch (Type)
                {
                    case VoltageType.Voltage12:
                        return -12.0;

                    case VoltageType.Voltage30:
                        return -30.0;

                    default:
                        return double.NaN;
                }
            }
        }

        /// <summary>
        /// 电压值上限
        /// </summary>
        public double URV
        {
            get
            {
                switch (Type)
                {
                    case VoltageType.Voltage12:
                        return 12.0;

                    case VoltageType.Voltage30:
                        return 30.0;

                    default:
                        return double.NaN;
                }
            }
        }

        /// <summary>
        /// 电压值测量量程下限
        /// </summary>
        public double LowerLimit
        {
            get
            {
                // The measurement limits sit 1V outside the nominal range; e.g. the 30V type
                // accepts -31 to 31 while its nominal range is -30 to 30.
                switch (Type)
                {
                    case VoltageType.Voltage12:
                        return -13.0;

                    case VoltageType.Voltage30:
                        return -31.0;

                    default:
                        return double.NaN;
                }
            }
        }

        /// <summary>
        /// 电压值测量量程上限
        /// </summary>
        public double UpperLimit
        {
            get
            {
                switch (Type)
                {
                    case VoltageType.Voltage12:
                        return 13.0;

                    case VoltageType.Voltage30:
                        return 31.0;

                    default:
                        return double.NaN;
                }
            }
        }
        #endregion

        #region 私有属性
        /// <summary>
        /// Used when only the group is given, so parameters built that way default to the 30V
        /// range.
        /// </summary>
        private VoltageType type = VoltageType.Voltage30;
        #endregion

        #region 预设型号

        /// <summary>
        /// The two 30V presets are what a voltage channel reports when it holds no VoltageParams of
        /// its own.
        /// </summary>
        public static readonly VoltageParams CHA_12VoltageParams = new VoltageParams(Enums.ChannelGroup.CHA, VoltageType.Voltage12);

        public static readonly VoltageParams CHB_12VoltageParams = new VoltageParams(Enums.ChannelGroup.CHB, VoltageType.Voltage12);

        public static readonly VoltageParams CHA_30VoltageParams = new VoltageParams(Enums.ChannelGroup.CHA, VoltageType.Voltage30);

        public static readonly VoltageParams CHB_30VoltageParams = new VoltageParams(Enums.ChannelGroup.CHB, VoltageType.Voltage30);

        #endregion

        #region 构造方法
        public VoltageParams(Enums.ChannelGroup isCHAGroup)
            : base(isCHAGroup)
        {
        }

        /// <summary>
        /// Chains to the group-only constructor first, then replaces the default 30V type.
        /// </summary>
        public VoltageParams(Enums.ChannelGroup isCHAGroup, VoltageType type)
            : this(isCHAGroup)
        {
            this.Type = type;
        }
        #endregion

        #region 重载
        public override ElectricChannelParams Clone()
        {
            // Clone and Copy carry only the group and Type, since every other value here is
            // derived from those two.
            return new VoltageParams(IsCHAGroup, Type);
        }

        public override ElectricChannelParams Copy(Enums.ChannelGroup isCHAGroup)
        {
            return new VoltageParams(isCHAGroup, Type);
        }
        #endregion

        #region 名称
        /// <summary>
        /// 转换电压通道的字符描述
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The text mirrors LRV and URV; e.g. the 12V type gives (-12 ~ 12)V.
            switch (Type)
            {
                case VoltageType.Voltage12:
                    return "(-12 ~ 12)V";

                case VoltageType.Voltage30:
                    return "(-30 ~ 30)V";              

                default:
                    return string.Empty;
            }
        }
        #endregion

        #region 预设型号
        public string Name
        {
            // The same string as ToString; the voltage channel uses it as its Name.
            get { return     ToString(); }
        }
        #endregion

        #region ast

        public override bool Equals(object obj)
        {
            VoltageParams channelparams = obj as VoltageParams;
            // Type must match before the remaining comparison is delegated to base.Equals.
            if (channelparams != null && (this.Type == channelparams.Type))
                return base.Equals(obj);
            return false;
        }       

        #endregion


    }
}
