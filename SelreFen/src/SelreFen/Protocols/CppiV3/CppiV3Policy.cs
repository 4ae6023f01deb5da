using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.CppiV3
{
    /// <summary>
    /// Reply time for one CppiV3 request.
    /// </summary>
    public class CppiV3Policy : IPolicy
    {
        public CppiV3Policy(int responseTimeout)
        {
            ResponseTimeout = responseTimeout;
        }

        public int ResponseTimeout { get; private set; }
    }
}
