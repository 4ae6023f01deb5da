namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// Where a test run stands.
    /// </summary>
    public enum TRunningState
    {
        None = 0,
        Ready = 1,
        AutoRunning = 2,
        Finished = 3
    }
}
