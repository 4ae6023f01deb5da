using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// Reply time for one CppiV2 request.
    /// </summary>
    public class iCppiV2Policy : IPolicy
    {
        public iCppiV2Policy(int responseTimeout)
        {
            ResponseTimeout = responseTimeout;
        }

        public int ResponseTimeout { get; private set; }
    }
}
