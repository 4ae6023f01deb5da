namespace SelreFen.CRC
{
    /// <summary>
    /// The CRC algorithms <see cref="CRCEntity"/> computes.
    /// </summary>
    public enum CRCCoding
    {
        /// <summary>
        /// CRC-16/CCITT-FALSE: poly 0x1021, init 0xFFFF, bits taken most significant first, no
        /// final xor. The board frames (Cppi, CppiV3, CST loader) carry it high byte first.
        /// </summary>
        BigEndianCoding = 0,
        /// <summary>
        /// CRC-16/XMODEM: poly 0x1021, init 0x0000, most significant bit first, no final xor.
        /// </summary>
        FULL_BITS = 1,
        /// <summary>
        /// CRC-16/MODBUS (GB/T 19582): poly 0x8005 reflected, init 0xFFFF, no final xor.
        /// </summary>
        GB = 2,
        /// <summary>
        /// CRC-16/X-25: poly 0x1021 reflected, init 0xFFFF, final xor 0xFFFF.
        /// </summary>
        BTS = 3,
        /// <summary>
        /// CRC-32 (IEEE 802.3): poly 0x04C11DB7 reflected, init and final xor 0xFFFFFFFF.
        /// </summary>
        CRC32 = 4
    }
}
