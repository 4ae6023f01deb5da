using System;
using System.Windows.Forms;

namespace SelreFen.OS
{
    /// <summary>
    /// Runs code on the thread that owns a control, from any thread.
    /// </summary>
    public static class UIHelper
    {
        public static void UIThread(this Control control, UIThreadDelegate code)
        {
            UIThread(control, code, null);
        }

        /// <summary>
        /// When the control is already gone, the second delegate runs instead (callers detach their
        /// handlers there).
        /// </summary>
        public static void UIThread(this Control control, UIThreadDelegate code, UIThreadDelegate disposedCode)
        {
            if (control == null || control.IsDisposed || control.Disposing)
            {
                if (disposedCode != null) disposedCode();
                return;
            }
            if (control.InvokeRequired)
                control.Invoke(code);
            else
                code();
        }

        /// <summary>
        /// As UIThread, but a control disposed or without a window by the time the call arrives is
        /// skipped instead of throwing.
        /// </summary>
        public static void UIThreadSafe(this Control control, UIThreadDelegate code)
        {
            try
            {
                UIThread(control, code, null);
            }
            catch (ObjectDisposedException)
            {
            }
            catch (InvalidOperationException)
            {
                if (control != null && control.IsHandleCreated && !control.IsDisposed) throw;
            }
        }
    }
}
