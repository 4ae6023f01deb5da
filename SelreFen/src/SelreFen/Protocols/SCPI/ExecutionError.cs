namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// SCPI execution errors (-200 .. -299). The queued message is the member name with '_' read
    /// as a space.
    /// </summary>
    public enum ExecutionError
    {
        Execution_error = -200,
        ParameterError = -220,
        Data_out_of_Range = -222,
        InvalidParameterValue = -224,
        /// <summary>
        /// The parameter is not written in a form its command takes (no SCPI standard code).
        /// </summary>
        InvalidParameterRepresentation = -228,
        DataCorruptOrStale = -230
    }
}
