/*
 * Keeps an ordered list of its child pages and a selected index, and shows one page at a time
 * under a head strip of tabs. Pages join the list in the order they are added to Controls and
 * leave it when removed. TabRect places one tab per page, and the same rectangles serve OnTap and
 * OnPaint. Selecting through SelectedIndex hides all other pages and raises SelectedIndexChanged
 * when the index changes. The control paints only the head strip; the pages draw themselves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Pages with their tabs in a head strip at the top: the pages added to Controls become
    /// TabPages, only the selected one is shown, and a tap on a tab selects its page.
    /// </summary>
    public class ucTabControl : ucBaseControl
    {
        /// <summary>
        /// Height in pixels of the tab strip.
        /// </summary>
        private const int HeadHeight = 55;
        /// <summary>
        /// Largest tab width; tabs shrink when they do not all fit across the control.
        /// </summary>
        private const int TabWidth = 160;

        public event EventHandler SelectedIndexChanged;

        private readonly List<ucTabPage> tabPages = new List<ucTabPage>();
        private HorizontalAlignment headAlignment = HorizontalAlignment.Left;
        /// <summary>
        /// -1 while there are no pages.
        /// </summary>
        private int selectedIndex = -1;

        public ucTabControl()
        {
            Size = new Size(534, 480);
            Font = new Font("Arial", 14f, FontStyle.Bold);
            BackColor = ThemesManager.Theme.TabControlBackClr;
            ForeColor = ThemesManager.Theme.TabControlForeClr;
        }

        public List<ucTabPage> TabPages { get { return tabPages; } }

        public bool AutoScroll { get; set; }

        /// <summary>
        /// The page of SelectedIndex, or null when none is selected.
        /// </summary>
        public ucTabPage SelectedTab
        {
            get { return selectedIndex >= 0 && selectedIndex < tabPages.Count ? tabPages[selectedIndex] : null; }
        }

        public HorizontalAlignment HeadAlignment
        {
            get { return headAlignment; }
            set { headAlignment = value; Invalidate(); }
        }

        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                // An index outside the list is stored as it is, with no change to page visibility
                // and no event; SelectedTab then returns null.
                if (value < 0 || value >= tabPages.Count)
                {
                    selectedIndex = value;
                    return;
                }
                bool changed = selectedIndex != value;
                selectedIndex = value;
                for (int i = 0; i < tabPages.Count; i++)
                {
                    // Every page but the selected one is hidden, so exactly one page shows after a
                    // valid selection.
                    tabPages[i].Visible = i == value;
                }
                Invalidate();
                if (changed && SelectedIndexChanged != null)
                {
                    SelectedIndexChanged(this, EventArgs.Empty);
                }
            }
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            ucTabPage page = e.Control as ucTabPage;
            if (page != null)
            {
                tabPages.Add(page);
                // A new page is visible only if the index already points at its position, or if it
                // is the first page and none was selected.
                page.Visible = tabPages.Count - 1 == selectedIndex || (selectedIndex < 0 && tabPages.Count == 1);
                if (selectedIndex < 0)
                {
                    // Set on the field rather than through SelectedIndex, so the first page
                    // becomes selected without raising SelectedIndexChanged.
                    selectedIndex = 0;
                }
                Invalidate();
            }
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            ucTabPage page = e.Control as ucTabPage;
            if (page != null && tabPages.Remove(page))
            {
                // Keeps the index within the shorter list; removing the last page leaves it at -1.
                selectedIndex = Math.Min(selectedIndex, tabPages.Count - 1);
                Invalidate();
            }
        }

        private Rectangle TabRect(int index)
        {
            // For Width 534 and four pages each tab is min(160, 133) = 133 pixels; with no pages
            // the division is skipped.
            int width = tabPages.Count == 0 ? TabWidth : Math.Min(TabWidth, Width / tabPages.Count);
            int left = 0;
            if (HeadAlignment == HorizontalAlignment.Center)
            {
                // Centred tabs split the leftover width; with four 133 pixel tabs in 534 pixels,
                // left is (534 - 532) / 2 = 1.
                left = (Width - width * tabPages.Count) / 2;
            }
            else if (HeadAlignment == HorizontalAlignment.Right)
            {
                left = Width - width * tabPages.Count;
            }
            return new Rectangle(left + index * width, 0, width, HeadHeight);
        }

        protected override void OnTap(GestureEventArgs e)
        {
            for (int i = 0; i < tabPages.Count; i++)
            {
                if (TabRect(i).Contains(e.X, e.Y))
                {
                    Utils.TouchingSound();
                    SelectedIndex = i;
                    return;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            using (SolidBrush back = new SolidBrush(BackColor))
            {
                // Only the head strip is filled; the area below it is left to the pages.
                g.FillRectangle(back, 0, 0, Width, HeadHeight);
            }
            using (Pen pen = new Pen(ThemesManager.Theme.TabButtonNormalBorderClr))
            {
                for (int i = 0; i < tabPages.Count; i++)
                {
                    Rectangle rect = TabRect(i);
                    bool selected = i == selectedIndex;
                    if (selected)
                    {
                        using (SolidBrush brush = new SolidBrush(ThemesManager.Theme.TabControlFocusedBackClr))
                        {
                            g.FillRectangle(brush, rect);
                        }
                    }
                    g.DrawRectangle(pen, rect.X, rect.Y, rect.Width - 1, rect.Height - 1);
                    GraphicsHelper.DrawString(g, tabPages[i].TitleText, Font, selected ? ThemesManager.Theme.TabControlFocusedForeClr : ForeColor, rect, Alignment.MiddleCenter);
                }
                // A line along the bottom of the strip separates the tabs from the page below.
                g.DrawLine(pen, 0, HeadHeight - 1, Width, HeadHeight - 1);
            }
        }
    }
}
