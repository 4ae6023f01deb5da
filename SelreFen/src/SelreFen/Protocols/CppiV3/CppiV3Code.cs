namespace SelreFen.Protocols.CppiV3
{
    /// <summary>
    /// Command codes every CppiV3 board answers; each set code is its get code plus one, as in
    /// Cppi.
    /// </summary>
    public enum CppiV3Code : ushort
    {
        GetSerialNumber = 4,
        SetSerialNumber = 5,
        FirmwareVersion = 6,
        HardwareVersion = 8,
        GetTag = 10,
        SetTag = 11
    }
}
