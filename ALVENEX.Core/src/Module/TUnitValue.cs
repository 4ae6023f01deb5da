using SelreFen.Application.Core;

namespace ALVENEX.Core.Module
{
    /// <summary>
    /// 双精度浮点与浮点单位混合结构体
    /// </summary>
    public struct TUnitValue
    {
        /// <summary>
        /// 数值
        /// </summary>
        public TValue Value { get { return this._Value; } set { this._Value = value; } }
        /// <summary>
        /// 单位
        /// </summary>
        public Unit Unit { get { return this._Unit; } set { this._Unit = value; } }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="val"></param>
        /// <param name="unit"></param>
        public TUnitValue(TValue val, Unit unit)
        {
            this._Value = val;
            this._Unit = unit;
        }

        private TValue _Value;
        private Unit _Unit;
    }
}
