namespace ALVENEX.Windows.Forms.Chart
{
    /// <summary>
    /// A point of a chart line, in axis values.
    /// </summary>
    public struct DataPoint
    {
        public DataPoint(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X;
        public double Y;
    }
}
