using System;

namespace ALVENEX.Windows.Forms.Chart
{
    /// <summary>
    /// An axis of a chart: the value at its origin (MinimumValue, moved on by OffsetValue while
    /// it scrolls), the value per pixel (Scale) over PixelLength pixels, and Divisions grid steps.
    /// A scrolling axis keeps OffsetValue between OffsetValueLower and OffsetValeUpper.
    /// </summary>
    public class Axis
    {
        private int pixelLength = 1;
        private double offsetValue;

        public string Title { get; set; }
        public double MinimumValue { get; set; }
        public double Scale { get; set; }
        public int Divisions { get; private set; }
        public int Decimals { get; set; }
        public bool IsScroll { get; set; }
        public CoordinateFormat CoorFormat { get; set; }
        public double OffsetValueLower { get; set; }
        public double OffsetValeUpper { get; set; }

        public Axis()
        {
            Scale = 1;
            Divisions = 5;
            OffsetValeUpper = double.MaxValue;
        }

        public int PixelLength
        {
            get { return pixelLength; }
            set
            {
                // The shown range stays the same when the axis is resized.
                double range = Scale * pixelLength;
                pixelLength = Math.Max(1, value);
                Scale = range / pixelLength;
            }
        }

        public double OffsetValue
        {
            get { return offsetValue; }
            set { offsetValue = Math.Max(OffsetValueLower, Math.Min(OffsetValeUpper, value)); }
        }

        /// <summary>
        /// Shows min to max over the axis in divisions grid steps, not scrolled.
        /// </summary>
        public void Initialize(double min, double max, int divisions)
        {
            MinimumValue = min;
            Scale = (max - min) / pixelLength;
            Divisions = Math.Max(1, divisions);
            offsetValue = 0;
        }

        public double Start
        {
            get { return MinimumValue + OffsetValue; }
        }

        public double End
        {
            get { return Start + Scale * pixelLength; }
        }

        /// <summary>
        /// Pixels from the origin of the axis to value.
        /// </summary>
        public float ToPixel(double value)
        {
            return Scale == 0 ? 0f : (float)((value - Start) / Scale);
        }

        public string Format(double value)
        {
            if (CoorFormat == CoordinateFormat.TimeSpan)
            {
                int seconds = (int)Math.Round(value);
                return string.Format("{0:00}:{1:00}", seconds / 60, Math.Abs(seconds % 60));
            }
            return Math.Round(value, Decimals).ToString("F" + Decimals);
        }
    }
}
