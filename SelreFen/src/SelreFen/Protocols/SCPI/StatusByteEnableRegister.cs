using System;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Bits of the status byte (*STB?) and of its enable register (*SRE).
    /// </summary>
    [Flags]
    public enum StatusByteEnableRegister : byte
    {
        /// <summary>
        /// Error/event available: the error queue is not empty.
        /// </summary>
        EAV = 0x04,
        /// <summary>
        /// Questionable data summary.
        /// </summary>
        QUES = 0x08,
        /// <summary>
        /// Message available: a reply waits in the output buffer.
        /// </summary>
        MAV = 0x10,
        /// <summary>
        /// Standard event status summary.
        /// </summary>
        ESB = 0x20,
        /// <summary>
        /// Master summary: an enabled bit is set.
        /// </summary>
        MSS = 0x40,
        /// <summary>
        /// Operation status summary.
        /// </summary>
        OPER = 0x80
    }
}
