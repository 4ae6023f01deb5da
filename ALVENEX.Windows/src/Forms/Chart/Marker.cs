using System.Drawing;

namespace ALVENEX.Windows.Forms.Chart
{
    /// <summary>
    /// A mark at a point of a chart, in axis values.
    /// </summary>
    public class Marker
    {
        public Marker(double x, double y, MarkerStyle style, Color color)
        {
            X = x;
            Y = y;
            Style = style;
            Color = color;
        }

        public double X { get; set; }
        public double Y { get; set; }
        public MarkerStyle Style { get; set; }
        public Color Color { get; set; }
    }
}
