// Stands in for the Windows CE device manager and its stream drivers (ActivateDeviceEx/DeactivateDevice,
// CreateFile/DeviceIoControl/ReadFile/WriteFile on "XXXn:" devices such as BKL1:, ADC1:, RAW1:, SBT0:,
// DSK1:), for devices plugged in and out (RequestDeviceNotifications) and for the USB function controller.
// A device is the bytes written to it and a table of I/O control results that the calls set; nothing is invented,
// except the main board's ADC1: (its channels read the board's supply rails, see Adc) and the USB-serial adapter:
// while the data folder holds the port COM10 (start.sh links it), the adapter "$device\COM10" is plugged in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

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
                if (string.Equals(device.Name, "ADC1:", StringComparison.OrdinalIgnoreCase) && code == 1 && input != null && input.Length >= 4 && output != null)
                {
                    Array.Copy(BitConverter.GetBytes(Adc(BitConverter.ToInt32(input, 0))), output, Math.Min(4, output.Length));
                    return true;
                }
                if (input != null && input.Length > 0) device.IoControlData[code] = (byte[])input.Clone();
                if (output != null && device.IoControlData.TryGetValue(code, out data))
                {
                    Array.Copy(data, output, Math.Min(data.Length, output.Length));
                }
                return true;
            }
        }

        /// <summary>
        /// The main board's ADC (12 bits, 0 to 1.8 V): channel 0 reads the 3.3 V rail through its divider
        /// 300/1300, 1 the 24 V supply through 40.2/1040.2, 2 the 12 V rail through 51/1051, 3 the 5 V rail
        /// through 200/1200; each rail stands a little off its nominal value, as a real one does.
        /// </summary>
        private static int Adc(int channel)
        {
            double[] volts = { 3.31 * 300 / 1300, 24.1 * 40.2 / 1040.2, 12.06 * 51 / 1051, 5.03 * 200 / 1200 };
            if (channel < 0 || channel >= volts.Length) return 0;
            return (int)Math.Round(volts[channel] / 1.8 * 4095);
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
        public static event Action<string, Guid, bool> DeviceNotification
        {
            add
            {
                lock (attached)
                {
                    deviceNotification += value;
                    if (usbWatcher == null) usbWatcher = new Timer(WatchUsbSerial, null, 1000, 1000);
                }
            }
            remove { lock (attached) deviceNotification -= value; }
        }
        private static Action<string, Guid, bool> deviceNotification;
        private static Timer usbWatcher;

        /// <summary>
        /// The class of USB-serial adapters and the name the device manager gives the adapter's port.
        /// </summary>
        public static readonly Guid UsbSerialClass = new Guid("6a3c1f2e-5b0d-4c7e-9f41-2d8e7b6a0c13");
        public const string UsbSerialPort = "$device\\COM10";

        /// <summary>
        /// The adapter is plugged in while the data folder holds its port COM10.
        /// </summary>
        private static void WatchUsbSerial(object state)
        {
            bool present = File.Exists(Path.Combine(CEKernel.DataFolder, "COM10"));
            bool known;
            lock (attached) known = attached.ContainsKey(UsbSerialPort);
            if (present && !known) Attach(UsbSerialPort, UsbSerialClass);
            else if (!present && known) Detach(UsbSerialPort);
        }

        public static void Attach(string name, Guid deviceClass)
        {
            lock (attached) attached[name] = deviceClass;
            Action<string, Guid, bool> handler = deviceNotification;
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
            Action<string, Guid, bool> handler = deviceNotification;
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
