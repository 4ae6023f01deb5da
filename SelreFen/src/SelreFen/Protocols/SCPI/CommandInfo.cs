namespace SelreFen.Protocols.SCPI
{
    /// <summary>
    /// A received command as its handler sees it.
    /// </summary>
    public class CommandInfo
    {
        public CommandInfo(string headerPart, string paramPart, int[] numericSuffix, ParamInfo[] paramInfo)
        {
            HeaderPart = headerPart;
            ParamPart = paramPart;
            NumericSuffix = numericSuffix;
            ParamInfo = paramInfo;
        }

        /// <summary>
        /// The header as received, e.g. "MEAS:ELEC2?".
        /// </summary>
        public string HeaderPart { get; private set; }

        /// <summary>
        /// The parameter text as received, empty when there was none.
        /// </summary>
        public string ParamPart { get; private set; }

        /// <summary>
        /// The numeric suffixes of the header's # places in order; 1 where the suffix was left out.
        /// </summary>
        public int[] NumericSuffix { get; private set; }

        /// <summary>
        /// The parameters received, in order; left-out optional ones are not in it.
        /// </summary>
        public ParamInfo[] ParamInfo { get; private set; }
    }
}
