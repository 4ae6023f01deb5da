namespace SelreFen.Protocols.CppiV3
{
    /// <summary>
    /// Protocol revision byte of a CppiV3 frame.
    /// </summary>
    public enum CppiV3TelegramVersion : byte
    {
        R3 = 0x03
    }
}
