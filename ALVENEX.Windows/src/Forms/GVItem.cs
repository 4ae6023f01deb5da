using System.Drawing;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// One cell of a ucGridView: its text, selection, the object it stands for and where it lies
    /// in the grid's frame.
    /// </summary>
    public class GVItem
    {
        public GVItem(string text, bool selected, object bindingContext, Rectangle rect)
        {
            Text = text;
            Selected = selected;
            BindingContext = bindingContext;
            Rect = rect;
        }

        public string Text { get; set; }
        public bool Selected { get; set; }
        public object BindingContext { get; set; }
        public Rectangle Rect { get; set; }
    }
}
