using System.IO.Ports;
using SelreFen.Comm.Core;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Comm.Device
{
    /// <summary>
    /// A device on a serial port: the comm client to it and the dispatcher its protocol uses.
    /// </summary>
    public class iDevice
    {
        private readonly IComm client;

        public iDevice(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            client = new SerialClient(portName, baudRate, parity, dataBits, stopBits);
        }

        public IComm Client
        {
            get { return client; }
        }

        /// <summary>
        /// Set by the owner once it knows the device's protocol.
        /// </summary>
        public IDispatcher Dispatcher { get; set; }
    }
}
