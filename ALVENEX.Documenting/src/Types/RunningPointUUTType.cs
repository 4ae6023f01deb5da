namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// Which of the two instruments under test a running point is read for.
    /// </summary>
    public enum RunningPointUUTType
    {
        Both = 0,
        OnlyFirstUUT = 1,
        OnlySecondUUT = 2
    }
}
