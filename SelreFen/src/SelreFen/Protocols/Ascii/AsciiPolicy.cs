using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Ascii
{
    /// <summary>
    /// Reply time for one text command.
    /// </summary>
    public class AsciiPolicy : IPolicy
    {
        public AsciiPolicy(int responseTimeout)
        {
            ResponseTimeout = responseTimeout;
        }

        public int ResponseTimeout { get; private set; }
    }
}
