namespace ALVENEX.Documenting.Types
{
    /// <summary>
    /// How a result is kept: a file record (0) or a test run on the calibrator (1), as the resultType column stores it.
    /// </summary>
    public enum TResultType
    {
        file = 0,
        test = 1
    }
}
