namespace SelreFen.OS.Async
{
    /// <summary>
    /// What a call's callback reports. A worker counts Cancel as a failed call and every other result as done.
    /// </summary>
    public enum XAsyncCallResult
    {
        Succeed,
        Failed,
        Accept,
        Reject,
        Cancel,
    }
}
