/*
 * Keeps the four octets as strings, always passed through Normalize, and tracks the selected
 * octet, the cursor digit and a mode. Callers type either through SelectedAddressText, which sets
 * the whole octet in mode Append, or through SelectedCurrentCharChange, which sets one digit and
 * moves on to the next octet at the end. A tap selects another octet or places the cursor. OnPaint
 * highlights the whole selected octet in All, one digit cell in Edit and nothing in Append.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// An IPv4 address in four octet fields, one of them selected. A selected octet is first
    /// selected whole (All: the next digit replaces it); once typed into it is appended to
    /// (Append); a tap on a digit of the selected octet puts the cursor on that digit (Edit).
    /// An octet above 255 is kept at 255.
    /// </summary>
    public class ucIPAddressTextBox : ucBaseControl
    {
        public enum CurrentSelectedAs { All, Append, Edit }

        /// <summary>
        /// Never empty: Normalize returns "0" for empty or unparsable text, and the width and
        /// cursor arithmetic below relies on that.
        /// </summary>
        private readonly string[] octets = new string[] { "0", "0", "0", "0" };
        private int selectedIndex;
        private int currentSelectChar;
        private CurrentSelectedAs currentSelected = CurrentSelectedAs.All;

        public ucIPAddressTextBox()
        {
            Size = new Size(512, 60);
            Font = new Font("Arial", 24f, FontStyle.Bold);
            BackColor = ThemesManager.Theme.IPTextBoxBackClr;
            ForeColor = ThemesManager.Theme.IPTextBoxForeClr;
        }

        public string IPAddressText
        {
            get { return string.Join(".", octets); }
            set
            {
                // Missing parts become "0" and extra parts are ignored, so "10.1" gives 10.1.0.0.
                string[] parts = (value ?? string.Empty).Split('.');
                for (int i = 0; i < octets.Length; i++)
                {
                    octets[i] = Normalize(i < parts.Length ? parts[i].Trim() : "0");
                }
                // Setting the address always selects the first octet whole.
                Select(0);
            }
        }

        /// <summary>
        /// The text of the selected octet; setting it moves the cursor after its last digit.
        /// </summary>
        public string SelectedAddressText
        {
            get { return octets[selectedIndex]; }
            set
            {
                octets[selectedIndex] = Normalize(value);
                // Puts the cursor on the last digit: "192" puts it at 2.
                currentSelectChar = octets[selectedIndex].Length - 1;
                currentSelected = CurrentSelectedAs.Append;
                Invalidate();
            }
        }

        public int CurrentSelectChar
        {
            get { return currentSelectChar; }
        }

        public CurrentSelectedAs CurrentSelectedIsAllOrEdit
        {
            get { return currentSelected; }
        }

        /// <summary>
        /// Replaces the digit under the cursor and moves the cursor on; past the last digit the
        /// next octet is selected.
        /// </summary>
        public void SelectedCurrentCharChange(string s)
        {
            string text = octets[selectedIndex];
            // pos is kept inside the octet, so a cursor left past the end of a shorter octet still
            // replaces its last digit.
            int pos = Math.Min(currentSelectChar, text.Length - 1);
            // Example: "192" with cursor 1 and "5" gives "152", and the cursor moves to 2; "5"
            // there again gives "155", and the next octet is selected. Starting from "192", "3" at
            // 0 gives "392", which becomes "255".
            octets[selectedIndex] = Normalize(text.Remove(pos, 1).Insert(pos, s));
            if (pos + 1 >= octets[selectedIndex].Length)
            {
                SetAutoNextIPAddressSelected();
                return;
            }
            currentSelectChar = pos + 1;
            Invalidate();
        }

        public void SetAutoNextIPAddressSelected()
        {
            // On the last octet the selection stays where it is, but still resets to All.
            Select(Math.Min(selectedIndex + 1, octets.Length - 1));
        }

        public void SetAutoPrevIPAddressSelected()
        {
            Select(Math.Max(selectedIndex - 1, 0));
        }

        private void Select(int index)
        {
            selectedIndex = index;
            currentSelected = CurrentSelectedAs.All;
            currentSelectChar = octets[index].Length - 1;
            Invalidate();
        }

        /// <summary>
        /// Text that parses to 255 or below is kept as typed, so "007" stays "007". Anything above
        /// 255 becomes "255", and empty or non-numeric text becomes "0".
        /// </summary>
        private static string Normalize(string s)
        {
            int v;
            if (string.IsNullOrEmpty(s) || !int.TryParse(s, out v))
            {
                return "0";
            }
            return v > 255 ? "255" : s;
        }

        private Rectangle OctetRect(int index)
        {
            // Four equal cells, 128 pixels each at the default width of 512.
            int w = Width / octets.Length;
            return new Rectangle(index * w, 0, w, Height);
        }

        protected override void OnTap(GestureEventArgs e)
        {
            for (int i = 0; i < octets.Length; i++)
            {
                Rectangle rect = OctetRect(i);
                if (!rect.Contains(e.X, e.Y))
                {
                    continue;
                }
                // The first tap on another octet only selects it; a tap on the selected octet
                // places the cursor.
                if (i != selectedIndex)
                {
                    Select(i);
                    return;
                }
                using (Graphics g = CreateGraphics())
                {
                    string text = octets[i];
                    float textWidth = g.MeasureString(text, Font).Width;
                    float left = rect.Left + (rect.Width - textWidth) / 2;
                    // Digits are taken as equal width. For "192" measured at 60 pixels in a
                    // 128-pixel cell, left is 34, and a tap at x = 60 gives (60 - 34) / 20 = 1,
                    // the middle digit. The result is clamped to the digits.
                    int pos = (int)((e.X - left) / Math.Max(1f, textWidth / text.Length));
                    currentSelectChar = Math.Max(0, Math.Min(text.Length - 1, pos));
                }
                currentSelected = CurrentSelectedAs.Edit;
                Invalidate();
                return;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(BackColor);
            using (Pen pen = new Pen(ThemesManager.Theme.IPTextBoxBorderClr))
            {
                g.DrawRectangle(pen, 0, 0, Width - 1, Height - 1);
            }
            for (int i = 0; i < octets.Length; i++)
            {
                Rectangle rect = OctetRect(i);
                if (i > 0)
                {
                    // Each dot is centred on the border between two cells.
                    GraphicsHelper.DrawString(g, ".", Font, ForeColor, new Rectangle(rect.Left - 10, 0, 20, Height), Alignment.MiddleCenter);
                }
                if (i != selectedIndex)
                {
                    GraphicsHelper.DrawString(g, octets[i], Font, ThemesManager.Theme.IPTextBoxUnSelectedForeColor, rect, Alignment.MiddleCenter);
                    continue;
                }
                string text = octets[i];
                SizeF size = g.MeasureString(text, Font);
                RectangleF textRect = new RectangleF(rect.Left + (rect.Width - size.Width) / 2, (Height - size.Height) / 2, size.Width, size.Height);
                using (SolidBrush back = new SolidBrush(ThemesManager.Theme.IPTextBoxSelectedBackColor))
                {
                    if (currentSelected == CurrentSelectedAs.All)
                    {
                        g.FillRectangle(back, textRect);
                    }
                    else if (currentSelected == CurrentSelectedAs.Edit)
                    {
                        // The Edit highlight covers one equal-width digit cell at the cursor.
                        float charWidth = size.Width / text.Length;
                        g.FillRectangle(back, textRect.Left + charWidth * currentSelectChar, textRect.Top, charWidth, textRect.Height);
                    }
                }
                // In Append the octet is drawn in ForeColor without a highlight; in All and Edit
                // it uses the selected colour over the highlight.
                GraphicsHelper.DrawString(g, text, Font, currentSelected == CurrentSelectedAs.Append ? ForeColor : ThemesManager.Theme.IPTextBoxSelectedForeColor, rect, Alignment.MiddleCenter);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
