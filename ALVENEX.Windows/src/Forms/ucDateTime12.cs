/*
 * Holds a DateTime and changes one part of it per tap. OnTap finds the column under the touch and
 * calls Spin with +1 or -1, which builds a new value and sets it through CurrentTime so the
 * control repaints. OnPaint uses the same ColumnRect layout, with a 50-pixel button band at the
 * top and bottom of each column and the value between them, so what is drawn matches what a tap
 * hits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A time of day in 12-hour form: three spin columns, hour (1-12), minute and AM/PM, under a
    /// title. A tap on the upper part of a column counts it up, on the lower part down; the
    /// columns wrap around. CurrentTime keeps the date and the seconds it was given.
    /// </summary>
    public class ucDateTime12 : ucBaseControl
    {
        private const int TitleHeight = 40;
        private const int ButtonHeight = 50;
        private const int Columns = 3;

        private DateTime currentTime = DateTime.Now;
        private string titleText;

        public ucDateTime12()
        {
            Size = new Size(365, 280);
            Font = new Font("Arial", 28f, FontStyle.Bold);
            BackColor = ThemesManager.Theme.BackColor;
            ForeColor = ThemesManager.Theme.ForeColor;
        }

        public DateTime CurrentTime
        {
            get { return currentTime; }
            set { currentTime = value; Invalidate(); }
        }

        public string TitleText
        {
            get { return titleText; }
            set { titleText = value; Invalidate(); }
        }

        private Rectangle ColumnRect(int column)
        {
            // Columns split the width into thirds below the 40-pixel title: at 365×280, each is
            // 121 wide and 240 high.
            int width = Width / Columns;
            return new Rectangle(column * width, TitleHeight, width, Height - TitleHeight);
        }

        private void Spin(int column, int step)
        {
            switch (column)
            {
                case 0:
                    // The hour turns within its own half of the day, so AM/PM changes only in the
                    // third column. 11 PM (Hour 23) plus one gives (11 + 12 + 1) % 12 = 0, which
                    // is 12 PM on the same date; 12 AM (Hour 0) minus one gives 11 AM.
                    int hour12 = (currentTime.Hour % 12 + 12 + step) % 12;
                    // The value is rebuilt from Date, so any milliseconds are dropped here while
                    // minutes and seconds are kept.
                    CurrentTime = currentTime.Date.AddHours((currentTime.Hour >= 12 ? 12 : 0) + hour12).AddMinutes(currentTime.Minute).AddSeconds(currentTime.Second);
                    break;
                case 1:
                    // Minutes wrap without carrying into the hour: 59 plus one becomes 0 in the
                    // same hour, applied as AddMinutes(-59).
                    int minute = (currentTime.Minute + 60 + step) % 60;
                    CurrentTime = currentTime.AddMinutes(minute - currentTime.Minute);
                    break;
                default:
                    // Adding or taking away 12 hours within the current half never leaves the day.
                    CurrentTime = currentTime.AddHours(currentTime.Hour >= 12 ? -12 : 12);
                    break;
            }
        }

        protected override void OnTap(GestureEventArgs e)
        {
            for (int i = 0; i < Columns; i++)
            {
                Rectangle rect = ColumnRect(i);
                if (rect.Contains(e.X, e.Y))
                {
                    // A tap in the middle of a column, where the value is shown, changes nothing
                    // but still ends the search. Taps in the title row hit no column.
                    if (e.Y < rect.Top + ButtonHeight)
                    {
                        Utils.TouchingSound();
                        Spin(i, 1);
                    }
                    else if (e.Y >= rect.Bottom - ButtonHeight)
                    {
                        Utils.TouchingSound();
                        Spin(i, -1);
                    }
                    return;
                }
            }
        }

        private string ColumnText(int column)
        {
            switch (column)
            {
                case 0:
                    int hour = currentTime.Hour % 12;
                    // Hours 0 and 12 both show as 12.
                    return (hour == 0 ? 12 : hour).ToString("00");
                case 1:
                    return currentTime.Minute.ToString("00");
                default:
                    return currentTime.Hour >= 12 ? "PM" : "AM";
            }
        }

        private static void DrawArrow(Graphics g, Brush brush, Rectangle rect, bool up)
        {
            int cx = rect.Left + rect.Width / 2;
            int cy = rect.Top + rect.Height / 2;
            // A 28×14 triangle centred in the button band, pointing up or down.
            Point[] points = up
                ? new Point[] { new Point(cx - 14, cy + 7), new Point(cx + 14, cy + 7), new Point(cx, cy - 7) }
                : new Point[] { new Point(cx - 14, cy - 7), new Point(cx + 14, cy - 7), new Point(cx, cy + 7) };
            g.FillPolygon(brush, points);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            GraphicsHelper.DrawString(g, TitleText, new Font("Arial", 16f, FontStyle.Bold), ForeColor, new Rectangle(0, 0, Width, TitleHeight), Alignment.MiddleCenter);
            using (Pen pen = new Pen(ThemesManager.Theme.ButtonBorderClr))
            using (SolidBrush arrow = new SolidBrush(ForeColor))
            {
                for (int i = 0; i < Columns; i++)
                {
                    Rectangle rect = ColumnRect(i);
                    // The drawn columns are narrowed by 4 pixels on each side to leave gaps, while
                    // OnTap uses the full columns.
                    rect.Inflate(-4, 0);
                    Rectangle upRect = new Rectangle(rect.Left, rect.Top, rect.Width, ButtonHeight);
                    Rectangle downRect = new Rectangle(rect.Left, rect.Bottom - ButtonHeight, rect.Width, ButtonHeight);
                    g.DrawRectangle(pen, upRect.X, upRect.Y, upRect.Width - 1, upRect.Height - 1);
                    g.DrawRectangle(pen, downRect.X, downRect.Y, downRect.Width - 1, downRect.Height - 1);
                    DrawArrow(g, arrow, upRect, true);
                    DrawArrow(g, arrow, downRect, false);
                    GraphicsHelper.DrawString(g, ColumnText(i), Font, ForeColor, Rectangle.FromLTRB(rect.Left, upRect.Bottom, rect.Right, downRect.Top), Alignment.MiddleCenter);
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
