/*
 * Values skip 6 and 7 and must match dwID as received.
 */
namespace SelreFen.OS
{
    /// <summary>
    /// Gesture ids (GESTUREINFO.dwID).
    /// </summary>
    public enum GID : int
    {
        PAN = 4,
        ROTATE = 5,
        SCROLL = 8,
        HOLD = 9,
        SELECT = 10,
        DOUBLESELECT = 11,
        DIRECTMANIPULATION = 12,
    }
}
