namespace SelreFen.Protocols.CppiV3
{
    /// <summary>
    /// Status byte of a CppiV3 response (0 in a request). Timeout is never sent: the dispatcher
    /// gives it to a request that got no valid reply; such a telegram is invalid.
    /// </summary>
    public enum CppiV3TelegramStatus : byte
    {
        OK = 0x00,
        /// <summary>
        /// The board does not know the command code.
        /// </summary>
        UnknownCommand = 0x01,
        /// <summary>
        /// The data block has the wrong length or a value out of range.
        /// </summary>
        InvalidData = 0x02,
        /// <summary>
        /// The board knows the command but could not carry it out now.
        /// </summary>
        Failed = 0x03,
        Timeout = 0xFF
    }
}
