/*
 * Draws a scrollable grid of cells into an off-screen bitmap and copies it to the screen in one
 * step. Columns come from columnHead and columnWidths, which always change together. Each TableRow
 * holds one TableCell per column, so AddColumn extends existing rows and AddRow fills new rows to
 * the current column count. RowTop and ColumnLeft sum heights and widths on demand, and CellRect
 * turns a cell into control coordinates using RowsOrigin and scrollPos; painting and tap
 * hit-testing both rely on CellRect. Mouse drags change scrollPos through ScrollTo, which clamps
 * it, and every change ends in Invalidate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// An owner-drawn table: a column head row (ColumnHeadHeight high, fixed at the top when
    /// ColumnHeadAlwaysVisible) and rows of cells below it, which are dragged up and down when
    /// they do not fit. Cells can be merged over several rows and columns; a tap on a cell raises
    /// OnTableCellClicked, or goes to the parent when IsForwardingClickToParent is set.
    /// </summary>
    public class ucTable : ucBaseControl
    {
        public delegate void OnTableCellClickedEventHandler(ucTable table, TableCell cell);

        /// <summary>
        /// Raised from OnTap with the tapped cell, before that cell's own RaiseClick. For a merged
        /// area this is the MergedTableCell, because CellAt skips covered cells.
        /// </summary>
        public event OnTableCellClickedEventHandler OnTableCellClicked;

        /// <summary>
        /// Header cells, created with a null row. Entry i pairs with columnWidths[i], and the two
        /// lists are only added to or cleared together.
        /// </summary>
        private readonly TableCellCollection<TableCell> columnHead = new TableCellCollection<TableCell>();
        /// <summary>
        /// Pixel width of each column; TotalWidth, ColumnLeft and CellRect sum these.
        /// </summary>
        private readonly TableCellCollection<int> columnWidths = new TableCellCollection<int>();
        /// <summary>
        /// Rows in display order. A row's Number is its index when it was appended, and RowTop,
        /// MergeCells and CellRect use that number as an index into this list.
        /// </summary>
        private readonly TableCellCollection<TableRow> rows = new TableCellCollection<TableRow>();
        private Font rowFont = new Font("Arial", 14f, FontStyle.Regular);
        private int columnHeadHeight = 40;
        private bool columnHeadAlwaysVisible = true;
        /// <summary>
        /// Blank band above the column head, in pixels; it shifts both the head and the row area
        /// down.
        /// </summary>
        private int paddingTop;
        /// <summary>
        /// Pixels of row content scrolled off the top. ScrollTo keeps it between 0 and the
        /// overflow, and it is reset to 0 whenever rows are removed.
        /// </summary>
        private int scrollPos;
        /// <summary>
        /// Pointer Y at the previous press or move; each move while dragging scrolls by the
        /// difference from it.
        /// </summary>
        private int dragY;
        /// <summary>
        /// True between mouse down and mouse up; only then do mouse moves scroll.
        /// </summary>
        private bool dragging;

        public ucTable()
        {
            Size = new Size(530, 300);
            Font = new Font("Arial", 14f, FontStyle.Bold);
            BackColor = ThemesManager.Theme.TableBackClr;
            ForeColor = ThemesManager.Theme.TableForeClr;
        }

        public TableCellCollection<TableCell> ColumnHead { get { return columnHead; } }
        public TableCellCollection<TableRow> Rows { get { return rows; } }
        public int RowCount { get { return rows.Count; } }

        public TableRow this[int row]
        {
            // A negative index gives null instead of throwing, so this[row, column] can pass -1
            // through. Indices past the end go to the collection unchecked.
            get { return row < 0 ? null : rows[row]; }
        }

        public TableCell this[int row, int column]
        {
            get
            {
                TableRow r = this[row];
                // A missing row or a negative column yields null, which the SetCellText and
                // MergeCells overloads treat as nothing to do.
                return r == null || column < 0 ? null : r[column];
            }
        }

        public Font RowFont
        {
            get { return rowFont; }
            set { rowFont = value; Invalidate(); }
        }

        public int ColumnHeadHeight
        {
            get { return columnHeadHeight; }
            set { columnHeadHeight = value; Invalidate(); }
        }

        public bool ColumnHeadAlwaysVisible
        {
            get { return columnHeadAlwaysVisible; }
            set { columnHeadAlwaysVisible = value; Invalidate(); }
        }

        public int PaddingTop
        {
            get { return paddingTop; }
            set { paddingTop = value; Invalidate(); }
        }

        public bool IsForwardingClickToParent { get; set; }

        public int TotalWidth
        {
            get
            {
                int w = 0;
                foreach (int cw in columnWidths)
                {
                    w += cw;
                }
                // The extra pixel covers the last border line, which DrawRectangle draws at left +
                // width. Widths 100 and 150 give 251.
                return w + 1;
            }
        }

        public int TotalHeight
        {
            // Padding, head and all row heights, plus one pixel for the bottom border. Padding 0,
            // a 40-pixel head and three 40-pixel rows give 161.
            get { return PaddingTop + ColumnHeadHeight + RowsHeight + 1; }
        }

        private int RowsHeight
        {
            get
            {
                int h = 0;
                foreach (TableRow r in rows)
                {
                    h += r.Height;
                }
                return h;
            }
        }

        public void AddColumn(string text, int width)
        {
            // The header cell belongs to no row; its column number is the count before the add, so
            // numbering stays 0-based.
            columnHead.Add(new TableCell(null, columnHead.Count, text));
            columnWidths.Add(width);
            // Every existing row gets an empty cell at its end, so each row still has one cell per
            // column.
            foreach (TableRow r in rows)
            {
                r.Add(new TableCell(r, r.Count, string.Empty));
            }
            Invalidate();
        }

        /// <summary>
        /// Adds a row; texts fill its cells from the left, the rest stay empty.
        /// </summary>
        public TableRow AddRow(int height, params string[] texts)
        {
            // The row number is its position at append time, which later geometry uses as an index
            // into rows.
            TableRow row = new TableRow(rows.Count, height);
            for (int i = 0; i < columnHead.Count; i++)
            {
                // Exactly one cell is made per column: extra texts are dropped and missing ones
                // become empty. AddRow(40, "a") on three columns gives "a", "", "".
                row.Add(new TableCell(row, i, texts != null && i < texts.Length ? texts[i] : string.Empty));
            }
            rows.Add(row);
            Invalidate();
            return row;
        }

        /// <summary>
        /// Adds a row of the default height (that of the column head).
        /// </summary>
        public TableRow AddRow(params string[] texts)
        {
            return AddRow(40, texts);
        }

        /// <summary>
        /// Removes every row; the columns stay.
        /// </summary>
        public void RemoveAllRows()
        {
            rows.Clear();
            // Reset directly, because the old offset may exceed the now-empty content; ScrollTo's
            // clamp is not run here.
            scrollPos = 0;
            Invalidate();
        }

        /// <summary>
        /// Removes every row and column.
        /// </summary>
        public void Clear()
        {
            rows.Clear();
            columnHead.Clear();
            columnWidths.Clear();
            scrollPos = 0;
            Invalidate();
        }

        public MergedTableCell MergeCells(int row1, int column1, int row2, int column2)
        {
            // Converts two inclusive corners into spans: corners (1,0) and (2,2) give rowSpan 2
            // and columnSpan 3. A first corner that does not exist comes back from the indexer as
            // null.
            return MergeCells(this[row1, column1], row2 - row1 + 1, column2 - column1 + 1);
        }

        /// <summary>
        /// Merges rowSpan rows and columnSpan columns from cell into one cell, which takes cell's
        /// place in its row; the cells it covers are no longer drawn.
        /// </summary>
        public MergedTableCell MergeCells(TableCell cell, int rowSpan, int columnSpan)
        {
            // A cell past the row's end (a one-contact result table is merged as if it had the second contact's
            // columns) merges nothing.
            if (cell == null)
                return null;
            MergedTableCell merged = new MergedTableCell(cell, rowSpan, columnSpan);
            // Marks every cell in the rectangle as covered by the new merged cell, the anchor
            // included. Positions that do not exist are skipped, so a span past the table's end
            // covers only the cells that are there.
            for (int r = cell.RowNumber; r < cell.RowNumber + rowSpan; r++)
            {
                for (int c = cell.ColumnNumber; c < cell.ColumnNumber + columnSpan; c++)
                {
                    TableCell covered = this[r, c];
                    if (covered != null)
                    {
                        covered.MergedBy = merged;
                    }
                }
            }
            // The merged cell replaces the anchor in its row, so painting and hit-testing meet it
            // at the anchor's place while the marked cells are skipped.
            cell.Row[cell.ColumnNumber] = merged;
            Invalidate();
            return merged;
        }

        public void SetCellText(int row, int column, string text)
        {
            // Passes a null font and empty colours, so the text changes and both colours fall back
            // to the defaults DrawCell uses for empty colours.
            SetCellText(this[row, column], text, null, Color.Empty, Color.Empty, true);
        }

        public void SetCellText(int row, int column, string text, Color foreColor)
        {
            SetCellText(this[row, column], text, foreColor, true);
        }

        public void SetCellText(TableCell cell, string text, Color foreColor)
        {
            SetCellText(cell, text, foreColor, true);
        }

        public void SetCellText(TableCell cell, string text, Color foreColor, bool isInvalidate)
        {
            if (cell == null)
            {
                return;
            }
            // Passes the cell's current font and back colour back in, so only the text and fore
            // colour change.
            SetCellText(cell, text, cell.Font, foreColor, cell.BackColor, isInvalidate);
        }

        /// <summary>
        /// Sets a cell; a null text or font keeps the cell's own, an empty colour draws in the
        /// default one.
        /// </summary>
        public void SetCellText(TableCell cell, string text, Font font, Color foreColor, Color backColor, bool isInvalidate)
        {
            if (cell == null)
            {
                return;
            }
            if (text != null)
            {
                cell.Text = text;
            }
            if (font != null)
            {
                cell.Font = font;
            }
            // Unlike text and font, colours are always assigned, even when empty; Color.Empty
            // makes DrawCell use TableCell's default colours.
            cell.ForeColor = foreColor;
            cell.BackColor = backColor;
            // Callers that update many cells pass false and invalidate once at the end, as
            // SetRowText does.
            if (isInvalidate)
            {
                Invalidate();
            }
        }

        public void SetCellInfo(TableCell cell, string text, Color foreColor, Color backColor, Font font)
        {
            SetCellText(cell, text, font, foreColor, backColor, true);
        }

        public void SetTableCellColor(int row, int column, Color foreColor)
        {
            TableCell cell = this[row, column];
            if (cell != null)
            {
                // Only the fore colour changes; a missing cell is ignored and nothing is
                // repainted.
                cell.ForeColor = foreColor;
                Invalidate();
            }
        }

        public void SetRowText(int row, string[] texts, Font font, Color foreColor, Color backColor)
        {
            SetRowText(this[row], texts, font, foreColor, backColor, true);
        }

        /// <summary>
        /// Sets every cell of a row as SetCellText does; texts[i] goes to cell i.
        /// </summary>
        public void SetRowText(TableRow row, string[] texts, Font font, Color foreColor, Color backColor, bool isInvalidate)
        {
            if (row == null)
            {
                return;
            }
            for (int i = 0; i < row.Count; i++)
            {
                // Cells are set without repainting. A missing text becomes null, which keeps that
                // cell's text, while the font and colours are still applied.
                SetCellText(row[i], texts != null && i < texts.Length ? texts[i] : null, font, foreColor, backColor, false);
            }
            if (isInvalidate)
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Scrolls the rows so that row is fully shown.
        /// </summary>
        public void EnableRowVisible(TableRow row)
        {
            if (row == null)
            {
                return;
            }
            // top is in scrolled content coordinates, and visible is the height left for rows
            // below RowsOrigin. In a control 240 high with a fixed 40-pixel head and 40-pixel
            // rows, visible is 200; row 6 (top 240) at scrollPos 0 scrolls to 240 + 40 - 200 = 80.
            int top = RowTop(row.Number);
            int visible = Height - RowsOrigin;
            // A row above the view is aligned to the top and a row below it to the bottom; a row
            // already fully shown does not move.
            if (top < scrollPos)
            {
                ScrollTo(top);
            }
            else if (top + row.Height > scrollPos + visible)
            {
                ScrollTo(top + row.Height - visible);
            }
        }

        private int RowsOrigin
        {
            // Y where row content starts on the control. When the head scrolls with the rows,
            // RowTop counts the head instead, so only the padding is left here.
            get { return PaddingTop + (ColumnHeadAlwaysVisible ? ColumnHeadHeight : 0); }
        }

        /// <summary>
        /// The top of a row in the scrolled content, the head included when it scrolls too.
        /// </summary>
        private int RowTop(int number)
        {
            // When the head scrolls, the content begins with the head, so row 0 starts
            // ColumnHeadHeight down.
            int y = ColumnHeadAlwaysVisible ? 0 : ColumnHeadHeight;
            // Numbers past the row count stop at the end of the content, so RowTop(rows.Count) is
            // the full content height that ScrollTo and CellRect use.
            for (int i = 0; i < number && i < rows.Count; i++)
            {
                y += rows[i].Height;
            }
            return y;
        }

        private int ColumnLeft(int column)
        {
            int x = 0;
            // Columns past the end stop at the total width, so ColumnLeft(count) is the right edge
            // of the last column.
            for (int i = 0; i < column && i < columnWidths.Count; i++)
            {
                x += columnWidths[i];
            }
            return x;
        }

        private void ScrollTo(int pos)
        {
            // max is how far the content overflows the row area; when everything fits it is 0 and
            // the table cannot scroll. Content of 400 in a 240-high control with origin 40 gives
            // max 200.
            int max = Math.Max(0, RowTop(rows.Count) - (Height - RowsOrigin));
            pos = Math.Max(0, Math.Min(pos, max));
            // Repaints only when the clamped position actually changes, so dragging past either
            // end repaints nothing.
            if (pos != scrollPos)
            {
                scrollPos = pos;
                Invalidate();
            }
        }

        /// <summary>
        /// The rectangle of a cell on the control, merged cells spanning their rows and columns.
        /// </summary>
        private Rectangle CellRect(TableCell cell)
        {
            // A plain cell spans one row and one column. A merged cell uses its spans, cut at the
            // table edge by the Math.Min calls below.
            int rowSpan = 1;
            int colSpan = 1;
            MergedTableCell merged = cell as MergedTableCell;
            if (merged != null)
            {
                rowSpan = merged.RowSpan;
                colSpan = merged.ColumnSpan;
            }
            int top = RowTop(cell.RowNumber);
            int bottom = RowTop(Math.Min(cell.RowNumber + rowSpan, rows.Count));
            int left = ColumnLeft(cell.ColumnNumber);
            int right = ColumnLeft(Math.Min(cell.ColumnNumber + colSpan, columnWidths.Count));
            // Content y moves down by RowsOrigin and up by scrollPos. Row 2 of 40-pixel rows,
            // under a fixed 40-pixel head at scrollPos 30, lands at y 40 + 80 - 30 = 90.
            return new Rectangle(left, RowsOrigin + top - scrollPos, right - left, bottom - top);
        }

        /// <summary>
        /// Scans rows in order and returns the first drawn cell whose rectangle holds the point;
        /// covered cells are skipped, so a tap on a merged area finds the merged cell.
        /// Rectangle.Contains excludes the right and bottom edges, so a shared border line belongs
        /// to the next cell.
        /// </summary>
        private TableCell CellAt(int x, int y)
        {
            foreach (TableRow row in rows)
            {
                foreach (TableCell cell in row)
                {
                    if (cell.MergedBy != null && cell.MergedBy != cell)
                    {
                        continue;
                    }
                    if (CellRect(cell).Contains(x, y))
                    {
                        return cell;
                    }
                }
            }
            return null;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Any press starts a drag; the press Y is stored so the first move scrolls by its
            // distance from it.
            dragging = true;
            dragY = e.Y;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (dragging)
            {
                // Moving the pointer up scrolls forward: going from Y 200 to 170 adds 30 to
                // scrollPos, limited by ScrollTo's clamp.
                ScrollTo(scrollPos + dragY - e.Y);
                dragY = e.Y;
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            dragging = false;
            base.OnMouseUp(e);
        }

        protected override void OnTap(GestureEventArgs e)
        {
            // When forwarding, the tap becomes a Click on the parent, and no cell event or cell
            // click is raised.
            if (IsForwardingClickToParent && Parent != null)
            {
                InvokeOnClick(Parent, EventArgs.Empty);
                return;
            }
            TableCell cell = CellAt(e.X, e.Y);
            // Table subscribers are told before the cell's own click runs.
            if (cell != null && OnTableCellClicked != null)
            {
                OnTableCellClicked(this, cell);
            }
            if (cell != null)
            {
                cell.RaiseClick();
            }
        }

        private void DrawCell(Graphics g, TableCell cell, Rectangle rect, Font font, Pen pen)
        {
            // An empty back colour means the default one. The rectangle is filled first, then
            // outlined with the border pen.
            Color back = cell.BackColor.IsEmpty ? TableCell.DefaultBackColor : cell.BackColor;
            using (SolidBrush brush = new SolidBrush(back))
            {
                g.FillRectangle(brush, rect);
            }
            g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
            Rectangle textRect = rect;
            if (cell.Image != null)
            {
                // An image with no text is centred in the whole cell. With text, the image sits 4
                // pixels from the left at its own width, and the text is centred in the space to
                // its right.
                if (string.IsNullOrEmpty(cell.Text))
                {
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, cell.Image, rect, Alignment.MiddleCenter);
                }
                else
                {
                    Rectangle imageRect = new Rectangle(rect.X + 4, rect.Y, cell.Image.Width, rect.Height);
                    GraphicsHelper.DrawImageWithDefaultColorKey(g, cell.Image, imageRect, Alignment.MiddleCenter);
                    textRect = new Rectangle(imageRect.Right, rect.Y, rect.Right - imageRect.Right, rect.Height);
                }
            }
            if (!string.IsNullOrEmpty(cell.Text))
            {
                // A disabled table draws all cell text in the theme's disabled colour, whatever
                // each cell's own colour is.
                Color fore = !Enabled ? ThemesManager.Theme.DisabledTextClr : (cell.ForeColor.IsEmpty ? TableCell.DefaultForeColor : cell.ForeColor);
                using (StringFormat sf = GraphicsHelper.CreateStringFormat(Alignment.MiddleCenter))
                using (SolidBrush brush = new SolidBrush(fore))
                {
                    // Text too long for its rectangle is cut off with an ellipsis.
                    sf.Trimming = StringTrimming.EllipsisCharacter;
                    // The cell's own font wins over the row font passed in.
                    g.DrawString(cell.Text, cell.Font ?? font, brush, textRect, sf);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Everything is drawn into this bitmap and copied with one DrawImage;
            // OnPaintBackground erases nothing. The 1-pixel minimum avoids a zero size, which
            // Bitmap rejects.
            using (Bitmap bitmap = new Bitmap(Math.Max(Width, 1), Math.Max(Height, 1)))
            {
                using (Graphics g = Graphics.FromImage(bitmap))
                using (Pen pen = new Pen(ThemesManager.Theme.TableCellDefaultBorderClr))
                using (Pen headPen = new Pen(ThemesManager.Theme.TableColumnHeadBorderClr))
                {
                    g.Clear(BackColor);
                    // Rows are drawn before the head, so the head's background fill covers any row
                    // content scrolled under it.
                    foreach (TableRow row in rows)
                    {
                        foreach (TableCell cell in row)
                        {
                            if (cell.MergedBy != null && cell.MergedBy != cell)
                            {
                                continue;
                            }
                            Rectangle rect = CellRect(cell);
                            // Only cells that reach the top of the row area and start above the
                            // control's bottom are drawn.
                            if (rect.Bottom >= RowsOrigin && rect.Top < Height)
                            {
                                DrawCell(g, cell, rect, RowFont, pen);
                            }
                        }
                    }
                    // A head 0 or 1 pixel high is not drawn at all.
                    if (ColumnHeadHeight > 1)
                    {
                        // A fixed head stays at PaddingTop. A scrolling head moves up with
                        // scrollPos and can go above the top, which shrinks the fill height toward
                        // 0.
                        int top = PaddingTop - (ColumnHeadAlwaysVisible ? 0 : scrollPos);
                        using (SolidBrush back = new SolidBrush(BackColor))
                        {
                            // Fills from the control's top to the head's bottom, hiding both the
                            // padding band and any row cells beneath the head.
                            g.FillRectangle(back, 0, 0, Width, Math.Max(0, top + ColumnHeadHeight));
                        }
                        for (int i = 0; i < columnHead.Count; i++)
                        {
                            Rectangle rect = new Rectangle(ColumnLeft(i), top, columnWidths[i], ColumnHeadHeight);
                            g.DrawRectangle(headPen, rect.X, rect.Y, rect.Width, rect.Height);
                            // Head text uses the control's own Font and ForeColor, not RowFont or
                            // cell colours.
                            GraphicsHelper.DrawString(g, columnHead[i].Text, Font, ForeColor, rect, Alignment.MiddleCenter);
                        }
                    }
                }
                e.Graphics.DrawImage(bitmap, 0, 0);
            }
        }

        /// <summary>
        /// Nothing is erased here; OnPaint's bitmap clears and covers the whole control itself.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
