using System.Windows.Forms;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Base for buttons; it adds nothing to ucBaseControl.
    /// </summary>
    public class ucBaseButton : ucBaseControl
    {
        public ucBaseButton()
        {
        }
    }
}
