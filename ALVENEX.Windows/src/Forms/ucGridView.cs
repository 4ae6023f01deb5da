/*
 * Shows a scrollable grid of text items in fixed-size cells and handles touch and mouse selection
 * of them. Initialize works out each item's rectangle. The items are drawn once into a cached
 * bitmap, the frame, and that bitmap is copied to the screen offset by the horizontal and vertical
 * scroller positions. A tap or press redraws only the affected item into the frame and then copies
 * that rectangle to the screen, so the frame, the item lists, the pressed item and the scrollers
 * are state shared by painting, input and selection. Raw window messages are intercepted to drive
 * the press highlight, panning, scrolling and taps.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using ALVENEX.Resources;
using SelreFen.OS;

namespace ALVENEX.Windows.Forms
{
    public class ucGridView : ucBaseControl
    {
        /// <summary>
        /// Backing delegate for the public event; the selection code raises this field directly,
        /// passing the newly selected item and the previously selected one.
        /// </summary>
        private event OnSingleSelectedChangedHandler _SingleSelectedChanged;

        /// <summary>
        /// The add and remove accessors are synchronized on this instance, so handlers attached
        /// from several threads cannot lose each other's updates to the delegate.
        /// </summary>
        public event OnSingleSelectedChangedHandler OnSingleSelectedChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _SingleSelectedChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _SingleSelectedChanged -= value;
            }
        }

        /// <summary>
        /// Backing delegate for the Check-style event, which always receives a snapshot array of
        /// the current selection rather than the list itself.
        /// </summary>
        private event OnMultiSelectedChangedHandler _MultiSelectedChanged;
        
        public event OnMultiSelectedChangedHandler OnMultiSelectedChanged
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _MultiSelectedChanged += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _MultiSelectedChanged -= value;
            }
        }

        /// <summary>
        /// Read on every draw and tap, so a change takes effect at the next redraw without
        /// re-initializing.
        /// </summary>
        public GVStyle Style { get; set; }

        /// <summary>
        /// Computed only by InitializeGVItems from the item count and Columns; Columns must be set
        /// before Initialize because the layout is fixed when items are created.
        /// </summary>
        public int Rows { get; private set; }
        public int Columns { get; set; }

        /// <summary>
        /// The margin, size and spacing setters only store the value; rectangles of items already
        /// created keep their old positions until Initialize runs again.
        /// </summary>
        public int MarginTop
        {
            get { return _MarginTop; }
            set { _MarginTop = value; }
        }

        public int MarginBottom
        {
            get { return _MarginBottom; }
            set { _MarginBottom = value; }
        }

        public int MarginLeft
        {
            get { return _MarginLeft; }
            set { _MarginLeft = value; }
        }

        public int MarginRight
        {
            get { return _MarginRight; }
            set { _MarginRight = value; }
        }

        public int ItemWidth
        {
            get { return _ItemWidth; }
            set { _ItemWidth = value; }
        }

        public int ItemHeight
        {
            get { return _ItemHeight; }
            set { _ItemHeight = value; }
        }

        public int ItemHSpace
        {
            get { return _ItemHSpace; }
            set { _ItemHSpace = value; }
        }

        public int ItemVSpace
        {
            get { return _ItemVSpace; }
            set { _ItemVSpace = value; }
        }

        public bool TransParent
        {
            get { return _Transparent; }
            set { _Transparent = value; }
        }

        /// <summary>
        /// Returns true only when transparency has been switched off, i.e. when the value differs
        /// from its field default of true.
        /// </summary>
        private bool ShouldSerializeTransparent()
        {
            return !_Transparent;
        }

        /// <summary>
        /// Total pixel width the layout needs. With 3 columns, 180-pixel items, 10-pixel gaps and
        /// 2-pixel margins it is 2 + 540 + 20 + 2 = 564.
        /// </summary>
        private int ContentWidth
        {
            get
            {
                return MarginLeft + (Columns * ItemWidth) + ((Columns - 1) * ItemHSpace) + MarginRight;
            }
        }

        /// <summary>
        /// Total pixel height of the layout. With 2 rows of 75 pixels and a 5-pixel gap it is 2 +
        /// 150 + 5 + 2 = 159; with 0 rows it drops below the margins, and the frame then falls back
        /// to the control height.
        /// </summary>
        private int ContentHeight
        {
            get
            {
                return MarginTop + (Rows * ItemHeight) + ((Rows - 1) * ItemVSpace) + MarginBottom;
            }
        }

        /// <summary>
        /// Items are kept in layout order, which GetGVItem relies on when it returns the first
        /// rectangle that contains a point.
        /// </summary>
        private System.Collections.Generic.List<GVItem> Items = new System.Collections.Generic.List<GVItem>();
        /// <summary>
        /// Holds the selected items. In Radio style it has at most one entry; in Check style the
        /// Contains checks keep duplicates out.
        /// </summary>
        private System.Collections.Generic.List<GVItem> SelectedItems = new System.Collections.Generic.List<GVItem>();

        private int _MarginTop = 2;
        private int _MarginBottom = 2;
        private int _MarginLeft = 2;
        private int _MarginRight = 2;

        private int _ItemWidth = 180;
        private int _ItemHeight = 75;
        private int _ItemHSpace = 10;
        private int _ItemVSpace = 5;

        private bool _Transparent = true;

        /// <summary>
        /// Screen-coordinate location where the current pan gesture was last measured from; it is
        /// advanced only when the vertical scroller accepts a move.
        /// </summary>
        private POINTS _PanStartPt;

        /// <summary>
        /// Reading base.Handle forces the window handle to be created here, so the scrollers are
        /// given a real handle at construction.
        /// </summary>
        public ucGridView()
        {
            this.ForeColor = ThemesManager.Theme.GridViewForeColor;
            this.BackColor = ThemesManager.Theme.GridViewBackColor;

            // Enable scrolling by default
            HScroller = new AnimationScroller(false, base.Handle, base.Width, 0, base.Width, OnHScrolling);
            VScroller = new AnimationScroller(true, base.Handle, base.Height, 0, base.Height, OnVScrolling);

            // Always display the scroll bar of VScroller.
            VScroller.ScrollBarAlwaysDisplayed = true;
        }
        /// <summary>
        /// Exceptions from releasing the scrollers, frame and lists are swallowed so that
        /// base.Dispose always runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (HScroller != null)
                    {
                        HScroller.Dispose();
                        HScroller = null;
                    }

                    if (VScroller != null)
                    {
                        VScroller.Dispose();
                        VScroller = null;
                    }

                    if (Frame != null)
                    {
                        Frame.Dispose();
                        Frame = null;
                    }

                    if (Items != null)
                    {
                        Items.Clear();
                        Items = null;
                    }

                    if (SelectedItems != null)
                    {
                        SelectedItems.Clear();
                        SelectedItems = null;
                    }
                }
            }
            catch (Exception)
            {
            }
            base.Dispose(disposing);
        }

        /// <summary>
        ///  初始化GVItem的list变量，并且每次new GVItem均在内部处理
        /// </summary>
        /// <param name="textList">每项的文本列表</param>
        /// <param name="bindingObjList">每项的绑定对象列表</param>
        /// <param name="selIndexArray">默认选中的索引列表</param>
        public void Initialize(System.Collections.Generic.List<string> textList, System.Collections.Generic.List<object> bindingObjList, params int[] selIndexArray)
        {
            // This overload accepts a null binding list; items without a matching binding object
            // get null.
            if (textList == null)
                return;

            System.Collections.Generic.Dictionary<int, int> selIndexDic = null;
            // The dictionary acts as a set of selected indexes, so duplicate indexes collapse into
            // one entry; indexes outside the text list are simply never matched.
            if (selIndexArray != null)
            {
                selIndexDic = new System.Collections.Generic.Dictionary<int, int>(selIndexArray.Length);
                foreach (var index in selIndexArray)
                {
                    selIndexDic[index] = 1;
                }
            }

            InitializeGVItems(textList, bindingObjList, selIndexDic);
        }

        /// <summary>
        /// 初始化GVItem的list变量，并且每次new GVItem均在内部处理
        /// </summary>
        /// <param name="textList">每项的文本列表</param>
        /// <param name="bindingObjList">每项的绑定对象列表</param>
        /// <param name="selBindingObjArray">默认选中的绑定对象列表</param>
        public void Initialize(System.Collections.Generic.List<string> textList, System.Collections.Generic.List<object> bindingObjList, params object[] selBindingObjArray)
        {
            // Both lists are required here because selected objects are located by their position
            // in the binding list.
            if ((textList == null) || (bindingObjList == null))
                return;

            System.Collections.Generic.Dictionary<int, int> selIndexDic = null;
            if (selBindingObjArray != null)
            {
                selIndexDic = new System.Collections.Generic.Dictionary<int, int>(selBindingObjArray.Length);
                int index;
                foreach (var selBindingObj in selBindingObjArray)
                {
                    // IndexOf finds the first equal entry only, so if a binding object appears
                    // twice only its first item is selected; objects not in the list are ignored.
                    index = bindingObjList.IndexOf(selBindingObj);
                    if (index != -1)
                        selIndexDic[index] = 1;
                }
            }

            InitializeGVItems(textList, bindingObjList, selIndexDic);
        }

        /// <summary>
        /// Rebuilds all items and the selection from scratch, then drops the cached frame so that
        /// the next paint or select call redraws everything at the new layout.
        /// </summary>
        private void InitializeGVItems(System.Collections.Generic.List<string> textList, System.Collections.Generic.List<object> bindingObjList, System.Collections.Generic.Dictionary<int, int> selIndexDic)
        {
            int textCount = (textList != null) ? textList.Count : 0;
            Items.Clear();
            SelectedItems.Clear();
            // A non-empty list starts on row one; further rows are added only when a row fills up.
            Rows = (textCount > 0) ? 1 : 0;

            int bindingObjCount = (bindingObjList != null) ? bindingObjList.Count : 0;

            Items.Capacity = textCount;

            int left = MarginLeft;
            int top = MarginTop;
            int column = 0;
            bool bSelect = false;

            // Items fill rows left to right. With Columns = 3 and 7 items, items 3 and 6 start new
            // rows, giving Rows = 3, and item 3 sits at left 2, top 2 + 75 + 5 = 82.
            for (int i = 0; i < textCount; i++)
            {
                if (column >= Columns)
                {
                    Rows++;
                    left = MarginLeft;
                    top += ItemHeight + ItemVSpace;
                    column = 0;
                }

                // Selection is taken from the index set only, so the item's Selected flag and its
                // membership of SelectedItems start out consistent.
                bSelect = (selIndexDic != null) ? (selIndexDic.ContainsKey(i)) : false;

                var gvItem = new GVItem(textList[i], 
                                        bSelect, 
                                        (i < bindingObjCount) ? bindingObjList[i] : null, 
                                        new Rectangle(left, top, ItemWidth, ItemHeight));

                Items.Add(gvItem);
                if (gvItem.Selected)
                {
                    SelectedItems.Add(gvItem);
                }

                left += ItemWidth + ItemHSpace;
                column++;
            }

            // Setting Frame to null disposes the old bitmap through the property setter; clearing
            // the pressed item prevents a stale reference into the old item list.
            Frame = null;
            _ActiveGVItem = null;
            // Refresh forces an immediate repaint, which rebuilds the frame from the new items.
            if (this.Visible)
                this.Refresh();
        }

        /// <summary>
        /// In Check style every item becomes selected and one multi-selection event fires
        /// afterwards. In Radio style the first item is selected instead, and the single-selection
        /// event reports it together with the previous one. Other styles only build the frame.
        /// </summary>
        public void SelectAll()
        {
            // Draws straight into the cached frame, which is built here first if no paint has
            // done so since the last Initialize.
            OnDrawFrameBuffer();
            Graphics g = Graphics.FromImage(Frame);
            switch (Style)
            {
                // Each item is redrawn into the frame and copied to the screen as soon as its flag
                // changes, rather than repainting the whole control.
                case GVStyle.Check:
                    // 改变选取状态
                    foreach (var item in Items)
                    {
                        if (item != null)
                        {
                            item.Selected = true;
                            if (!SelectedItems.Contains(item))
                            {
                                SelectedItems.Add(item);
                            }

                            DrawItem(g, item, false);
                            InvalidateFrame(item.Rect);
                        }
                    }

                    if (_MultiSelectedChanged != null)
                    {
                        _MultiSelectedChanged(this, SelectedItems.ToArray());
                    }
                    break;

                case GVStyle.Radio:
                    // Captured before the list is cleared so the event can report what was
                    // replaced; it is null when nothing was selected.
                    GVItem oldItem = (SelectedItems.Count > 0) ? SelectedItems[0] : null;

                    // 原选择项复位
                    if (oldItem != null)
                    {
                        oldItem.Selected = false;
                        DrawItem(g, oldItem, false);
                        InvalidateFrame(oldItem.Rect);
                    }

                    SelectedItems.Clear();

                    // 选取第一项
                    if (Items.Count > 0)
                    {
                        SelectedItems.Add(Items[0]);
                        Items[0].Selected = true;
                        DrawItem(g, Items[0], false);
                        InvalidateFrame(Items[0].Rect);
                    }

                    // When the grid is empty the event still fires, with a null new item.
                    if (_SingleSelectedChanged != null)
                    {
                        _SingleSelectedChanged(this, (SelectedItems.Count == 0) ? null : SelectedItems[0], oldItem);
                    }
                    break;
            }
        }

        /// <summary>
        /// Only Check style is handled; for the other styles the call builds the frame and changes
        /// nothing.
        /// </summary>
        public void DeselectAll()
        {
            // Like SelectAll, builds the frame first if no paint has done so.
            OnDrawFrameBuffer();
            Graphics g = Graphics.FromImage(Frame);
            switch (Style)
            {
                case GVStyle.Check:

                    // 改变选取状态
                    foreach (var item in Items)
                    {
                        if (item != null)
                        {
                            item.Selected = false;
                            // Remove is a no-op for items that were not selected, so every item
                            // can be processed uniformly.
                            SelectedItems.Remove(item);

                            DrawItem(g, item, false);
                            InvalidateFrame(item.Rect);
                        }
                    }

                    if (_MultiSelectedChanged != null)
                    {
                        _MultiSelectedChanged(this, SelectedItems.ToArray());
                    }
                    break;
            }
        }

        /// <summary>
        /// Ignored while Locked. The hit test maps the tap point into frame coordinates so that
        /// scrolled items are found correctly.
        /// </summary>
        protected override void OnTap(GestureEventArgs e)
        {
            if (!Locked)
            {
                Utils.TouchingSound();

                var item = GetGVItem(new Point(e.X, e.Y));
                if (item != null)
                {
                    Graphics g = Graphics.FromImage(Frame);
                    // Radio: the tapped item replaces the previous selection. Tapping the already
                    // selected item clears and then resets its flag and raises the event with the
                    // same item as both new and old.
                    if (Style == GVStyle.Radio)
                    {
                        // 单选
                        GVItem oldItem = (SelectedItems.Count > 0) ? SelectedItems[0] : null;

                        // 添加item
                        SelectedItems.Clear();
                        SelectedItems.Add(item);

                        // 原选择项发生变化
                        if (oldItem != null)
                        {
                            oldItem.Selected = false;
                            DrawItem(g, oldItem, false);
                            InvalidateFrame(oldItem.Rect);
                        }

                        // 新选择项发生变化
                        item.Selected = true;
                        DrawItem(g, item, false);
                        InvalidateFrame(item.Rect);

                        if (_SingleSelectedChanged != null)
                        {
                            _SingleSelectedChanged(this, item, oldItem);
                        }
                    }
                    else if (Style == GVStyle.Check)
                    {
                        // 多选
                        // 翻转选择状态
                        item.Selected = !item.Selected;
                        if (item.Selected)
                        {
                            // 添加item
                            if (!SelectedItems.Contains(item))
                            {
                                SelectedItems.Add(item);
                            }

                        }
                        else
                        {
                            //删除item
                            SelectedItems.Remove(item);
                        }

                        if (item != null)
                        {
                            // 发生变化
                            DrawItem(g, item, false);
                            InvalidateFrame(item.Rect);
                        }

                        if (_MultiSelectedChanged != null)
                        {
                            _MultiSelectedChanged(this, SelectedItems.ToArray());
                        }
                    }
                    else if (Style == GVStyle.Custom)
                    {
                        // 自定义类，单选
                        if (_SingleSelectedChanged != null)
                        {
                            _SingleSelectedChanged(this, item, null);
                        }

                        // 发生变化
                        InvalidateFrame(item.Rect);
                    }
                    g.Dispose();
                }
                base.OnTap(e);
                // Repaints the item highlighted by the last button press in its normal colours, if
                // that item is still recorded.
                DrawActiveItem(false);
            }
        }

        /// <summary>
        /// Returns the first item whose frame rectangle contains the point, or null for the gaps
        /// and margins between cells.
        /// </summary>
        private GVItem GetGVItem(Point clientPt)
        {
            var framePt = ClientPointToFrame(clientPt);
            foreach (var item in Items)
            {
                if (item.Rect.Contains(framePt))
                {
                    return item;
                }
            }
            return null;
        }

        private GVItem _ActiveGVItem = null;
        /// <summary>
        /// Draws the pressed item into the frame with the active or normal colours and copies it to
        /// the screen. It does nothing until the frame exists, which a press before the first paint
        /// would hit.
        /// </summary>
        private void DrawActiveItem(bool isActive)
        {
            if (_ActiveGVItem != null && Frame != null)
            {
                System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(Frame);
                DrawItem(g, _ActiveGVItem, isActive);
                g.Dispose();

                InvalidateFrame(_ActiveGVItem.Rect);
            }
        }

        /// <summary>
        /// Every item is drawn over its own background fill, so redrawing a single item fully
        /// replaces its earlier look in the frame.
        /// </summary>
        private void DrawItem(Graphics g, GVItem item, bool isActive)
        {
            // 画矩形底层
            var foreClr = isActive ? ThemesManager.Theme.GridViewActivedForeColor : ThemesManager.Theme.GridViewForeColor;
            var brush = isActive ? new SolidBrush(ThemesManager.Theme.GridViewAcitvedBackColor) : new SolidBrush(ThemesManager.Theme.GridViewBackColor);        
            g.FillRectangle(brush, item.Rect);
            brush.Dispose();

            // 绘制图形
            if (Style != GVStyle.Custom)
            {
                Image img = null;
                switch (Style)
                {
                    case GVStyle.Radio:
                        img = (item.Selected) ? ImagesManager.Radio_Checked : ImagesManager.Radio_UnChecked;
                        break;

                    case GVStyle.Check:
                        img = (item.Selected) ? ImagesManager.CheckBox_Checked : ImagesManager.CheckBox_UnChecked;
                        break;

                    case GVStyle.None:
                        break;
                }

                int left = item.Rect.Left, width = item.Rect.Width;
                Alignment textAlign = Alignment.MiddleCenter;

                // The glyph gets a box 4 pixels in from the left that is 8 pixels wider than the
                // image, and the text takes the rest. For an item at left 2 with width 180 and a
                // 16-pixel image, the glyph box spans 6 to 30 and the text starts at 30 with width
                // 156, left-aligned.
                if (img != null)
                {
                    var imgRcEx = new Rectangle(item.Rect.Left + 4,
                                          item.Rect.Top,
                                          img.Width + 8,
                                          item.Rect.Height);

                    GraphicsHelper.DrawImageWithDefaultColorKey(g, img, imgRcEx, Alignment.MiddleCenter);

                    left = imgRcEx.Right;
                    width = item.Rect.Width - imgRcEx.Width;
                    textAlign = Alignment.MiddleLeft;
                }

                // 绘制文本
                GraphicsHelper.DrawString(g, item.Text, this.Font, foreClr, new Rectangle(left,
                                                                                   item.Rect.Top,
                                                                                   width,
                                                                                   item.Rect.Height),
                                                                                   textAlign,
                                                                                   enableFontGdiCompatibility: true);
            }
            else
            {
                // Custom items are drawn only by the OnDrawGrid handler; without one, only the
                // background fill appears.
                if (OnDrawGrid != null)
                {
                    OnDrawGrid(g, item, isActive, foreClr);
                }
            }
        }

        /// <summary>
        /// Composes into an off-screen bitmap and copies it once, so the frame and scroll bar
        /// appear together without flicker. The frame is built first if it does not exist yet.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            Bitmap bm = new Bitmap(this.Width, this.Height);
            using (Graphics g = Graphics.FromImage(bm))
            using (Region r = new Region(this.ClientRectangle))
            {
                g.Clip = r;

                // Freeze frame
                OnDrawFrameBuffer();

                // Scroll frame
                ScrollFrame(g, HScroller.Pos, VScroller.Pos);

                // Show scroll bar
                if (VScroller.Scrollable)
                    VScroller.ShowScrollBar(g, true, VScroller.Pos);

                e.Graphics.DrawImage(bm, 0, 0);
            }
            bm.Dispose();
        }

        /// <summary>
        /// Left empty so the default background erase does not run before OnPaint, which paints the
        /// whole control from its own bitmap.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Handler for Custom style; it draws into the frame graphics within item.Rect, and textClr
        /// is the active or normal foreground colour.
        /// </summary>
        public delegate void OnDrawGridHandler(Graphics g, GVItem item, bool isActive, Color textClr);

        public event OnDrawGridHandler OnDrawGrid;

        /// <summary>
        /// The setter disposes the previous bitmap before replacing it, so assigning null or a new
        /// bitmap releases the old one.
        /// </summary>
        protected Bitmap Frame
        {
            get { return frame; }
            set
            {
                if (frame != null)
                {
                    try
                    {
                        frame.Dispose();
                        frame = null;
                    }
                    catch
                    {
                    }
                }
                frame = value;
            }
        }

        private Bitmap frame = null;

        public AnimationScroller HScroller
        {
            get { return _HScroller; }
            private set { _HScroller = value; }
        }

        public AnimationScroller VScroller
        {
            get { return _VScroller; }
            private set { _VScroller = value; }
        }

        private AnimationScroller _HScroller;
        private AnimationScroller _VScroller;

        /// <summary>
        /// The frame is drawn at the control's origin; these offsets feed every coordinate
        /// conversion and the plot-area calculation.
        /// </summary>
        private int FrameTop
        {
            get
            {
                return 0;
            }
        }

        private int FrameLeft
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// The vertical extent is passed as the content height plus one, matching the extra pixel
        /// row added to the frame height in OnDrawFrameBuffer.
        /// </summary>
        private void ReSetScrollInfo(int scrollWidth, int scrollHeight)
        {
            this.VScroller.Location = Point.Empty;
            this.VScroller.SetScrollInfo(base.Height - FrameTop, 0, scrollHeight + 1);
            this.HScroller.SetScrollInfo(base.Width - FrameLeft, 0, scrollWidth);
        }

        /// <summary>
        /// Frame-to-client conversion subtracts the scroll positions. With VScroller.Pos at 50, an
        /// item at frame (2, 82) appears at client (2, 32).
        /// </summary>
        public Point FramePointToClient(Point framePt)
        {
            int x = framePt.X - HScroller.Pos + FrameLeft;
            int y = framePt.Y - VScroller.Pos + FrameTop;
            return new Point(x, y);
        }

        /// <summary>
        /// Client-to-frame conversion adds the scroll positions back. Client (10, 20) with vertical
        /// position 100 maps to frame (10, 120).
        /// </summary>
        public Point ClientPointToFrame(Point clientPt)
        {
            int x = clientPt.X + HScroller.Pos - FrameLeft;
            int y = clientPt.Y + VScroller.Pos - FrameTop;
            return new Point(x, y);
        }

        public Rectangle ClientRectToFrame(Rectangle clientRect)
        {
            var pt = ClientPointToFrame(clientRect.Location);
            return new Rectangle(pt.X, pt.Y, clientRect.Width, clientRect.Height);
        }

        public Rectangle FrameRectToClient(Rectangle frameRect)
        {
            var pt = FramePointToClient(frameRect.Location);
            return new Rectangle(pt.X, pt.Y, frameRect.Width, frameRect.Height);
        }


        /// <summary>
        /// Copies just one frame rectangle straight to the screen, bypassing OnPaint. The rectangle
        /// is clipped to the visible plot area first, so items scrolled out of view draw nothing.
        /// </summary>
        public void InvalidateFrame(Rectangle rcFrame)
        {
            if (Frame != null)
            {
                Rectangle rcClient = FrameRectToClient(rcFrame);
                int top = FrameTop;
                Rectangle rcPlot = new Rectangle(FrameLeft, top, base.Width - FrameLeft, base.Height - top);
                if (rcPlot.IntersectsWith(rcClient))
                {
                    rcClient.Intersect(rcPlot);
                    if (!rcClient.IsEmpty)
                    {
                        // The clipped client rectangle is mapped back to frame coordinates so that
                        // source and destination stay the same size and line up pixel for pixel.
                        Rectangle srcRect = ClientRectToFrame(rcClient);
                        Graphics target = base.CreateGraphics();
                        target.DrawImage(Frame,
                                         rcClient,
                                         srcRect,
                                         GraphicsUnit.Pixel);
                        target.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Draws a control-sized window of the frame whose top-left corner is at the given scroll
        /// positions.
        /// </summary>
        private void ScrollFrame(Graphics g, int hPos, int vPos)
        {
            if (Frame != null)
            {
                g.DrawImage(Frame,
                            FrameLeft,
                            FrameTop,
                            new Rectangle(hPos, vPos, base.Width, base.Height),
                            GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// The frame is rebuilt whenever this count is positive; each rebuild resets it to zero.
        /// </summary>
        private int modifiedNumber = 0;

        /// <summary>
        /// Rebuilds the cached frame only when it is missing or marked modified. The bitmap is at
        /// least the control size, so a small layout still fills the view.
        /// </summary>
        private void OnDrawFrameBuffer()
        {
            if ((Frame == null) || (modifiedNumber > 0))
            {
                modifiedNumber = 0;

                int frameWidth = ContentWidth;
                int frameHeight = ContentHeight;

                Frame = new Bitmap((frameWidth < base.Width) ? base.Width : frameWidth,
                                                       (frameHeight + 1 < base.Height) ? base.Height : frameHeight + 1);

                Graphics g = Graphics.FromImage(Frame);

                // Should clear background for pixel.
                if (TransParent)
                {
                    GraphicsHelper.DrawBackground(g, this, new System.Drawing.Rectangle(0, 0, Frame.Width, Frame.Height));
                }
                else
                {
                    g.Clear(this.BackColor);
                }

                // Draw Item
                foreach (var item in Items)
                {
                    DrawItem(g, item, false);
                }

                // Set Scroll info
                ReSetScrollInfo(frameWidth, frameHeight);
                g.Dispose();
            }
        }

        /// <summary>
        /// The position is ignored when that axis cannot scroll.
        /// </summary>
        public void SetHScrollPos(int hPos)
        {
            if (HScroller.Scrollable)
            {
                HScroller.Pos = hPos;
            }
        }

        public void SetVScrollPos(int vPos)
        {
            if (VScroller.Scrollable)
            {
                VScroller.Pos = vPos;
            }
        }

        /// <summary>
        /// Callback given to the horizontal scroller. It renders the frame at the proposed
        /// horizontal position with the current vertical one, plus the scroll bar, and draws it
        /// straight to the screen. It returns false when scrolling is not possible.
        /// </summary>
        public bool OnHScrolling(AnimationScroller scroller, int newPos)
        {
            // Scroll HChart
            if (scroller.Scrollable)
            {
                Graphics g = base.CreateGraphics();
                Bitmap bm = new Bitmap(base.Width, base.Height);
                Graphics gBm = Graphics.FromImage(bm);
                gBm.Clear(this.BackColor);
                ScrollFrame(gBm, newPos, VScroller.Pos);
                scroller.ShowScrollBar(gBm, true, newPos);
                g.DrawImage(bm, 0, 0);
                gBm.Dispose();
                bm.Dispose();
                g.Dispose();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Vertical counterpart of OnHScrolling: the moving axis uses newPos and the other axis
        /// keeps its current position.
        /// </summary>
        public bool OnVScrolling(AnimationScroller scroller, int newPos)
        {
            // Scroll VChart
            if (scroller.Scrollable)
            {
                Graphics g = base.CreateGraphics();
                Bitmap bm = new Bitmap(base.Width, base.Height);
                Graphics gBm = Graphics.FromImage(bm);
                gBm.Clear(this.BackColor);
                ScrollFrame(gBm, HScroller.Pos, newPos);
                scroller.ShowScrollBar(gBm, true, newPos);
                g.DrawImage(bm, 0, 0);
                gBm.Dispose();
                bm.Dispose();
                g.Dispose();
                return true;
            }
            return false;
        }

        /// <summary>
		/// 使用循环检索到某点在窗体中的位置。
		/// </summary>
		/// <param name="con">控件</param>
		/// <param name="p">p</param>
		/// <returns>返回p在con中的绝对坐标</returns>
		static Point GetPositionInThisControl(Control con, Point p)
        {
            if (con != null)
            {
                Point point = new Point(p.X - con.Location.X, p.Y - con.Location.Y);
                if (con.Parent != null)
                    return GetPositionInThisControl(con.Parent, point);
                else
                    return point;
            }
            return p;
        }

        /// <summary>
        /// 拦截消息
        /// </summary> 
        protected override IntPtr DefWndProc(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam)
        {
            bool isProcessHandled = false;
            WM wm = msg;
            switch (wm)
            {
                case WM.LBUTTONDOWN:
                // Double-clicks are treated like a fresh press, so fast repeated taps still show
                // the highlight.
                case WM.LBUTTONDBLCLK:
                    isProcessHandled = OnLButtonDown(Native.LParamToPoint((int)lParam));
                    break;
                case WM.LBUTTONUP:
                    isProcessHandled = OnLButtonUp(Native.LParamToPoint((int)lParam));
                    break;

                case WM.GESTURE:
                    isProcessHandled = OnGesture(lParam);
                    break;
            }

            if (isProcessHandled)
            {
                return IntPtr.Zero;
            }
            return base.DefWndProc(hWnd, msg, wParam, lParam);
        }

        protected bool IsActived { get { return _IsActived; } }
        private bool _IsActived = false;

        /// <summary>
        /// Records the item under the press and highlights it. The press counts as handled only
        /// when it lands on an item and the control is enabled and unlocked.
        /// </summary>
        private bool OnLButtonDown(Point pt)
        {
            if (this.Enabled && !Locked)
            {
                _ActiveGVItem = GetGVItem(pt);
                if (_ActiveGVItem != null)
                {
                    _IsActived = true;
                    DrawActiveItem(true);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the highlight set by the matching press; a release without a highlighted press
        /// still forgets any recorded item.
        /// </summary>
        private bool OnLButtonUp(Point pt)
        {
            if (this.Enabled && !Locked)
            {
                if (_IsActived)
                {
                    _IsActived = false;
                    DrawActiveItem(false);
                    _ActiveGVItem = null;
                    return true;
                }
                _ActiveGVItem = null;
            }
            return false;
        }

        /// <summary>
        /// OnGesture
        /// </summary>
        private bool OnGesture(IntPtr lParam)
        {
            bool accept = true;

            GESTUREINFO gInfo = new GESTUREINFO();
            gInfo.cbSize = System.Runtime.InteropServices.Marshal.SizeOf(gInfo);
            Native.GetGestureInfo(lParam, ref gInfo);
            // The gesture location arrives in screen coordinates; the client-space copy is used
            // only for taps.
            System.Drawing.Point gPT = base.PointToClient(new System.Drawing.Point((int)gInfo.ptsLocation.X, (int)gInfo.ptsLocation.Y));

            switch (gInfo.dwID)
            {
                case (int)GID.PAN:
                    // Pan begin stores the start point. Mid-pan updates, where the flags are zero,
                    // scroll by the Y distance since that point; moving from 300 to 280 scrolls by
                    // 20.
                    if ((gInfo.dwFlags & (int)GF.BEGIN) != 0)
                    {
                        _PanStartPt = gInfo.ptsLocation;
                    }
                    else if (gInfo.dwFlags == 0)
                    {
                        int iMove = _PanStartPt.Y - gInfo.ptsLocation.Y;
                        // The reference point moves only when the scroller accepts the move, so
                        // small rejected movements add up until they take effect.
                        if (VScroller.Scroll(iMove))
                        {
                            _PanStartPt = gInfo.ptsLocation;
                        }
                    }
                    else if (((gInfo.dwFlags & (int)GF.END) != 0) &&
                             ((gInfo.dwFlags & (int)GF.INERTIA) == 0))
                    {
                        VScroller.Scroll(_PanStartPt.Y - gInfo.ptsLocation.Y);
                    }
                    break;

                case (int)GID.SCROLL:
                    GID_SCROLL_DIR iScroll_dir = Native.GetGIDScrollDirection(gInfo.ullArguments);
                    int velocity = Native.GetGIDScrollVelocity(gInfo.ullArguments);
                    // Only up and down directions start an animated scroll; horizontal directions
                    // are accepted but ignored.
                    if (iScroll_dir == GID_SCROLL_DIR.DOWN ||
                        iScroll_dir == GID_SCROLL_DIR.UP)
                    {
                        VScroller.Start((iScroll_dir == GID_SCROLL_DIR.DOWN) ? SBCommand.Down : SBCommand.Up, velocity);
                    }
                    break;

                case (int)GID.HOLD:
                case (int)GID.SELECT:
                case (int)GID.DOUBLESELECT:
                    // The first select-type gesture while touch is disabled only enables touch;
                    // later ones are handled as taps at the client point.
                    if (Utils.TouchEnabled)
                    {
                        OnTap(new GestureEventArgs(gPT.X, gPT.Y));
                    }
                    else
                    {
                        Utils.TouchEnabled = true;
                    }
                    break;
                case (int)GID.ROTATE:
                    break;
                case (int)GID.DIRECTMANIPULATION:
                    break;

                // Unknown gesture IDs return false, so DefWndProc passes them to the base handler.
                default:
                    accept = false;
                    break;
            }
            return accept;
        }
    }
}
