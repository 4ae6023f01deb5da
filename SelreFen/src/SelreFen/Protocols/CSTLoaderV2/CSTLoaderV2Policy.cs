using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.CSTLoaderV2
{
    /// <summary>
    /// Reply time for one loader request.
    /// </summary>
    public class CSTLoaderV2Policy : IPolicy
    {
        public CSTLoaderV2Policy(int responseTimeout)
        {
            ResponseTimeout = responseTimeout;
        }

        public int ResponseTimeout { get; private set; }
    }
}
