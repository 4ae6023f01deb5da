using System;
using SelreFen.OS;
using SelreFen.OS.Platform;

namespace ALVENEX.Core.Platform
{
    /// <summary>
    /// 通用GPIO 管理类
    /// </summary>
    public class AM335xGPIO : IGPIO
    {
        /// <summary>
        /// GPIO 设备的句柄
        /// </summary>
        static private IntPtr GpioHandle = IntPtr.Zero;

        /// <summary>
        /// 初始化 GPIO 设备
        /// </summary>
        /// <returns></returns>
        public bool Initialize()
        {
            // Any handle still open from an earlier call is closed first, so calling Initialize
            // again reopens the device instead of leaking a handle.
            if (!GpioHandle.IsInvalidHandle())
            {
                GPIONative.GPIOClose(GpioHandle);
                GpioHandle = IntPtr.Zero;
            }

            // Success depends only on whether the open call returns a usable handle.
            GpioHandle = GPIONative.GPIOOpen();
            return (!GpioHandle.IsInvalidHandle());
        }

        /// <summary>
        /// 卸载 GPIO 设备
        /// </summary>
        /// <returns></returns>
        public bool UnInitialize()
        {
            // Closing is skipped when no valid handle is held, so calling this twice is harmless
            // and always returns true.
            if (!GpioHandle.IsInvalidHandle())
            {
                GPIONative.GPIOClose(GpioHandle);
                GpioHandle = IntPtr.Zero;
            }

            return true;
        }

        /// <summary>
        /// 设置指定 GPIO 的工作模式
        /// </summary>
        /// <param name="pinNumber">Pin 编号</param>
        /// <param name="dir">I/O 模式</param>
        /// <returns></returns>
        public bool SetIOMode(int pinNumber, GPIOMode dir)
        {
            // Without an open handle the pin is left untouched and false is returned; call
            // Initialize first.
            if (GpioHandle.IsInvalidHandle()) return false;

            GPIONative.GPIOSetMode(GpioHandle, pinNumber, (int)dir);
            return true;
        }

        /// <summary>
        /// 获取指定 GPIO 的工作模式
        /// </summary>
        /// <param name="pinNumber">Pin 编号</param>
        /// <returns></returns>
        public GPIOMode GetIOMode(int pinNumber)
        {
            // Unknow signals that the device is not open, not a real pin mode.
            if (GpioHandle.IsInvalidHandle()) return GPIOMode.Unknow;

            return (GPIOMode)GPIONative.GPIOGetMode(GpioHandle, pinNumber);
        }

        /// <summary>
        /// 设置指定 GPIO 管脚的电平
        /// </summary>
        /// <param name="pinNumber">Pin 编号</param>
        /// <param name="level">管脚电平</param>
        /// <returns></returns>
        public bool SetLevel(int pinNumber, GPIOLevel level)
        {
            // Any level other than HIGH clears the pin, including Unknow.
            if (GpioHandle.IsInvalidHandle()) return false;

            if (level == GPIOLevel.HIGH)
                GPIONative.GPIOSetBit(GpioHandle, pinNumber);
            else
                GPIONative.GPIOClrBit(GpioHandle, pinNumber);
            return true;
        }

        /// <summary>
        /// 获取指定 GPIO 的电平
        /// </summary>
        /// <param name="pinNumber">Pin 编号</param>
        /// <returns></returns>
        public GPIOLevel GetLevel(int pinNumber)
        {
            // Unknow here means the device is not open; otherwise the raw bit is cast to the level
            // type.
            if (GpioHandle.IsInvalidHandle()) return GPIOLevel.Unknow;
            return (GPIOLevel)GPIONative.GPIOGetBit(GpioHandle, pinNumber);
        }
    } //====class end ====
}
