/*
 * Temperature channel whose displayed range follows its unit. Besides the base-class range, it
 * keeps the probe's inner range and inner unit id. Whenever Unit or TemperatureUnit is set to a
 * different unit, SetRangeUnit converts the inner range into that unit under a lock to recompute
 * LRV and URV. The constructors pass their ranges to BaseChannel unconverted and never set the
 * inner fields, which keep NaN and short.MinValue until a derived class sets them.
 */
using System;
using SelreFen.Application.Core;
using SelreFen.Conversion;

namespace ALVENEX.Core.Module
{
    ///<summary>
    ///温度通道对象。
    ///<className>TemperatureChannel</className>
    ///<createDate>2014/11/05</createDate>
    ///<param name="Id">通道ID。</param>
    ///<param name="Name">通道名称。</param>
    ///<param name="InnerUnitId">探头内部量程单位。</param>
    ///<param name="InnerLRV">探头内部量程下限。</param>
    ///<param name="InnerURV">探头内部量程上限。</param>
    ///<param name="InnerLowerLimit">探头内部量程下限。</param>
    ///<param name="InnerUpperLimit">探头内部量程上限。</param>
    ///<param name="Digits">通道值的当前长度（包括小数点）。</param>
    ///<param name="MinDigits">通道值的最小长度（包括小数点）。</param>
    ///<param name="MaxDigits">通道值的最大长度（包括小数点）。</param>
    ///<param name="Deciamls">通道值的小数位数。</param>
    public class TemperatureChannel : BaseChannel
    {
        /// <summary>
        /// Shared instance with Celsius and all ranges and lengths zero, built by the public Id
        /// constructor, so its ChannelType is InternalTemperature; it carries the same fixed Id
        /// that the name-based constructor assigns.
        /// </summary>
        public static TemperatureChannel AbstractTemperatureChannel = new TemperatureChannel(new Guid("{00000000-00C8-0000-0000-000000000000}"), string.Empty, TemperatureUnit.C.Id, 0, 0, 0, 0, 0, 0, 0, 0);
        /// <summary>
        /// Serializes SetRangeUnit only; the inner-range setters do not take it.
        /// </summary>
        private object syncObject = new object();

        private float innerLRV = float.NaN;
        private float innerURV = float.NaN;
        private short innerUnitId = short.MinValue;

        private float innerLowerLimit = float.NaN;
        private float innerUpperLimit = float.NaN;

        /// <summary>
        /// 获取探头内部量程下限。
        /// </summary>
        public float InnerLRV
        {
            get { return innerLRV; }
            protected set
            {
                // Setting the inner lower range also resets the inner lower limit to the same
                // value.
                innerLRV = value;
                innerLowerLimit = value;
            }
        }
        /// <summary>
        /// 获取探头内部量程上限。
        /// </summary>
        public float InnerURV
        {
            get { return innerURV; }
            protected set
            {
                innerURV = value;
                // A positive upper range gets a 5% margin, so 100 gives a limit of 105; zero or
                // negative values are copied unchanged.
                innerUpperLimit = value > 0 ? value * 1.05f : value;
            }
        }
        /// <summary>
        /// 获取探头内部量程单位ID。
        /// </summary>
        public short InnerUnitId
        {
            get { return innerUnitId; }
            protected set { innerUnitId = value; }
        }

        /// <summary>
        /// 获取探头传感器量程下限。
        /// </summary>
        public float InnerLowerLimit
        {
            get { return innerLowerLimit; }
            protected set { innerLowerLimit = value; }
        }
        /// <summary>
        /// 获取探头传感器量程上限。
        /// </summary>
        public float InnerUpperLimit
        {
            get { return innerUpperLimit; }
            protected set { innerUpperLimit = value; }
        }
        /// <summary>
        /// 获取探头内部量程单位名称。
        /// </summary>
        public virtual string InnerUnitName
        {
            get
            {
                // Unlike UnitName, an unknown id gives an empty string rather than "???".
                Unit u = Units.GetUnitById(InnerUnitId);
                if (u != null)
                    return u.Name;
                else
                    return string.Empty;
            }
        }
        /// <summary>
        /// 获取探头内部量程字符串。
        /// </summary>
        public virtual string InnerRangeText
        {
            // Prints the raw float ends without TrimF rounding.
            get { return string.Format("({0} ~ {1}) {2}", InnerLRV, InnerURV, InnerUnitName); }
        }

        /// <summary>
        /// 获取或设置温度单位。
        /// </summary>
        public virtual TemperatureUnit TemperatureUnit
        {
            // Falls back to Celsius whenever the base unit is not a TemperatureUnit, including
            // when it is null.
            get { return Unit as TemperatureUnit != null ? (TemperatureUnit)Unit : TemperatureUnit.C; }
            set { Unit = value; }
        }

        public override Unit Unit
        {
            get
            {
                return base.Unit;
            }
            set
            {
                // Only a different unit triggers SetRangeUnit; setting the current unit again
                // leaves LRV and URV untouched.
                if (base.Unit != value)
                {
                    SetRangeUnit(value);
                }
            }
        }

        public override string UnitName
        {
            get
            {
                if (TemperatureUnit == null)
                    return "???";
                return TemperatureUnit.Name;
            }
        }

        protected virtual void SetRangeUnit(Unit newUnit)
        {
            lock (syncObject)
            {
                // The base setter raises OnPVUnitChanged here, before LRV and URV are recomputed,
                // so handlers see the old range; a null unit is ignored by the base setter, but
                // the range is still recomputed.
                base.Unit = newUnit;
                TemperatureUnit tunit = Units.GetUnitById(InnerUnitId) as TemperatureUnit;
                if (tunit != null && TemperatureUnit != null)
                {
                    // Converts the probe's inner range from its own unit into the channel's
                    // current unit.
                    LRV = Unit.Convert(innerLRV, tunit, TemperatureUnit);
                    URV = Unit.Convert(innerURV, tunit, TemperatureUnit);
                }
                else
                {
                    // When the inner unit id does not resolve to a temperature unit, the range
                    // becomes unbounded in both directions.
                    LRV = double.NegativeInfinity;
                    URV = double.PositiveInfinity;
                }
            }
        }

        /// <summary>
        /// Fixes ChannelType to InternalTemperature and resolves the unit from its id.
        /// </summary>
        public TemperatureChannel(Guid id, string name, int unitId, float lrv, float urv, float lowerLimit, float upperLimit, int digits, int minDigits, int maxDigits, int deciamls)
            : base(id, name, ChannelType.InternalTemperature, unitId, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls)
        { }

        /// <summary>
        /// Assigns the shared fixed Id and lets the caller choose the channel type.
        /// </summary>
        public TemperatureChannel(string name, ChannelType chType, int unitId, float lrv, float urv, float lowerLimit, float upperLimit, int digits, int minDigits, int maxDigits, int deciamls)
            : base(new Guid("{00000000-00C8-0000-0000-000000000000}"), name, chType, unitId, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls)
        { }

        /// <summary>
        /// Lets derived classes supply both Id and channel type.
        /// </summary>
        protected TemperatureChannel(Guid id, string name, ChannelType chType, int unitId, float lrv, float urv, float lowerLimit, float upperLimit, int digits, int minDigits, int maxDigits, int deciamls)
            : base(id, name, chType, unitId, lrv, urv, lowerLimit, upperLimit, digits, minDigits, maxDigits, deciamls)
        { }


    }
}
