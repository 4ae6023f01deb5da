/*
 * Controls display brightness through a driver handle opened by the static constructor. Raw values
 * are read and written with DeviceIoControl as 4-byte unsigned integers. The public percent
 * methods map 0 to 100 linearly onto the raw range from BACKLIGHT_MIN to BACKLIGTH_MAX. Every read
 * or write first checks the handle, so after a failed open, reads return 0 and writes return
 * false.
 */
namespace ALVENEX.Core.Platform
{
    using System;

    using SelreFen.OS;

    /// <summary>
    /// 设置背光亮度
    /// </summary>
    public static class BackLight
    {
        const string BACKLIGHTNAME = "BKL1:";
        const uint CTRL_CODE_READ = 2;
        const uint CTRL_CODE_WRITE = 1;

        public const int BACKLIGHT_MIN = 200;
        public const int BACKLIGTH_MAX = 4095;

        static IntPtr g_hBackLight = IntPtr.Zero;
        private static bool IsHandleValid
        {
            get
            {
                return (g_hBackLight != IntPtr.Zero) && (g_hBackLight != Native.INVALID_HANDLE_VALUE);
            }
        }


        static BackLight()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes the back light.
        /// </summary>
        public static bool Initialize()
        {
            // The handle is opened only while the field is zero; a failed open stores
            // INVALID_HANDLE_VALUE, which later calls do not retry until Unitialize resets the
            // field.
            if (g_hBackLight == IntPtr.Zero)
                g_hBackLight = Native.CreateFile(BACKLIGHTNAME, Native.GENERIC_READ | Native.GENERIC_WRITE, 0, 0, Native.OPEN_EXISTING, 0, 0);
            return IsHandleValid;
        }

        /// <summary>
        /// 释放非托管资源
        /// </summary>
        public static void Unitialize()
        {
            if (g_hBackLight != IntPtr.Zero)
            {
                Native.CloseHandle(g_hBackLight);
                g_hBackLight = IntPtr.Zero;
            }
        }

        /// <summary>
        /// 获取当前背光亮度，以百分比方式返回，开始是通过实际电流计算背光百分比值，
        /// 目前是通过设置背光的最大背光百分比值进行换算
        /// </summary>
        public static uint GetBackLightPercent()
        {
            uint rawValue = GetBackLightRawValue();
            // Raw values below the minimum, including the 0 returned on a failed read, report 0%.
            if (rawValue < (uint)BACKLIGHT_MIN)
                return 0;
            // Inverse of the set mapping with integer division: raw 2147 gives 1947 * 100 / 3895 =
            // 49, so 50% set and read back shows 49%, and raw values above the maximum are capped
            // at 100.
            uint percentValue = (rawValue - (uint)BACKLIGHT_MIN) * 100 / (uint)(BACKLIGTH_MAX - BACKLIGHT_MIN);
            return percentValue > 100 ? 100 : percentValue;
        }

        /// <summary>
        /// 获取当前背光亮度原始值，原始值是背光控制器的电流值，
        /// </summary>
        private static uint GetBackLightRawValue()
        {
            byte[] dataIn = new byte[sizeof(uint)];
            int dwBytesRead = 0;
            if (IsHandleValid && Native.DeviceIoControl(g_hBackLight, CTRL_CODE_READ, IntPtr.Zero, 0,
                dataIn, dataIn.Length, ref dwBytesRead, IntPtr.Zero))
            {
                return BitConverter.ToUInt32(dataIn, 0);
            }
            return 0;
        }

        /// <summary>
        /// 设置背光亮度，以百分比方式设置，开始是通过设置实际电流计算背光百分比值，
        /// 目前是通过设置背光的最大背光百分比值进行换算
        /// </summary>
        public static bool SetBackLightPercent(uint percentValue)
        {
            // 50% gives 50 * 3895 / 100 + 200 = 2147; a percent above 100 overshoots the maximum
            // and is clamped by SetBackLightRawValue, so 150% writes 4095.
            uint bkLightValue = percentValue * (uint)(BACKLIGTH_MAX - BACKLIGHT_MIN) / 100 + (uint)(BACKLIGHT_MIN);
            return SetBackLightRawValue(bkLightValue);
        }

        /// <summary>
        /// 设置背光亮度控制器里的原始值
        /// </summary>
        private static bool SetBackLightRawValue(uint backLightValue)
        {
            // Clamps to BACKLIGTH_MAX before converting to bytes; the write returns false when the
            // handle is invalid or the control call fails.
            byte[] dataOut = BitConverter.GetBytes(backLightValue > BACKLIGTH_MAX ? BACKLIGTH_MAX : backLightValue);
            return IsHandleValid && Native.DeviceIoControl(g_hBackLight, CTRL_CODE_WRITE, dataOut, dataOut.Length,
                null, 0, IntPtr.Zero, IntPtr.Zero);
        }
    }
}
