/*
 * A list control that fetches all TotalItemCount row objects at once through GetData and wraps
 * each one in an LBItem. It draws only the rows in view, offset by the scroller's position, into
 * an off-screen bitmap. The first paint triggers the fetch; Update fetches again and resets the
 * scroll range. A press highlights the row under the pointer; a drag of more than five pixels
 * cancels the highlight and scrolls; a tap that was not part of a drag reports the row through
 * OnItemClicked. DrawItem draws each row when it is set; otherwise the bound object's text is
 * drawn.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A list of TotalItemCount rows whose objects come from GetData. Update reloads them; rows
    /// are drawn by DrawItem (or as the object's text), with the image GetTailImage gives at the
    /// right; the list is dragged to scroll and a tapped row is reported through OnItemClicked.
    /// </summary>
    public class ucListBox : ucBaseControl
    {
        public delegate List<object> GetDataHandler(int index, int count);
        public delegate void DrawItemHandler(Graphics g, LBItem lbItem);
        public delegate Image GetTailImageHandler(LBItem lbItem);
        public delegate void OnItemClickedHanlder(LBItem lbItem);

        /// <summary>
        /// These are hooks the owner sets; all are optional and are checked for null before use.
        /// </summary>
        public GetDataHandler GetData;
        public DrawItemHandler DrawItem;
        public GetTailImageHandler GetTailImage;
        public OnItemClickedHanlder OnItemClicked;

        /// <summary>
        /// Rows are kept in data order; row i starts at y = i * itemHeight in content coordinates.
        /// </summary>
        private readonly List<LBItem> items = new List<LBItem>();
        private readonly Font textFont = new Font("Arial", 16f, FontStyle.Bold);
        private readonly Font secondTextFont = new Font("Arial", 12f, FontStyle.Regular);
        private SolidBrush textBrush;
        private AnimationScroller scroller;
        private int itemHeight = 55;
        /// <summary>
        /// The index of the row drawn highlighted, or -1 for none; it is set on press and cleared
        /// on drag or release.
        /// </summary>
        private int activeIndex = -1;
        /// <summary>
        /// The last pointer y, used as the anchor for scrolling.
        /// </summary>
        private int dragY;
        /// <summary>
        /// Set when the current press turns into a scroll; it stops the tap from selecting a row.
        /// </summary>
        private bool dragged;
        /// <summary>
        /// Set by Update, so OnPaint fetches the rows on its own only once.
        /// </summary>
        private bool loaded;

        public ucListBox()
        {
            BackColor = ThemesManager.Theme.ListBoxBackClr;
            ForeColor = ThemesManager.Theme.ListBoxForeClr;
            textBrush = new SolidBrush(ForeColor);
            // The scroller gets the window handle, the visible height and an empty content range;
            // its callback repaints the list and returns true.
            scroller = new AnimationScroller(true, Handle, Height, 0, 0, delegate { Invalidate(); return true; });
            AutoScroll = true;
        }

        public ucListBox(bool autoScroll)
            : this()
        {
            AutoScroll = autoScroll;
        }

        public int TotalItemCount { get; set; }

        public int ItemHeight
        {
            get { return itemHeight; }
            // A new height is used at once by painting and hit-testing, but the scroll range is
            // only recalculated by Update or a resize.
            set { itemHeight = value; }
        }

        public ListItemStyle ItemStyle { get; set; }

        public bool AutoScroll { get; set; }

        /// <summary>
        /// Draws a border line above the first row too.
        /// </summary>
        public bool FirstBorder { get; set; }

        public int ScrollerPos
        {
            get { return scroller.Pos; }
            set { scroller.Pos = value; Invalidate(); }
        }

        /// <summary>
        /// Fetches the rows again through GetData and repaints.
        /// </summary>
        public new void Update()
        {
            loaded = true;
            items.Clear();
            // When there is no GetData, or TotalItemCount is 0 or less, nothing is requested and
            // the list is emptied. If GetData returns fewer objects than asked for, only those
            // become rows.
            List<object> data = (GetData != null && TotalItemCount > 0) ? GetData(0, TotalItemCount) : null;
            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    items.Add(new LBItem(data[i], new Rectangle(0, i * itemHeight, Width, itemHeight), textFont, secondTextFont, textBrush));
                }
            }
            // The content height is the row count times itemHeight; for example, 10 rows of 55
            // pixels give 550 against the visible Height.
            scroller.SetScrollInfo(Height, 0, items.Count * itemHeight);
            Invalidate();
        }

        private int IndexAt(int y)
        {
            // For example, with 55-pixel rows and the list scrolled to 100, a press at y 20 gives
            // (20 + 100) / 55 = 2, the third row. A negative y is rejected because integer
            // division rounds toward zero.
            int index = (y + scroller.Pos) / itemHeight;
            return (y >= 0 && index < items.Count) ? index : -1;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // The anchor is reset on every press, even when the list is disabled, so a later drag
            // is measured from here.
            dragY = e.Y;
            dragged = false;
            if (Enabled && !Locked)
            {
                activeIndex = IndexAt(e.Y);
                Invalidate();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Moves of five pixels or less count as jitter and still allow a tap.
            if (e.Button == MouseButtons.Left && AutoScroll && Math.Abs(e.Y - dragY) > 5)
            {
                dragged = true;
                activeIndex = -1;
                // The distance moved since the last step is passed, and it is positive when the
                // pointer moves up; dragY then follows the pointer, so each step scrolls only the
                // new distance.
                scroller.Scroll(dragY - e.Y);
                dragY = e.Y;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            activeIndex = -1;
            Invalidate();
            base.OnMouseUp(e);
        }

        protected override void OnTap(GestureEventArgs e)
        {
            // The row is looked up again at the tap's y, using the current scroll position.
            int index = IndexAt(e.Y);
            // A press that turned into a drag never selects a row.
            if (!dragged && index >= 0 && OnItemClicked != null)
            {
                Utils.TouchingSound();
                OnItemClicked(items[index]);
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The constructor's Handle can resize the control before the scroller exists.
            if (scroller != null)
                scroller.SetScrollInfo(Height, 0, items.Count * itemHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The owners set TotalItemCount and GetData and show the list; the rows are first
            // fetched when it is first drawn.
            if (!loaded)
                Update();
            using (Bitmap bitmap = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                using (Pen pen = new Pen(ThemesManager.Theme.ListBoxBorderClr))
                {
                    g.Clear(BackColor);
                    // Drawing starts at the row the top edge crosses and stops once a row would
                    // start at or below the bottom edge. For example, at position 120 with
                    // 55-pixel rows, drawing starts at row 2, placed at y = 110 - 120 = -10.
                    int first = scroller.Pos / itemHeight;
                    for (int i = first; i < items.Count && i * itemHeight - scroller.Pos < Height; i++)
                    {
                        LBItem item = items[i];
                        // Row rectangles are rewritten on each paint in screen coordinates, so
                        // DrawItem handlers get the on-screen position.
                        item.Rect = new Rectangle(0, i * itemHeight - scroller.Pos, Width, itemHeight);
                        if (i == activeIndex)
                        {
                            using (SolidBrush brush = new SolidBrush(ThemesManager.Theme.ListBoxActivedBackClr))
                            {
                                g.FillRectangle(brush, item.Rect);
                            }
                        }
                        // The tail image is requested again on each paint; without a GetTailImage
                        // handler, Next rows get the detail arrow.
                        item.TailImage = GetTailImage != null ? GetTailImage(item) : (ItemStyle == ListItemStyle.Next ? ImagesManager.DetailArrow : null);
                        if (DrawItem != null)
                        {
                            DrawItem(g, item);
                        }
                        else
                        {
                            // The default text goes in the left half of the row, 10 pixels in and
                            // vertically centred.
                            GraphicsHelper.DrawString(g, Convert.ToString(item.BindingContext), item.TextFont, ForeColor, new Rectangle(10, item.Rect.Top, Width / 2, itemHeight), Alignment.MiddleLeft);
                        }
                        if (item.TailImage != null)
                        {
                            // The tail image sits 10 pixels from the right edge and is centred
                            // vertically in the row.
                            GraphicsHelper.DrawImageWithDefaultColorKey(g, item.TailImage, new Rectangle(Width - 10 - item.TailImage.Width, item.Rect.Top + (itemHeight - item.TailImage.Height) / 2, item.TailImage.Width, item.TailImage.Height));
                        }
                        if (i == 0 && FirstBorder)
                        {
                            g.DrawLine(pen, 0, item.Rect.Top, Width, item.Rect.Top);
                        }
                        // Each row gets a separator line on its last pixel row.
                        g.DrawLine(pen, 0, item.Rect.Bottom - 1, Width, item.Rect.Bottom - 1);
                    }
                    if (AutoScroll)
                    {
                        scroller.ShowScrollBar(g, true, scroller.Pos);
                    }
                }
                e.Graphics.DrawImage(bitmap, 0, 0);
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The scroller and the shared text brush are created by this control and released
                // with it.
                scroller.Dispose();
                textBrush.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
