using System.Collections.Generic;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// The points of a test run in the order they are run.
    /// </summary>
    public class TRunningPointList : List<TRunningPoint>
    {
        /// <summary>
        /// The process point run for the instrument (0 first, 1 second) in that repeat, direction and
        /// place in the process, or null when there is none.
        /// </summary>
        public TProcessRunningPoint GetProcessRunningPoint(int instrumentIndex, int repeatIndex, ProcessDirection direction, int processIndex)
        {
            RunningPointUUTType own = instrumentIndex == 0 ? RunningPointUUTType.OnlyFirstUUT : RunningPointUUTType.OnlySecondUUT;
            foreach (TRunningPoint point in this)
            {
                TProcessRunningPoint processPoint = point as TProcessRunningPoint;
                if (processPoint != null && processPoint.RepeatIndex == repeatIndex && processPoint.ProcessDirection == direction
                    && processPoint.ProcessIndex == processIndex && (processPoint.UUTType == RunningPointUUTType.Both || processPoint.UUTType == own))
                    return processPoint;
            }
            return null;
        }
    }
}
