using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// Reply time for one Cppi request.
    /// </summary>
    public class iCppiPolicy : IPolicy
    {
        public iCppiPolicy(int responseTimeout)
        {
            ResponseTimeout = responseTimeout;
        }

        public int ResponseTimeout { get; private set; }
    }
}
