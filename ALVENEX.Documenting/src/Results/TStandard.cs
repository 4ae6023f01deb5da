namespace ALVENEX.Documenting.Results
{
    /// <summary>
    /// A standard a result was taken with: the calibrator's serial number and the range of its channel.
    /// </summary>
    public class TStandard
    {
        public string Sn { get; set; }
        public string Range { get; set; }

        public TStandard(string sn, string range)
        {
            Sn = sn;
            Range = range;
        }
    }
}
