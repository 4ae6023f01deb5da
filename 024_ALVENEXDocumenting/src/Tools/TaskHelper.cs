using System.Collections.Generic;
using ALVENEX.Core.Module;
using ALVENEX.Core.Settings;
using ALVENEX.Documenting.Results;

namespace ALVENEX.Documenting.Tools
{
    /// <summary>
    /// Helpers of the task screens.
    /// </summary>
    public static class TaskHelper
    {
        /// <summary>
        /// The standards of a run: one for each channel of the calibrator it used.
        /// </summary>
        public static List<TStandard> GetTaskStandardInfo(BaseChannel[] channels)
        {
            var standards = new List<TStandard>();
            foreach (var channel in channels)
                if (channel != null) standards.Add(new TStandard(ALVENEXHost.SerialNumber, channel.RangeText));
            return standards;
        }
    }
}
