namespace SelreFen.OS
{
    /// <summary>
    /// Window messages the program sends and handles. RELAYOUT_MDICLIENT_NOTIFY is the program's own:
    /// a child view tells its parent form (wParam: the child's window, lParam: its count of sub windows).
    /// </summary>
    public enum WM : uint
    {
        DESTROY = 0x0002,
        WM_SETREDRAW = 0x000B,
        WM_PAINT = 0x000F,
        CLOSE = 0x0010,
        COPYDATA = 0x004A,
        GESTURE = 0x0119,
        LBUTTONDOWN = 0x0201,
        LBUTTONUP = 0x0202,
        LBUTTONDBLCLK = 0x0203,
        APP = 0x8000,
        RELAYOUT_MDICLIENT_NOTIFY = 0x8001,
    }
}
