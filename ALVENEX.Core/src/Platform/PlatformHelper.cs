/*
 * Gives access to device-level actions: a hardware reboot through a HAL I/O control, the Explorer
 * Show flag in the local-machine registry, and four ADC inputs scaled from base voltage and
 * formatted with one decimal.
 */
using System;
using ALVENEX.Core.Settings;
using SelreFen.OS;
using SelreFen.OS.IO;
using Microsoft.Win32;
using SelreFen.Conversion;

namespace ALVENEX.Core.Platform
{
    public static class PlatformHelper
    {
        /// <summary>
        /// Computed once from the HAL device type, function 15, buffered method and any access,
        /// then reused by every ReBoot call.
        /// </summary>
        static readonly uint IOCTL_HAL_REBOOT = IOCtrl.CTL_CODE(IODevice.FILE_DEVICE_HAL, 15, IOMethod.METHOD_BUFFERED, IOFileAccess.FILE_ANY_ACCESS);

        public static bool ReBoot()
        {
            // Passes no input or output buffers and returns KernelIoControl's own result.
            return Native.KernelIoControl(IOCTL_HAL_REBOOT, IntPtr.Zero, 0, null, 0, IntPtr.Zero);
        }

        public static bool ExplorerShowable
        {
            get
            {
                // Defaults to true when the Explorer key or its Show value is missing, and any
                // non-zero value also counts as shown. The value is cast to int, so a non-DWORD
                // value throws.
                bool result = true;
                RegistryKey key = Registry.LocalMachine.OpenSubKey("Explorer", true);
                if (key != null)
                {
                    object value = key.GetValue("Show");
                    if (value != null)
                        result = ((int)value) != 0;

                    key.Close();
                }
                return result;
            }
            set
            {
                // If the key does not exist the setter does nothing; it never creates the key.
                RegistryKey key = Registry.LocalMachine.OpenSubKey("Explorer", true);
                if (key != null)
                {
                    key.SetValue("Show", value ? 1 : 0);
                    key.Close();
                }
            }
        }

        #region ADC
        public static float ADCChannel0Voltage
        {
            // Each channel multiplies the base voltage by a fixed ratio; here a base of 0.6 gives
            // 0.6 × 1300 / 300 = 2.6.
            get { return ADCNative.GetBaseVoltage(0) * 1300f / 300f; }
        }

        public static string ADCChannel0VoltageText
        {
            get { return TextConverter.Format(ADCChannel0Voltage, 1, false); }
        }

        public static float ADCChannel1Voltage
        {
            get { return ADCNative.GetBaseVoltage(1) * 1040.2f / 40.2f; }
        }

        public static string ADCChannel1VoltageText
        {
            get { return TextConverter.Format(ADCChannel1Voltage, 1, false); }
        }

        public static float ADCChannel2Voltage
        {
            get { return ADCNative.GetBaseVoltage(2) * 1051f / 51f; }
        }

        public static string ADCChannel2VoltageText
        {
            get { return TextConverter.Format(ADCChannel2Voltage, 1, false); }
        }

        public static float ADCChannel3Voltage
        {
            get { return ADCNative.GetBaseVoltage(3) * 1200f / 200f; }
        }

        public static string ADCChannel3VoltageText
        {
            get { return TextConverter.Format(ADCChannel3Voltage, 1, false); }
        }

        #endregion
    }
}
