using System;

namespace SelreFen.OS.Devices
{
    /// <summary>
    /// A device plugged in (Attached) or out: its name ("$device\COM10") and device class.
    /// </summary>
    public class CEDeviceNotificationEventArgs : EventArgs
    {
        public readonly string Name;
        public readonly Guid DeviceClass;
        public readonly bool Attached;

        public CEDeviceNotificationEventArgs(string name, Guid deviceClass, bool attached)
        {
            Name = name;
            DeviceClass = deviceClass;
            Attached = attached;
        }
    }
}
