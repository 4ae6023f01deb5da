namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// Which channels must be stable before a test point is recorded automatically; None sets no rule.
    /// </summary>
    public enum StabilityCriteria
    {
        None = 0,
        CalibratorOnly = 1,
        UUTOnly = 2,
        CalAndUUT = 3,
        Reference = 4
    }
}
