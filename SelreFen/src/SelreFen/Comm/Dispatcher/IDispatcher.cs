using SelreFen.Comm.Core;

namespace SelreFen.Comm.Dispatcher
{
    /// <summary>
    /// Sends a request over a comm client and returns the reply.
    /// </summary>
    public interface IDispatcher
    {
        IComm Client { get; }

        /// <summary>
        /// Executes the request with the dispatcher's default policy.
        /// </summary>
        ITelegram Execute(ITelegram request);

        ITelegram Execute(ITelegram request, IPolicy policy);
    }
}
