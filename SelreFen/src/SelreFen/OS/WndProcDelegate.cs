/*
 * A window-procedure callback: window handle, message, two message parameters and a pointer-sized
 * result.
 */
using System;

namespace SelreFen.OS
{
    public delegate IntPtr WndProcDelegate(IntPtr hWnd, WM msg, IntPtr wParam, IntPtr lParam);
}
