/*
 * Narrows the double-contact testing view to one switch. The constructor passes the single
 * setpoint into both setpoint arguments of the base. The drawing call gives the second contact
 * empty point lists. After each table draw it works out a pass flag from the instrument's error
 * info and caches it, and GetIsPassed returns that cached flag in place of the base method's
 * result.
 */
using System.Collections.Generic;
using System.Drawing;
using ALVENEX.Documenting.Results;
using ALVENEX.Documenting.Types;
using ALVENEX.UI.Documenting.Test.Channels;

namespace ALVENEX.UI.Documenting.Test.TestingViews
{
    /// <summary>
    /// The chart, table and wiring picture of a test of one switch: the double contact panel with the first contact's
    /// columns only in use.
    /// </summary>
    internal class ucSwitchTestingControl : ucDoubleContactTestingControl
    {
        private bool _isPassed;

        public ucSwitchTestingControl(RefTestChannel refCh, double setpointLower, double setpointUpper, double setpoint, int repeat, Image connectPic)
            : base(refCh, setpointLower, setpointUpper, setpoint, setpoint, repeat, connectPic)
        {
        }

        public void DrawRunningTable(List<ActionPoint> openPoints, List<ActionPoint> closePoints,
            TContactResultPointList resultPointList, SwitchType swType, int repeats)
        {
            // The second contact gets empty open and close lists and a null result list, so it has
            // no points of its own.
            DrawRunningTable(openPoints, closePoints, new List<ActionPoint>(), new List<ActionPoint>(), true, resultPointList, null, swType, repeats);
            // A null anywhere in the chain (result list, instrument, error info) gives false
            // rather than an exception. Otherwise the flag is the IsPassed of
            // CalculateContactErrors over the list.
            _isPassed = resultPointList != null && resultPointList.Instrument != null && resultPointList.Instrument.ErrorInfo != null
                && resultPointList.Instrument.ErrorInfo.CalculateContactErrors(resultPointList.List).IsPassed;
        }

        /// <summary>
        /// Because of new, a caller that holds the base type still reaches the base method. The
        /// value is false before the first DrawRunningTable call and reflects only the most recent
        /// one.
        /// </summary>
        public new bool GetIsPassed()
        {
            return _isPassed;
        }
    }
}
