// Stands in for the Windows CE shell (coredll/aygshell): the task bar, the soft input panel (SIP), the
// hourglass cursor setting and the touch calibration program. It keeps the state the calls set.
using System;

namespace WindowsCE
{
    public static class CEShell
    {
        public static bool TaskBarVisible = true;
        public static bool InputPanelVisible = false;
        public static bool HourglassCursorEnabled = true;
        public static int TouchCalibrations = 0;

        /// <summary>
        /// TouchCalibrate on CE runs the calibration screen and returns when the user finished it.
        /// </summary>
        public static bool TouchCalibrate()
        {
            TouchCalibrations++;
            Console.Error.WriteLine("[WindowsCE stand-in] touch calibration requested");
            return true;
        }
    }
}
