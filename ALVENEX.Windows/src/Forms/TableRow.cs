namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A row of a ucTable: its cells, its number in the table, its height, and what the caller
    /// keeps with it (Flag, BindingObject).
    /// </summary>
    public class TableRow : TableCellCollection<TableCell>
    {
        public TableRow(int number, int height)
        {
            Number = number;
            Height = height;
        }

        public int Number { get; internal set; }
        public int Height { get; set; }
        public int Flag { get; set; }
        public object BindingObject { get; set; }
    }
}
