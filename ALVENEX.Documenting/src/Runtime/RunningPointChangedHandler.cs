namespace ALVENEX.Documenting.Runtime
{
    /// <summary>
    /// The current running point of the list moved from prePoint to curPoint (null before the start
    /// or after the end).
    /// </summary>
    public delegate void RunningPointChangedHandler(TRunningPointList sender, TRunningPoint curPoint, TRunningPoint prePoint, RunningPointChangedType changedType);
}
