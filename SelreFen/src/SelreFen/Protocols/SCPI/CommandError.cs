namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// SCPI command errors (-100 .. -199). The queued message is the member name with '_' read as
    /// a space.
    /// </summary>
    public enum CommandError
    {
        /// <summary>
        /// A parameter of the wrong type (SCPI "Data type error").
        /// </summary>
        ILLEAGAL_VARIABLE_TYPE = -104,
        ParameterNotAllowed = -108,
        Missing_parameter = -109,
        Undefined_header = -113
    }
}
