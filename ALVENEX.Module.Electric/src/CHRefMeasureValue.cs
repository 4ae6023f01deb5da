/*
 * Carries one reading from the reference channel: an online flag, the reference sensor category, a
 * client tick counter, and a processed and raw main value plus a processed and raw cold value.
 * Only Value sanitizes its input, turning values of 10000 or more, NaN and infinities into
 * positive infinity. ColdValue stores its input unchanged, unlike the cold value in the
 * per-channel measurement type, so a NaN there can mean either unset or an invalid reading. Every
 * float field starts as NaN, and the remaining properties are plain stores.
 */
using ALVENEX.Core.Module;

namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// 参考测量值数据结构
    /// </summary>
    public class CHRefMeasureValue
    {
        private bool _isRefOnline = false;                                                  //ref is online
        /// <summary>
        /// Defaults to Smart even while _isRefOnline is false, so the category alone does not say
        /// the reference is present; check IsRefOnline as well.
        /// </summary>
        private ReferenceSensorCategory _refStatus = ReferenceSensorCategory.Smart;    //ref status,not online or internal or hart sensor
        private uint _tickCounter;                                                          //the counter of sdc client 
        private float _value = float.NaN;                                                   //温度值或MT值           
        private float _valueRaw = float.NaN;                                                //原生值               
        private float _coldValue = float.NaN;                                               //温度值或MT值           
        private float _coldValueRaw = float.NaN;                                            //原生值                 

        /// <summary>
        /// 参考通道是否在线
        /// </summary>
        public bool IsRefOnline
        {
            get { return _isRefOnline; }
            set { _isRefOnline = value; }
        }
        /// <summary>
        /// 参考通道当前状态
        /// </summary>
        public ReferenceSensorCategory RefSensorCategory
        {
            get { return _refStatus; }
            set { _refStatus = value; }
        }

        /// <summary>
        /// 温度值或MT值
        /// </summary>
        public float Value
        {
            get
            {
                return _value;
            }
            set
            {
                // For example, 10000f becomes +Infinity while 9999.5f is kept; after this setter
                // runs, Value is never NaN.
                if (value >= 10000f || float.IsNaN(value) || float.IsInfinity(value))
                {
                    _value = float.PositiveInfinity;
                }
                else
                    _value = value;
            }
        }


        /// <summary>
        /// 源值
        /// </summary>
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

        /// <summary>
        /// 参考客户端计数器
        /// </summary>
        public uint TickCounter
        {
            get
            {
                return _tickCounter;
            }
            set
            {
                _tickCounter = value;
            }
        }

        /// <summary>
        /// 冷参考值
        /// </summary>
        public float ColdValue
        {
            get
            {
                return _coldValue;
            }
            set
            {
                // No range check here, so NaN or values above 10000 are kept exactly as passed.
                _coldValue = value;
            }
        }
        /// <summary>
        /// 冷参考原始值
        /// </summary>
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
    }
}
