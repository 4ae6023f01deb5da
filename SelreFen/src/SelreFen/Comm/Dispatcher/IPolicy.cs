namespace SelreFen.Comm.Dispatcher
{
    /// <summary>
    /// How long a dispatcher waits for the reply to one request.
    /// </summary>
    public interface IPolicy
    {
        /// <summary>
        /// Milliseconds from sending the request until it counts as unanswered.
        /// </summary>
        int ResponseTimeout { get; }
    }
}
