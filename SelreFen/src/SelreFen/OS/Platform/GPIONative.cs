/*
 * Every pin call first checks, through Native.HandleTarget, that the handle maps to a CEDevice,
 * and only then forwards to CEGpio. GPIOOpen opens the device by name with read and write access,
 * and GPIOClose releases the handle. With a handle that maps to no device, the setters do nothing
 * and both getters return -1, so -1 means "no device" rather than a pin value.
 */
using System;
using WindowsCE;

namespace SelreFen.OS.Platform
{
    /// <summary>
    /// The GPIO driver calls (the GIO1: stream device). The pins are the WindowsCE stand-in's, which keeps
    /// the mode and level each call sets.
    /// </summary>
    public static class GPIONative
    {
        private const string DeviceName = "GIO1:";

        public static IntPtr GPIOOpen()
        {
            return Native.CreateFile(DeviceName, Native.GENERIC_READ | Native.GENERIC_WRITE, 0, 0, Native.OPEN_EXISTING, 0, 0);
        }

        public static void GPIOClose(IntPtr handle)
        {
            Native.CloseHandle(handle);
        }

        private static bool IsOpen(IntPtr handle)
        {
            return Native.HandleTarget<CEDevice>(handle) != null;
        }

        public static void GPIOSetMode(IntPtr handle, int pin, int mode)
        {
            if (IsOpen(handle)) CEGpio.SetMode(pin, mode);
        }

        public static int GPIOGetMode(IntPtr handle, int pin)
        {
            return IsOpen(handle) ? CEGpio.GetMode(pin) : -1;
        }

        public static void GPIOSetBit(IntPtr handle, int pin)
        {
            // GPIOSetBit drives the pin level to 1 and GPIOClrBit drives it to 0.
            if (IsOpen(handle)) CEGpio.SetLevel(pin, 1);
        }

        public static void GPIOClrBit(IntPtr handle, int pin)
        {
            if (IsOpen(handle)) CEGpio.SetLevel(pin, 0);
        }

        public static int GPIOGetBit(IntPtr handle, int pin)
        {
            return IsOpen(handle) ? CEGpio.GetLevel(pin) : -1;
        }
    }
}
