namespace SelreFen.OS
{
    /// <summary>
    /// Gesture flags (GESTUREINFO.dwFlags).
    /// </summary>
    public enum GF : int
    {
        BEGIN = 1,
        INERTIA = 2,
        END = 4,
    }
}
