/*
 * Holds one chart line: a name, a pen, a style fixed at construction, and either a growing list of
 * points or a single value for a horizontal line. Add appends a point and makes Value follow the
 * newest point's Y.
 */
using System.Collections.Generic;
using System.Drawing;

namespace ALVENEX.Windows.Forms.Chart
{
    /// <summary>
    /// A line through points (Style None), or a horizontal split line at Value.
    /// </summary>
    public class CurveLine : ILine
    {
        private readonly LineStyle style;

        public CurveLine(string name, Pen pen, LineStyle style)
        {
            Name = name;
            Pen = pen;
            this.style = style;
            Points = new List<DataPoint>();
        }

        public string Name { get; set; }
        public string Legend { get; set; }
        public Pen Pen { get; set; }
        public LineStyle Style { get { return style; } }
        public double Value { get; set; }
        public List<DataPoint> Points { get; private set; }

        public void Add(DataPoint point)
        {
            Points.Add(point);
            // For point curves Value therefore holds the last Y added. Horizontal lines have Value
            // set directly instead.
            Value = point.Y;
        }
    }
}
