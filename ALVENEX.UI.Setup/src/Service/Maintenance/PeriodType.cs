namespace ALVENEX.UI.Setup.Service.Maintenance
{
    /// <summary>
    /// The period one record file of a TimeSpanJsonProfile covers.
    /// </summary>
    public enum PeriodType
    {
        Year,
        Month,
        Day
    }
}
