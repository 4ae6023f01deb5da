namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Device-specific errors (-300 .. -399); the device defines its own codes.
    /// </summary>
    public enum DeviceSpecificError
    {
    }
}
