// Stands in for the Windows CE device manager and its stream drivers (ActivateDeviceEx/DeactivateDevice,
// CreateFile/DeviceIoControl/ReadFile/WriteFile on "XXXn:" devices such as BKL1:, ADC1:, RAW1:, SBT0:,
// DSK1:), for devices plugged in and out (RequestDeviceNotifications) and for the USB function controller.
// A device is the bytes written to it and a table of I/O control results that the calls set; nothing is invented.
using System;
using System.Collections.Generic;

namespace WindowsCE
{
    public class CEDevice
    {
        public readonly string Name;
        public readonly Dictionary<uint, byte[]> IoControlData = new Dictionary<uint, byte[]>();
        /// <summary>
        /// The bytes written, by offset: a RAW1: device is addressed by physical register addresses.
        /// </summary>
        public readonly Dictionary<long, byte> Memory = new Dictionary<long, byte>();
        public long Length;
        public long Position;

        public CEDevice(string name)
        {
            Name = name;
        }
    }

    public static class CEDevices
    {
        private static readonly Dictionary<string, CEDevice> devices = new Dictionary<string, CEDevice>(StringComparer.OrdinalIgnoreCase);
        private static readonly Dictionary<string, Guid> attached = new Dictionary<string, Guid>(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> activeKeys = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public static ushort UsbFunctionVid;
        public static ushort UsbFunctionPid;
        public static int UsbFunctionEnumerations;

        /// <summary>
        /// A stream device name ends with a colon ("BKL1:"); each name is one device.
        /// </summary>
        public static bool IsDeviceName(string fileName)
        {
            return fileName != null && fileName.Length >= 4 && fileName.Length <= 6 && fileName.EndsWith(":") && fileName.IndexOfAny(new char[] { '\\', '/' }) < 0;
        }

        public static CEDevice Open(string name)
        {
            lock (devices)
            {
                CEDevice device;
                if (!devices.TryGetValue(name, out device))
                {
                    device = new CEDevice(name);
                    devices[name] = device;
                }
                return device;
            }
        }

        /// <summary>
        /// Stored output of an I/O control code; an input buffer given to a code is kept as its later
        /// output, as a driver keeps a value it was set to.
        /// </summary>
        public static bool IoControl(CEDevice device, uint code, byte[] input, byte[] output)
        {
            lock (device)
            {
                byte[] data;
                if (input != null && input.Length > 0) device.IoControlData[code] = (byte[])input.Clone();
                if (output != null && device.IoControlData.TryGetValue(code, out data))
                {
                    Array.Copy(data, output, Math.Min(data.Length, output.Length));
                }
                return true;
            }
        }

        public static bool Activate(string registryKey)
        {
            lock (activeKeys) return activeKeys.Add(registryKey);
        }

        public static bool Deactivate(string registryKey)
        {
            lock (activeKeys) return activeKeys.Remove(registryKey);
        }

        /// <summary>
        /// Devices plugged in (name and device class); each change is told to the DeviceNotification handlers,
        /// as the device manager tells the queues that asked for notifications.
        /// </summary>
        public static event Action<string, Guid, bool> DeviceNotification;

        public static void Attach(string name, Guid deviceClass)
        {
            lock (attached) attached[name] = deviceClass;
            Action<string, Guid, bool> handler = DeviceNotification;
            if (handler != null) handler(name, deviceClass, true);
        }

        public static void Detach(string name)
        {
            Guid deviceClass;
            lock (attached)
            {
                if (!attached.TryGetValue(name, out deviceClass)) return;
                attached.Remove(name);
            }
            Action<string, Guid, bool> handler = DeviceNotification;
            if (handler != null) handler(name, deviceClass, false);
        }

        public static KeyValuePair<string, Guid>[] AttachedDevices()
        {
            lock (attached) return new List<KeyValuePair<string, Guid>>(attached).ToArray();
        }

        public static void ReenumerateUsbFunction(ushort vid, ushort pid)
        {
            UsbFunctionVid = vid;
            UsbFunctionPid = pid;
            UsbFunctionEnumerations++;
        }
    }
}
