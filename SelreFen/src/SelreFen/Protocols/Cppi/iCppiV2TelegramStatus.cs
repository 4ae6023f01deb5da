namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// Status byte of a CppiV2 response (0 in a request). Timeout is never sent: the dispatcher
    /// gives it to a request that got no valid reply.
    /// </summary>
    public enum iCppiV2TelegramStatus : byte
    {
        OK = 0x00,
        UnknownCommand = 0x01,
        InvalidData = 0x02,
        Failed = 0x03,
        Timeout = 0xFF
    }
}
