/*
 * Carries four doubles for one segment: a low and high bound, a fixed error and a tolerance, each
 * readable and writable with no range checks.
 */
using System.Windows.Forms;

namespace ALVENEX.UI.Documenting.Instrument.Creation
{
    public class ToleranceSegmentInfo
    {
        private double _low = 0;
        private double _high = 100;
        private double _fixed;
        private double _tolerance;

        public double Low
        {
            get { return _low; }
            set { _low = value; }
        }

        public double High
        {
            get { return _high; }
            set { _high = value; }
        }

        public double FixedError
        {
            get { return _fixed; }
            set { _fixed = value; }
        }

        public double Tolerance
        {
            get { return _tolerance; }
            set { _tolerance = value; }
        }

        /// <summary>
        /// Assigns through the properties, so Low and High take the arguments rather than the 0 and
        /// 100 field defaults, and the fix argument becomes FixedError.
        /// </summary>
        public ToleranceSegmentInfo(double low, double high, double fix, double tolerance)
        {
            Low = low;
            High = high;
            FixedError = fix;
            Tolerance = tolerance;
        }
    }
}
