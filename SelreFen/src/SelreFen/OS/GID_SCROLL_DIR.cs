namespace SelreFen.OS
{
    /// <summary>
    /// Direction of a scroll (flick) gesture.
    /// </summary>
    public enum GID_SCROLL_DIR : int
    {
        UP = 0,
        DOWN = 1,
        LEFT = 2,
        RIGHT = 3,
    }
}
