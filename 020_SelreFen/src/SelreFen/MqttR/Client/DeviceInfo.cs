namespace SelreFen.MqttR.Client
{
    /// <summary>
    /// Information about the device for the cloud server. The SCPI commands keep one instance;
    /// no caller reads or sets a field of it yet.
    /// </summary>
    public class DeviceInfo
    {
    }
}
