using System;

namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// Bits of the questionable data status register and of its enable register.
    /// </summary>
    [Flags]
    public enum QuestionableDataStatusEnableRegister : ushort
    {
        /// <summary>
        /// Time: a timed operation ran out.
        /// </summary>
        TOUT = 0x0004,
        /// <summary>
        /// Temperature out of its allowed range.
        /// </summary>
        OverTemperature = 0x0010,
        /// <summary>
        /// A guard limit was reached.
        /// </summary>
        GUARD = 0x0200,
        /// <summary>
        /// Data read while a measurement is still in progress.
        /// </summary>
        MeasurementInProgress = 0x0400
    }
}
