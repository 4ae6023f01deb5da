namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// Where a test run stands: not started, ready, running automatically or by hand, paused in
    /// either, suspended, past its last point, or finished.
    /// </summary>
    public enum TRunningState
    {
        None = 0,
        Ready = 1,
        AutoRunning = 2,
        ManualRunning = 3,
        Pause = 4,
        ManualPause = 5,
        Suspended = 6,
        RunningEnd = 7,
        Finished = 8
    }
}
