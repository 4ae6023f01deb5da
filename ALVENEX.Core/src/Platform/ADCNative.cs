/*
 * Reads analog inputs through a device driver that the static constructor opens once. Each read
 * sends a control code for one channel and scales the raw count to volts. A lock keeps reads from
 * running at the same time.
 */
using System;
using SelreFen.OS;

namespace ALVENEX.Core.Platform
{
    static class ADCNative
    {
        private const string ADC_DEVICE_NAME = "ADC1:";
        private const uint CTRL_CODE_READ = 1;
        private static IntPtr g_hADC = IntPtr.Zero;
        private static object syncObject = new object();

        private static bool IsHandleValid
        {
            // Covers both a handle that was never opened and a failed open result.
            get { return g_hADC != IntPtr.Zero && g_hADC != Native.INVALID_HANDLE_VALUE; }
        }

        static ADCNative()
        {
            Initialize();
        }

        /// <summary>
        /// 打开硬件设备,获取设备句柄
        /// 如果打开句柄失败,返回失败;如果句柄已存在,直接返回成功
        /// </summary>
        /// <returns>bool 成功:true,失败:false</returns>
        private static bool Initialize()
        {
            // Opens the device only when no handle is held; the handle is kept and is not closed
            // anywhere in this class.
            if (g_hADC == IntPtr.Zero)
                g_hADC = Native.CreateFile(ADC_DEVICE_NAME, Native.GENERIC_READ | Native.GENERIC_WRITE, 0, 0, Native.OPEN_EXISTING, 0, 0);
            return IsHandleValid;
        }

        /// <summary>
        /// 根据AD的Channel读取从AD读取值
        /// </summary>
        /// <param name="channel">AD通道</param>
        /// <returns>AD读上来的值,读值失败返回-1</returns>
        private static int ReadAD(int channel)
        {
            // The channel is sent as 4 bytes in machine byte order, and the driver writes a 4-byte
            // integer back.
            byte[] input = BitConverter.GetBytes(channel);
            byte[] output = new byte[4];
            int outlen = 0;
            if (IsHandleValid)
            {
                // A nonzero result means success. A failed call or an invalid handle both give -1.
                if (Native.DeviceIoControl(g_hADC, CTRL_CODE_READ, input, input.Length, output, output.Length, ref outlen, IntPtr.Zero) != 0)
                {
                    return BitConverter.ToInt32(output, 0);
                }
            }
            return -1;
        }

        /// <summary>
        /// 根据通道读取AD上来的电压值
        /// </summary>
        /// <param name="channel">AD通道</param>
        /// <returns>电压值</returns>
        public static float GetBaseVoltage(int channel)
        {
            lock(syncObject)
            {
                //The AD input voltage min is 0V,max is 1.8v,所以浮点数总认为最大值是1.8
                int value;
                // A raw 4095 maps to 1.8 V and 2048 to about 0.9002 V. A failed read returns 0,
                // the same as a real 0 V reading.
                if ((value = ReadAD(channel)) != -1)
                    return value * 1.8f / 4095.0f;
                return 0;
            }
        }
    }
}
