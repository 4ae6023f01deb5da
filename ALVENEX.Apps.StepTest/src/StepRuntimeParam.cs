/*
 * Holds the runtime position of a step test: the step point array, the current point index, a
 * repeat counter and a stroke flag, from which IsUp derives whether the current point is on the up
 * or down leg. State tracks step progress and raises OnStepStateChanged only on a real change,
 * passing the new value. StepPoints must be assigned before IsUp is read with Stroke at 0.
 */
using System;
using ALVENEX.UI.Base.Application.StepTest;

namespace ALVENEX.Apps.StepTest
{
    public class StepRuntimeParam
    {

        #region public event
        public event AutoStepStateChangedHandler OnStepStateChanged;
        #endregion
        #region public property
        public double[] StepPoints
        {
            get { return _stepPoints; }
            set { _stepPoints = value; }
        }

        private int _currentIndex = 0;
        /// <summary>
        /// 当前点在点集合中的索引. 仅指示点的索引. 不指示上下行
        /// </summary>
        public int CurrentIndex
        {
            get { return _currentIndex; }
            set { _currentIndex = value; }
        }
        private int _repeatIndex = 1;
        /// <summary>
        /// 循环次数索引. 0 - N
        /// </summary>
        public int RepeatIndex
        {
            get { return _repeatIndex; }
            set { _repeatIndex = value; }
        }
        private int _stroke = 0;
        /// <summary>
        /// 开始行程变量
        /// </summary>
        public int Stroke
        {
            get { return _stroke; }
            set { _stroke = value; }
        }
        /// <summary>
        /// 当前点为UP还是DOWN
        /// </summary>
        public bool IsUp
        {
            get
            {
                bool retVal = false;
                // Stroke 1 forces up, Stroke 0 splits the point array in half, and any other value
                // gives false.
                if (Stroke == 1)
                    retVal = true;
                else if (Stroke == 0)
                {
                    // Integer division: with 6 points the half is 3, so indices 3 to 5 are up;
                    // with 5 points the half is 2, so indices 2 to 4 are up.
                    if (CurrentIndex + 1 > StepPoints.Length / 2)
                        retVal = true;
                    else
                        retVal = false;
                }
                return retVal;
            }
        }
        AutoStepProgress _state = AutoStepProgress.None;
        /// <summary>
        /// 步进状态
        /// </summary>
        public AutoStepProgress State
        {
            get { return _state; }
            set
            {
                // Assigning the current value again raises no event.
                if (!_state.Equals(value))
                {
                    _state = value;
                    if (OnStepStateChanged != null)
                        OnStepStateChanged(this._state);
                }
            }
        }
        #endregion
    

        #region private field

        double[] _stepPoints = null; 
        #endregion
                  
    }
}
