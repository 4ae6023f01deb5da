/*
 * Device types for IOCtrl.CTL_CODE, which shifts them left 16 bits.
 */
namespace SelreFen.OS.IO
{
    public enum IODevice : uint
    {
        DEVICE_OEM_BASE = 0x100,
        FILE_DEVICE_HAL = 0x101,
        FILE_DEVICE_SERVICE = 0x104,
    }
}
