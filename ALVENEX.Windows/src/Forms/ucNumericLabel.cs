using System.Drawing;
using ALVENEX.Resources;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// A label for a reading: large digits, right aligned, in the numeric label colours.
    /// </summary>
    public class ucNumericLabel : ucLabel
    {
        public ucNumericLabel()
        {
            Font = new Font("Arial", 28f, FontStyle.Bold);
            ForeColor = ThemesManager.Theme.NumericLabelForeClr;
            BackColor = ThemesManager.Theme.NumericLabelBackClr;
            Alignment = Alignment.MiddleRight;
        }
    }
}
