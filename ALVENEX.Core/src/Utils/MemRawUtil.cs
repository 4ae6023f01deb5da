/*
 * Switches hardware lines by writing 32-bit values to fixed register addresses through a raw
 * memory stream driver. Each EnableGPIO call registers and activates the driver, opens its RAW1:
 * device, writes the value and reads it back to confirm. It then closes the file and deactivates
 * the driver, so no handle survives between calls. The wrapper methods choose the register
 * addresses, and any failing step comes back as false rather than an exception.
 */
using System;
using System.Text;
using System.IO;

using Microsoft.Win32;
using SelreFen.OS;

namespace ALVENEX.Core.Utils
{
    /// <summary>
    /// 工具
    /// </summary>
    public static class MemRawUtil
    {
        /// <summary>
        /// ES立杆供电
        /// </summary>
        private const uint REGISTER_GPIO3_17 = 0x44E1099C;

        /// <summary>
        /// 3.3V供电
        /// </summary>
        private const uint REGISTER_GPIO0_13 = 0x44E1097C;

        /// <summary>
        /// 蓝牙使能
        /// </summary>
        private const uint REGISTER_GPIO0_12 = 0x44E10978;

        static MemRawUtil()
        {
        }

        /// <summary>
        /// 开关ES芯片
        /// </summary>
        /// <param name="enable"></param>
        public static bool EnableGPIO3_17(bool enable)
        {
            return EnableGPIO(REGISTER_GPIO3_17, enable);
        }

        /// <summary>
        /// 打开或关闭蓝牙电源
        /// </summary>
        /// <param name="enable"></param>
        public static bool EnableBluetootGPIO(bool enable)
        {
            // The && short-circuits: if the first register cannot be set, the second is left alone
            // and false is returned.
            return EnableGPIO(REGISTER_GPIO0_12, enable) && EnableGPIO(REGISTER_GPIO0_13, enable);
        }

        /// <summary>
        /// 打开或关闭电源
        /// </summary>
        /// <param name="register"></param>
        /// <param name="enable"></param>
        public static bool EnableGPIO(uint register, bool enable)
        {
            bool enableSuccess = false;
            // The driver is loaded on each call and released in the finally block below.
            IntPtr deviceHandle = LoadMemRawDriver(Utility.StartupPath);
            if (deviceHandle != IntPtr.Zero && deviceHandle != System.IntPtr.Zero)
            {
                IntPtr hFile = IntPtr.Zero;
                try
                {
                    // Open raw file.
                    hFile = OpenFile(deviceHandle);
                    if (hFile != System.IntPtr.Zero)
                    {
                        uint v;
                        // Set voltage.
                        uint voltage = (uint)(enable ? 0x37 : 0x30);
                        // Success is decided by the read-back below, not by this call's return
                        // value.
                        Write(hFile, register, voltage);

                        // Read value.
                        if (Read(hFile, register, out v) && v == voltage)
                            enableSuccess = true;
                    }
                }
                catch
                {
                }
                finally
                {
                    // Runs on every exit once the driver is active, including after a swallowed
                    // exception, so the file handle and driver are released.
                    if (hFile != IntPtr.Zero) Native.CloseHandle(hFile);
                    Native.DeactivateDevice(deviceHandle);
                }
            }
            return enableSuccess;
        }

        /// <summary>
        /// 加载内存驱动
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private static IntPtr LoadMemRawDriver(string path)
        {
            IntPtr deviceHandle = IntPtr.Zero;
            string deviceKey = @"MEMRAW";
            string dllKey = String.Format(@"{0}\memraw.dll", path);

            // Without memraw.dll in the given folder, nothing is registered and IntPtr.Zero is
            // returned, which EnableGPIO treats as failure.
            if (File.Exists(dllKey) == false)
                return deviceHandle;

            // 加载raw驱动
            RegistryKey rk = Registry.LocalMachine.CreateSubKey(deviceKey);
            // Prefix RAW with Index 1 makes the activated driver show up under the device name
            // RAW1:, which OpenFile opens.
            rk.SetValue("Prefix", "RAW");
            rk.SetValue("Index", 1);
            rk.SetValue("DLL", dllKey);

            Native.RegFlushKey(Native.HKEY_LOCAL_MACHINE);
            // The registry entries are needed only during activation. Once ActivateDeviceEx
            // returns, the DLL value and the key are removed and the registry flushed, whether or
            // not activation succeeded.
            deviceHandle = Native.ActivateDeviceEx(deviceKey, IntPtr.Zero, 0, IntPtr.Zero);

            rk.DeleteValue("DLL");
            rk.Close();
            Registry.LocalMachine.DeleteSubKey(deviceKey);

            Native.RegFlushKey(Native.HKEY_LOCAL_MACHINE);

            return deviceHandle;
        }

        /// <summary>
        /// 打开内存句柄
        /// </summary>
        /// <param name="deviceHandle"></param>
        /// <returns></returns>
        private static IntPtr OpenFile(IntPtr deviceHandle)
        {
            // Open raw file.
            return (deviceHandle != Native.INVALID_HANDLE_VALUE && deviceHandle != System.IntPtr.Zero)
                ? Native.CreateFile("RAW1:", 0x80000000 | 0x40000000, 0, 0, Native.OPEN_EXISTING, 0, 0)
                : System.IntPtr.Zero;
        }

        /// <summary>
        /// 读取内存
        /// </summary>
        /// <param name="hFile"></param>
        /// <param name="address"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool Read(IntPtr hFile, uint address, out uint value)
        {
            value = 0;
            try
            {
                byte[] bytes = new byte[16];
                int readCount = 0;
                if (hFile != System.IntPtr.Zero)
                {
                    // Seeks to the register address, reads exactly four bytes and converts them
                    // with BitConverter in the machine's byte order. A short read or any exception
                    // returns false with value 0.
                    int position = Native.SetFilePointer(hFile, (int)address, 0, SeekOrigin.Begin);
                    if (Native.ReadFile(hFile, bytes, 4, ref readCount, System.IntPtr.Zero) && readCount == 4)
                    {
                        value = BitConverter.ToUInt32(bytes, 0);
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// 写入内存
        /// </summary>
        /// <param name="hFile"></param>
        /// <param name="address"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool Write(IntPtr hFile, uint address, uint value)
        {
            try
            {
                // The bytes come from BitConverter in machine byte order, matching how Read
                // decodes them. All four must be written for true.
                byte[] data = BitConverter.GetBytes(value);
                int writeCount = 0;
                if (hFile != System.IntPtr.Zero)
                {
                    int position = Native.SetFilePointer(hFile, (int)address, 0, SeekOrigin.Begin);
                    if (Native.WriteFile(hFile, data, 4, ref writeCount, System.IntPtr.Zero) && writeCount == 4)
                    {
                        return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }
    }
}
