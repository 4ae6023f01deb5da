namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// Which channels must be stable before a test point is recorded automatically.
    /// </summary>
    public enum StabilityCriteria
    {
        CalibratorOnly = 0,
        UUTOnly = 1,
        CalAndUUT = 2,
        Reference = 3
    }
}
