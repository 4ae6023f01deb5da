using System;

namespace SelreFen.OS.IO
{
    /// <summary>
    /// Builds Windows CE device I/O control codes the way winioctl.h's CTL_CODE macro does.
    /// </summary>
    public static class IOCtrl
    {
        public static uint CTL_CODE(IODevice deviceType, int function, IOMethod method, IOFileAccess access)
        {
            return ((uint)deviceType << 16) | ((uint)access << 14) | ((uint)function << 2) | (uint)method;
        }

        public static readonly uint IOCTL_SERVICE_START = CTL_CODE(IODevice.FILE_DEVICE_SERVICE, 1, IOMethod.METHOD_BUFFERED, IOFileAccess.FILE_ANY_ACCESS);
        public static readonly uint IOCTL_SERVICE_STOP = CTL_CODE(IODevice.FILE_DEVICE_SERVICE, 2, IOMethod.METHOD_BUFFERED, IOFileAccess.FILE_ANY_ACCESS);
    }
}
