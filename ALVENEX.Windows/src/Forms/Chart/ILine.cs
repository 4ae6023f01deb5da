/*
 * Contract for a chart line that is named, drawn with a Pen, and fed DataPoint values.
 */
using System.Drawing;

namespace ALVENEX.Windows.Forms.Chart
{
    public interface ILine
    {
        string Name { get; set; }
        string Legend { get; set; }
        Pen Pen { get; set; }
        LineStyle Style { get; }
        void Add(DataPoint point);
        double Value { get; set; }
    }

}
