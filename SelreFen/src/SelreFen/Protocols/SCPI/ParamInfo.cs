namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// One received parameter of a command.
    /// </summary>
    public class ParamInfo
    {
        public ParamInfo(ParameterType type, string value)
        {
            Type = type;
            Value = value;
        }

        public ParameterType Type { get; private set; }

        public string Value { get; private set; }
    }
}
