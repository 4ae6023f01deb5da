/*
 * Transfer methods for IOCtrl.CTL_CODE, placed unshifted in the lowest bits.
 */
namespace SelreFen.OS.IO
{
    public enum IOMethod : uint
    {
        METHOD_BUFFERED = 0,
    }
}
