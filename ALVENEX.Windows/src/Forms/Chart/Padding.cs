namespace ALVENEX.Windows.Forms.Chart
{
    /// <summary>
    /// The space between a chart's edges and its plot area, where the axis labels go.
    /// </summary>
    public class Padding
    {
        public Padding(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }
}
