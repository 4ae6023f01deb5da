using System.Drawing;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// The line between two items of a menu.
    /// </summary>
    public class ucMenuSeparateLine : ucLine
    {
        public ucMenuSeparateLine()
        {
            Size = new Size(100, 2);
        }

        protected override Color LineColor
        {
            get { return ThemesManager.Theme.MenuSeparateLineClr; }
        }
    }
}
