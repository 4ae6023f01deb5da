/*
 * Stops the service behind the SBT0: device with IOCTL_SERVICE_STOP. If that first stop fails, it
 * starts the service, waits half a second, tries the stop again and logs both results. Returns
 * whether a stop succeeded, or false without any IOCTL if the device cannot be opened.
 */
using System;
using SelreFen.Comm;
using SelreFen.IO.Log;
using SelreFen.OS;
using SelreFen.OS.IO;
using System.Threading;
using System.IO;

namespace ALVENEX.Core.Utils
{
    public class SystemServices
    {
        public static bool StopBluetoothService()
        {
            bool bRet = false;

            IntPtr pHandle = SelreFen.OS.Native.CreateFile("SBT0:", (uint)FileAccess.ReadWrite,
                0, 0, (uint)FileMode.Open, 0, 0);
            if (pHandle == Native.INVALID_HANDLE_VALUE)
                return false;

            if (!SelreFen.OS.Native.DeviceIoControl(pHandle, IOCtrl.IOCTL_SERVICE_STOP, IntPtr.Zero, 0, IntPtr.Zero, 0, IntPtr.Zero, IntPtr.Zero))
            {
                // The start result is only logged; bRet depends solely on the second stop.
                bool ret_Start = SelreFen.OS.Native.DeviceIoControl(pHandle, IOCtrl.IOCTL_SERVICE_START, IntPtr.Zero, 0, IntPtr.Zero, 0, IntPtr.Zero, IntPtr.Zero);
                Thread.Sleep(500);
                bRet = SelreFen.OS.Native.DeviceIoControl(pHandle, IOCtrl.IOCTL_SERVICE_STOP, IntPtr.Zero, 0, IntPtr.Zero, 0, IntPtr.Zero, IntPtr.Zero);

                LogHelper.WriteInfo(typeof(SystemServices), string.Format("ret_Start: {0} ; ret_Stop: {1}", ret_Start, bRet));
            }
            else
            {
                bRet = true;
            }

            uint err = SelreFen.OS.Native.GetLastError();

            // The handle is closed whether or not a stop succeeded.
            SelreFen.OS.Native.CloseHandle(pHandle);

            return bRet;
        }
    }
}
