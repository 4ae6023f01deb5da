using System;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Bits of the standard event status register (*ESR?).
    /// </summary>
    [Flags]
    public enum StandardEventStatusRegister : byte
    {
        /// <summary>
        /// Operation complete.
        /// </summary>
        OPC = 0x01,
        /// <summary>
        /// Device-dependent error queued.
        /// </summary>
        DDE = 0x08,
        /// <summary>
        /// Execution error queued.
        /// </summary>
        EXE = 0x10,
        /// <summary>
        /// Command error queued.
        /// </summary>
        CME = 0x20,
        /// <summary>
        /// Power on.
        /// </summary>
        PON = 0x80
    }
}
