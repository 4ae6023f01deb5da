namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// The class of a queued error; each sets its bit in the standard event status register.
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// -100 .. -199, sets CME.
        /// </summary>
        Command,
        /// <summary>
        /// -200 .. -299, sets EXE.
        /// </summary>
        Execution,
        /// <summary>
        /// -300 .. -399 and device codes, sets DDE.
        /// </summary>
        Device_Specific
    }
}
