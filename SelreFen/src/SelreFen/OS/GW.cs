/*
 * Codes for finding a neighbouring window; only HWNDPREV is defined.
 */
namespace SelreFen.OS
{
    public enum GW : uint
    {
        HWNDPREV = 3,
    }
}
