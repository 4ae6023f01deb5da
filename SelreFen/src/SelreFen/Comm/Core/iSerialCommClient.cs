using System.IO.Ports;

namespace SelreFen.Comm.Core
{
    /// <summary>
    /// The serial link a board module (controller, electrical board) keeps for its whole life.
    /// Several threads send commands through it; each dispatcher transaction locks the client, so
    /// one request and its reply never interleave with another.
    /// </summary>
    public class iSerialCommClient : SerialClient
    {
        public iSerialCommClient(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
            : base(portName, baudRate, parity, dataBits, stopBits)
        {
        }
    }
}
