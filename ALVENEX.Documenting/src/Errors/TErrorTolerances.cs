/*
 * Holds the tolerance limits used in error evaluation as TValue objects and converts to and from
 * DIErrors.DITErrorTolerances. The conversion runs both ways through implicit operators. From
 * DITErrorTolerances, it calls diInfo.ConvertToTErrorTolerances. To DITErrorTolerances, it builds
 * one from this object via ConverToDITErrorTolerances. A null source gives null in either
 * direction, so assigning one type to the other never throws on null.
 */
using SelreFen.Application.Core;

namespace ALVENEX.Documenting.Errors
{
    /// <summary>
    /// 计算中所涉及的各个公差
    /// </summary>
    public class TErrorTolerances 
    {
        /// <summary>
        /// 最大示值误差公差
        /// </summary>
        private TValue _maxIndicationTolerance;
        /// <summary>
        /// 回差公差
        /// </summary>
        private TValue _hysteresisTolerance;
        /// <summary>
        /// 重复性公差
        /// </summary>
        private TValue _repeatabilityTolerance;
        /// <summary>
        /// 设定点公差
        /// </summary>
        private TValue _setpointTolerance;
        /// <summary>
        /// 死区负公差
        /// </summary>
        private TValue _deadbandToleranceLow;
        /// <summary>
        /// 死区正公差
        /// </summary>
        private TValue _deadbandToleranceHigh;
        /// <summary>
        /// 死区重复性公差
        /// </summary>
        private TValue _deadbandRepeatabilityTolerance;

        #region Propertyies
        /// <summary>
        /// 最大示值误差公差
        /// </summary>
        public TValue MaxIndicationTolerance
        {
            get { return _maxIndicationTolerance; }
            set { _maxIndicationTolerance = value; }
        }
        /// <summary>
        /// 回差公差
        /// </summary>
        public TValue HysteresisTolerance
        {
            get { return _hysteresisTolerance; }
            set { _hysteresisTolerance = value; }
        }
        /// <summary>
        /// 重复性公差
        /// </summary>
        public TValue RepeatabilityTolerance
        {
            get { return _repeatabilityTolerance; }
            set { _repeatabilityTolerance = value; }
        }
        /// <summary>
        /// 设定点公差
        /// </summary>
        public TValue SetpointTolerance
        {
            get { return _setpointTolerance; }
            set { _setpointTolerance = value; }
        }
        /// <summary>
        /// 死区负公差
        /// </summary>
        public TValue DeadbandToleranceLow
        {
            get { return _deadbandToleranceLow; }
            set { _deadbandToleranceLow = value; }
        }
        /// <summary>
        /// 死区正公差
        /// </summary>
        public TValue DeadbandToleranceHigh
        {
            get { return _deadbandToleranceHigh; }
            set { _deadbandToleranceHigh = value; }
        }
        /// <summary>
        /// 死区重复性公差
        /// </summary>
        public TValue DeadbandRepeatabilityTolerance
        {
            get { return _deadbandRepeatabilityTolerance; }
            set { _deadbandRepeatabilityTolerance = value; }
        }
        #endregion

        /// <summary>
        /// Leaves every tolerance null until a setter assigns it.
        /// </summary>
        public TErrorTolerances(){}
        /// <summary>
        /// All seven tolerances use the shared diInfo.ToleranceDecimals, so they carry the same
        /// decimal count. For example, with ToleranceDecimals 2, a hysteresis of 0.5 becomes a
        /// TValue of 0.5 with 2 decimals.
        /// </summary>
        internal TErrorTolerances(DIErrors.DITErrorTolerances diInfo)
        {
            MaxIndicationTolerance = new TValue(diInfo.MaxIndicationTolerance, diInfo.ToleranceDecimals);
            HysteresisTolerance = new TValue(diInfo.HysteresisTolerance, diInfo.ToleranceDecimals);
            RepeatabilityTolerance = new TValue(diInfo.RepeatabilityTolerance, diInfo.ToleranceDecimals);
            SetpointTolerance = new TValue(diInfo.SetpointTolerance, diInfo.ToleranceDecimals);
            DeadbandToleranceLow = new TValue(diInfo.DeadbandToleranceLow, diInfo.ToleranceDecimals);
            DeadbandToleranceHigh = new TValue(diInfo.DeadbandToleranceHigh, diInfo.ToleranceDecimals);
            DeadbandRepeatabilityTolerance = new TValue(diInfo.DeadbandRepeatabilityTolerance, diInfo.ToleranceDecimals);
        }

        /// <summary>
        /// Protected, so outside code reaches this only through the implicit conversion to
        /// DITErrorTolerances below.
        /// </summary>
        protected DIErrors.DITErrorTolerances ConverToDITErrorTolerances()
        {
            DIErrors.DITErrorTolerances rv = new DIErrors.DITErrorTolerances(this);
            return rv;
        }

        /// <summary>
        /// Lets a DITErrorTolerances be assigned wherever a TErrorTolerances is expected. A null
        /// source yields null instead of calling ConvertToTErrorTolerances on it.
        /// </summary>
        public static implicit operator TErrorTolerances(DIErrors.DITErrorTolerances diInfo)
        {
            TErrorTolerances rv = null;
            if (diInfo != null)
                rv = diInfo.ConvertToTErrorTolerances();
            return rv;
        }
        /// <summary>
        /// Reverse conversion, with the same null-to-null rule.
        /// </summary>
        public static implicit operator DIErrors.DITErrorTolerances(TErrorTolerances info)
        {
            if (info != null)
                return info.ConverToDITErrorTolerances();
            else return null;
        }

    }
}
