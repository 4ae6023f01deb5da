using System.Windows.Forms;
using SelreFen.OS;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Base of the composite controls; a locked one ignores touches while the screen locker is on.
    /// </summary>
    public class ucUserControl : UserControl
    {
        public static readonly bool IsDesignMode = Utility.IsDesignTime;

        private bool locked;

        public ucUserControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public bool Locked
        {
            get { return locked; }
            set { locked = value; }
        }
    }
}
