/*
 * Shows a value between Minimum and Maximum as a filled bar and lets a tap set it. Every change,
 * whether from code, a new limit or a tap, goes through the Value setter. That setter clamps the
 * value and raises ProgressBarValueChanged only when the stored value really changes. OnPaint
 * fills the bar from the left in proportion to Ratio and writes ValueText over it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A horizontal bar filled from Minimum to Value, the value written on it when IsShowValue
    /// is set, in DisplayFormat. With CanProgressBarClick a tap sets the value where it lands.
    /// Each change of Value raises ProgressBarValueChanged.
    /// </summary>
    public class ucProgressBar : ucBaseControl
    {
        public event ProgressBarValueChangedHandler ProgressBarValueChanged;

        private float minimum;
        private float maximum = 100f;
        private float value;
        private DisplayFormat displayFormat = DisplayFormat.Percentage;
        private bool isShowValue = true;

        public ucProgressBar()
        {
            Size = new Size(400, 40);
            Font = new Font("Arial", 14f, FontStyle.Bold);
            BackColor = ThemesManager.Theme.ProgressBarBackColor;
            ForeColor = ThemesManager.Theme.ForeColor;
        }

        public float Minimum
        {
            get { return minimum; }
            // Passing the current value back through Value clamps it into the new range, and this
            // raises ProgressBarValueChanged if the value moves.
            set { minimum = value; Value = this.value; Invalidate(); }
        }

        public float Maximum
        {
            get { return maximum; }
            set { maximum = value; Value = this.value; Invalidate(); }
        }

        /// <summary>
        /// Kept within Minimum and Maximum.
        /// </summary>
        public float Value
        {
            get { return value; }
            set
            {
                float v = Math.Max(minimum, Math.Min(maximum, value));
                // Compared after clamping, so setting a value past a limit that is already reached
                // raises no event.
                if (v != this.value)
                {
                    this.value = v;
                    Invalidate();
                    if (ProgressBarValueChanged != null)
                    {
                        ProgressBarValueChanged(v);
                    }
                }
            }
        }

        public DisplayFormat DisplayFormat
        {
            get { return displayFormat; }
            set { displayFormat = value; Invalidate(); }
        }

        public bool IsShowValue
        {
            get { return isShowValue; }
            set { isShowValue = value; Invalidate(); }
        }

        public bool CanProgressBarClick { get; set; }

        private float Ratio
        {
            // Zero when Maximum is not above Minimum, which keeps the division defined and leaves
            // the bar empty.
            get { return maximum > minimum ? (value - minimum) / (maximum - minimum) : 0f; }
        }

        private string ValueText
        {
            get
            {
                switch (DisplayFormat)
                {
                    case DisplayFormat.Percentage:
                        // Percentage shows the position in the range, not the value: with Minimum
                        // 0, Maximum 200 and Value 50 it reads "25%".
                        return string.Format("{0}%", (int)Math.Round(Ratio * 100));
                    case DisplayFormat.Float:
                        // Float shows the value rounded to three places; any other format shows it
                        // rounded to a whole number.
                        return Math.Round(value, 3).ToString();
                    default:
                        return ((int)Math.Round(value)).ToString();
                }
            }
        }

        protected override void OnTap(GestureEventArgs e)
        {
            if (CanProgressBarClick && Width > 0)
            {
                // The tapped x maps linearly onto the range: on a 400 pixel bar from 0 to 100, a
                // tap at x 100 sets 25. The Width check keeps the division away from zero.
                Value = minimum + (maximum - minimum) * e.X / Width;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            // Truncated to whole pixels, so the fill reaches the right edge only at a ratio of
            // exactly 1.
            int fill = (int)(Width * Ratio);
            using (SolidBrush brush = new SolidBrush(Enabled ? ThemesManager.Theme.ButtonActivedBackClr : ThemesManager.Theme.DisabledTextClr))
            {
                g.FillRectangle(brush, 0, 0, fill, Height);
            }
            using (Pen pen = new Pen(ThemesManager.Theme.LineClr))
            {
                // One less than the size keeps the outline inside the control.
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
            if (IsShowValue)
            {
                GraphicsHelper.DrawString(g, ValueText, Font, ForeColor, ClientRectangle, Alignment.MiddleCenter);
            }
        }

        /// <summary>
        /// OnPaint clears the whole surface itself, so the base background paint is left out.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
