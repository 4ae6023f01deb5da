using System;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Bits of the operation status register and of its enable register.
    /// </summary>
    [Flags]
    public enum OperationStatusEnableRegister : ushort
    {
        /// <summary>
        /// Measuring.
        /// </summary>
        MeasureInProgress = 0x0010,
        /// <summary>
        /// Device-defined condition, bit 8.
        /// </summary>
        ESLE = 0x0100
    }
}
