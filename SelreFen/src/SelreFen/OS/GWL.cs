/*
 * Window-data index codes; the negative WNDPROC selects the window procedure.
 */
namespace SelreFen.OS
{
    public enum GWL : int
    {
        WNDPROC = -4,
    }
}
