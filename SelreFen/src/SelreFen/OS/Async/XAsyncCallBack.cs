namespace SelreFen.OS.Async
{
    /// <summary>
    /// The work of a queued call; runs on the worker's thread.
    /// </summary>
    public delegate void XAsyncCallBack(XAsyncCall call, out XAsyncCallResult callResult);
}
