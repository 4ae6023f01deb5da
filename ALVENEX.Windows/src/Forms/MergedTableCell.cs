namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A cell that spans RowSpan rows and ColumnSpan columns from its top-left position.
    /// </summary>
    public class MergedTableCell : TableCell
    {
        public MergedTableCell(TableCell first, int rowSpan, int columnSpan)
            : base(first.Row, first.ColumnNumber, first.Text)
        {
            RowSpan = rowSpan;
            ColumnSpan = columnSpan;
            Image = first.Image;
            Font = first.Font;
            ForeColor = first.ForeColor;
            BackColor = first.BackColor;
        }

        public int RowSpan { get; private set; }
        public int ColumnSpan { get; private set; }
    }
}
