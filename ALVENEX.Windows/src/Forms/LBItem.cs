using System.Drawing;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// One row of a ucListBox: the object it shows, where it is drawn, and the fonts, brush and
    /// tail image it is drawn with.
    /// </summary>
    public class LBItem
    {
        public LBItem(object bindingContext, Rectangle rect, Font textFont, Font secondTextFont, Brush textBrush)
        {
            BindingContext = bindingContext;
            Rect = rect;
            TextFont = textFont;
            SecondTextFont = secondTextFont;
            TextBrush = textBrush;
        }

        public object BindingContext { get; set; }
        public Rectangle Rect { get; set; }
        public Font TextFont { get; set; }
        public Font SecondTextFont { get; set; }
        public Brush TextBrush { get; set; }
        public Image TailImage { get; set; }
        public object Tag { get; set; }
    }
}
