/*
 * Holds one channel's reading and its cold-junction value, each in a processed and a raw form,
 * plus a flag saying whether the raw pair is meaningful. The processed setters clamp bad input to
 * positive infinity, while the raw setters store whatever they are given. All four values start as
 * NaN, and a processed value can only be NaN before its first assignment, because the setter never
 * stores NaN.
 */
namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// 通道测量值数据结构
    /// </summary>
    public class CHMeasureValue
    {
        private float _value = float.NaN;           //value
        private float _coldValue = float.NaN;       //value of CJT 
        private float _valueRaw = float.NaN;        //value raw
        private float _coldValueRaw = float.NaN;    //value raw of CJT

        /// <summary>
        /// Nothing here ties this flag to the raw fields, so callers must keep it in step with
        /// ValueRaw and ColdValueRaw themselves.
        /// </summary>
        private bool _isRaw = false;                //is whether that raw value is valid

        public float Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Values of 10000 or more, NaN and both infinities all become positive infinity,
                // so readers test one sentinel; e.g. 12000f reads back as +Infinity, while -500f
                // is kept because negatives are not clamped.
                if (value >= 10000f || float.IsNaN(value) || float.IsInfinity(value))
                {
                    _value = float.PositiveInfinity;
                }
                else
                _value = value;
            }
        }
        /// <summary>
        /// 热电偶使用的冷端值
        /// </summary>
        public float ColdValue
        {
            get
            {
                return _coldValue;
            }
            set
            {
                // Same rule as Value: 10000f, NaN or -Infinity are all stored as positive
                // infinity.
                if (value >= 10000f || float.IsNaN(value) || float.IsInfinity(value))
                {
                    _coldValue = float.PositiveInfinity;
                }
                else
                    _coldValue = value;
            }
        }


        public float ValueRaw
        {
            get
            {
                return _valueRaw;
            }
            set
            {
                _valueRaw = value;
            }
        }

        public float ColdValueRaw
        {
            get
            {
                return _coldValueRaw;
            }
            set
            {
                _coldValueRaw = value;
            }
        }

        /// <summary>
        /// 本身数据是否有效.被动测量时无效
        /// </summary>
        public bool IsWithRaw
        {
            get { return _isRaw; }
            set { _isRaw = value; }
        }

    }
}
