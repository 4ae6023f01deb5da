/*
 * Handler type for CEDeviceMonitor.OnDeviceNotifications, called once per plug or unplug.
 */
namespace SelreFen.OS.Devices
{
    public delegate void DeviceNotificationEventHandler(object sender, CEDeviceNotificationEventArgs e);
}
