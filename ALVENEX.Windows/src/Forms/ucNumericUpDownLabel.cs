/*
 * Shows a signed decimal number as a row of single-digit cells and changes it by taps. The width
 * is split into Digits + 2 equal cells: cell 0 holds the minus sign, cells 1 to Digits hold the
 * digits, and the last cell stays empty. OnTap turns a tapped cell into a power of ten and passes
 * the changed number through Value. Value clamps it to MinValue and MaxValue and rounds it to
 * Decimals places, and OnPaint then draws the stored value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A number of Digits digits, Decimals of them after the point, each of which is counted up
    /// by a tap above its middle and down by a tap below it, in steps of its place value; the
    /// value stays within MinValue and MaxValue. With Zoomable the digits fill the height.
    /// </summary>
    public class ucNumericUpDownLabel : ucBaseControl
    {
        private int digits = 6;
        private int decimals = 2;
        /// <summary>
        /// Float limits by default, so Value is at first bounded only by the float range.
        /// </summary>
        private float minValue = float.MinValue;
        private float maxValue = float.MaxValue;
        private double value;
        private bool zoomable = true;

        public ucNumericUpDownLabel()
        {
            Size = new Size(444, 190);
            Font = new Font("Arial", 36f, FontStyle.Bold);
            BackColor = ThemesManager.Theme.NumericUpDowmLblBackClr;
            ForeColor = ThemesManager.Theme.NumericUpDownLblForeClr;
        }

        public int Digits
        {
            get { return digits; }
            set { digits = Math.Max(1, value); Invalidate(); }
        }

        public int Decimals
        {
            get { return decimals; }
            set { decimals = Math.Max(0, value); Invalidate(); }
        }

        public float MinValue
        {
            get { return minValue; }
            // Passing the current value back through Value clamps it into the new range at once.
            set { minValue = value; Value = this.value; }
        }

        public float MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; Value = this.value; }
        }

        public bool Zoomable
        {
            get { return zoomable; }
            set { zoomable = value; Invalidate(); }
        }

        public double Value
        {
            get { return value; }
            set
            {
                // Clamped first, then rounded: with Decimals 2, a value of 3.14159 is stored as
                // 3.14.
                this.value = Math.Round(Math.Max(minValue, Math.Min(maxValue, value)), decimals);
                Invalidate();
            }
        }

        private int CellWidth
        {
            get { return Width / (digits + 2); }
        }

        protected override void OnTap(GestureEventArgs e)
        {
            // Subtracting one skips the sign cell. For Width 444 and six digits, CellWidth is 444
            // / 8 = 55, so a tap at x 120 gives 120 / 55 - 1 = 1, the second digit. Math.Max
            // avoids dividing by zero on a control narrower than Digits + 2 pixels.
            int cell = e.X / Math.Max(1, CellWidth) - 1;
            if (cell < 0 || cell >= digits)
            {
                return;
            }
            // Cell 0 is the highest place. With six digits and two decimals, cell 1 gives power 2,
            // a step of 100, and cell 5 gives power -2, a step of 0.01.
            int power = digits - decimals - 1 - cell;
            double step = Math.Pow(10, power);
            Utils.TouchingSound();
            // The upper half counts up and the lower half down; a step past a limit stops at that
            // limit through Value.
            Value = value + (e.Y < Height / 2 ? step : -step);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            // The sign is drawn apart, so the digits come from the magnitude with the point
            // removed; -12.5 with six digits and two decimals becomes "1250" and then "001250".
            string text = Math.Abs(value).ToString("F" + decimals).Replace(".", string.Empty).PadLeft(digits, '0');
            // The zoomed font is a third of the height in pixels, at least 8, and is made anew for
            // each paint, so it is disposed at the end.
            Font font = Zoomable ? new Font(Font.Name, Math.Max(8f, Height / 3f), Font.Style, GraphicsUnit.Pixel) : Font;
            int w = CellWidth;
            GraphicsHelper.DrawString(g, value < 0 ? "-" : string.Empty, font, ForeColor, new Rectangle(0, 0, w, Height), Alignment.MiddleCenter);
            using (SolidBrush arrow = new SolidBrush(ThemesManager.Theme.NumericUpDownLblActivedForeClr))
            {
                for (int i = 0; i < digits; i++)
                {
                    Rectangle rect = new Rectangle((i + 1) * w, 0, w, Height);
                    int cx = rect.Left + w / 2;
                    // An up arrow near the top and a down arrow near the bottom of each digit cell
                    // mark the two tap halves.
                    g.FillPolygon(arrow, new Point[] { new Point(cx - 10, 22), new Point(cx + 10, 22), new Point(cx, 8) });
                    g.FillPolygon(arrow, new Point[] { new Point(cx - 10, Height - 22), new Point(cx + 10, Height - 22), new Point(cx, Height - 8) });
                    // Taking only the last Digits characters drops any higher digits of a value
                    // too large for the cells.
                    GraphicsHelper.DrawString(g, text.Substring(text.Length - digits + i, 1), font, ForeColor, rect, Alignment.MiddleCenter);
                    if (decimals > 0 && i == digits - decimals - 1)
                    {
                        // The point is centred on the border after the last integer digit, between
                        // that digit and the first decimal.
                        GraphicsHelper.DrawString(g, ".", font, ForeColor, new Rectangle(rect.Right - w / 4, 0, w / 2, Height), Alignment.MiddleCenter);
                    }
                }
            }
            if (font != Font)
            {
                font.Dispose();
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
