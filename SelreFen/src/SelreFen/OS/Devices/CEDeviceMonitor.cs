using System;
using System.Collections.Generic;
using WindowsCE;

namespace SelreFen.OS.Devices
{
    /// <summary>
    /// Tells OnDeviceNotifications of the devices of the given classes that are plugged in or out
    /// (RequestDeviceNotifications); with all, also of those already plugged in when a handler is added.
    /// The devices are the WindowsCE stand-in's.
    /// </summary>
    public class CEDeviceMonitor
    {
        public static readonly Guid DEVCLASS_STREAM_GUID = new Guid("f8a6ba98-087a-43ac-a9d8-b7f13c5bae31");
        public static readonly Guid BLOCK_DRIVER_GUID = new Guid("a4e7edda-e575-4252-9d6b-4195d48bb865");
        /// <summary>
        /// The class the stand-in gives USB-serial adapters.
        /// </summary>
        public static readonly Guid USBSER_CLASS_GUID = CEDevices.UsbSerialClass;

        private readonly List<Guid> classes;
        private readonly bool all;
        private DeviceNotificationEventHandler handlers;

        public CEDeviceMonitor(Guid[] guids, bool all)
        {
            this.classes = new List<Guid>(guids);
            this.all = all;
            CEDevices.DeviceNotification += OnDeviceChanged;
        }

        public event DeviceNotificationEventHandler OnDeviceNotifications
        {
            add
            {
                handlers += value;
                if (all)
                {
                    foreach (KeyValuePair<string, Guid> device in CEDevices.AttachedDevices())
                    {
                        if (classes.Contains(device.Value)) value(this, new CEDeviceNotificationEventArgs(device.Key, device.Value, true));
                    }
                }
            }
            remove
            {
                handlers -= value;
            }
        }

        private void OnDeviceChanged(string name, Guid deviceClass, bool attached)
        {
            DeviceNotificationEventHandler handler = handlers;
            if (handler != null && classes.Contains(deviceClass))
            {
                handler(this, new CEDeviceNotificationEventArgs(name, deviceClass, attached));
            }
        }
    }
}
