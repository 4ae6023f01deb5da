using System;
using System.Drawing;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A cell of a ucTable. An empty ForeColor or BackColor draws in the default colours; a cell
    /// covered by a merged cell is not drawn.
    /// </summary>
    public class TableCell
    {
        public TableCell(TableRow row, int columnNumber, string text)
        {
            Row = row;
            ColumnNumber = columnNumber;
            Text = text;
        }

        public static Color DefaultForeColor { get { return ThemesManager.Theme.TableCellDafaultForeClr; } }
        public static Color DefaultBackColor { get { return ThemesManager.Theme.TableCellDafaultBackClr; } }
        public static Color ActiveForeColor { get { return ThemesManager.Theme.TableCellActivedForeClr; } }
        public static Color ActiveBackColor { get { return ThemesManager.Theme.TableCellActivedBackClr; } }

        public TableRow Row { get; private set; }
        public int RowNumber { get { return Row == null ? -1 : Row.Number; } }
        public int ColumnNumber { get; private set; }
        public string Text { get; set; }
        public Image Image { get; set; }
        public Font Font { get; set; }
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }

        /// <summary>
        /// The merged cell that covers this one, or null.
        /// </summary>
        public MergedTableCell MergedBy { get; set; }

        /// <summary>
        /// Raised with the cell as sender when its table is tapped on it.
        /// </summary>
        public event EventHandler OnTableCellClick;

        /// <summary>
        /// Whether a handler waits for a tap on the cell.
        /// </summary>
        public bool IsOnTableCellClickNotNull
        {
            get { return OnTableCellClick != null; }
        }

        internal void RaiseClick()
        {
            if (OnTableCellClick != null)
            {
                OnTableCellClick(this, EventArgs.Empty);
            }
        }
    }
}
