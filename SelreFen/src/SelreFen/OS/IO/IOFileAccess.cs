/*
 * Access values for IOCtrl.CTL_CODE, shifted left 14 bits; zero adds no bits.
 */
namespace SelreFen.OS.IO
{
    public enum IOFileAccess : uint
    {
        FILE_ANY_ACCESS = 0,
    }
}
