using System.Windows.Forms;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Shows or hides the mouse cursor over the program's windows (hidden on the touch screen).
    /// </summary>
    public static class CursorEx
    {
        private static bool hidden = false;

        public static void Show()
        {
            if (!hidden) return;
            Cursor.Show();
            hidden = false;
        }

        public static void Hide()
        {
            if (hidden) return;
            Cursor.Hide();
            hidden = true;
        }
    }
}
