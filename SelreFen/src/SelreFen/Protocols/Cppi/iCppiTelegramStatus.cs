namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// Status byte of a Cppi response (0 in a request). Timeout is never sent: the dispatcher
    /// gives it to a request that got no valid reply.
    /// </summary>
    public enum iCppiTelegramStatus : byte
    {
        Ok = 0x00,
        /// <summary>
        /// The device does not know the command code.
        /// </summary>
        UnknownCommand = 0x01,
        /// <summary>
        /// The data block has the wrong length or a value out of range.
        /// </summary>
        InvalidData = 0x02,
        /// <summary>
        /// The device knows the command but could not carry it out now.
        /// </summary>
        Failed = 0x03,
        Timeout = 0xFF
    }
}
