namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// A test run went from oldState to newState.
    /// </summary>
    public delegate void RunningStateChangedHandle(TRunningInfo runningInfo, TRunningState newState, TRunningState oldState);
}
