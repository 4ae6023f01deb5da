using System;
using System.IO.Ports;

namespace SelreFen.Comm.Core
{
    /// <summary>
    /// <see cref="IComm"/> over a <see cref="SerialPort"/>. The port itself is reachable through
    /// <see cref="Client"/> for settings such as the baud rate.
    /// </summary>
    public class SerialClient : IComm
    {
        private readonly SerialPort port;

        public SerialClient(string portName, int baudRate, Parity parity, int dataBits, StopBits stopBits)
        {
            port = new SerialPort(portName, baudRate, parity, dataBits, stopBits);
        }

        /// <summary>
        /// The underlying serial port.
        /// </summary>
        public SerialPort Client
        {
            get { return port; }
        }

        public bool IsOpen
        {
            get { return port.IsOpen; }
        }

        public int Available
        {
            get { return port.IsOpen ? port.BytesToRead : 0; }
        }

        /// <summary>
        /// Opens the port unless it is open already; a port that cannot be opened gives false.
        /// </summary>
        public bool Connect()
        {
            try
            {
                if (!port.IsOpen)
                    port.Open();
                return port.IsOpen;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Close()
        {
            if (port.IsOpen)
                port.Close();
        }

        public byte ReadByte()
        {
            return (byte)port.ReadByte();
        }

        public int Read(byte[] buffer, int size)
        {
            return port.Read(buffer, 0, size);
        }

        public int Read(byte[] buffer, int offset, int size)
        {
            return port.Read(buffer, offset, size);
        }

        public void Write(byte[] buffer)
        {
            port.Write(buffer, 0, buffer.Length);
        }

        public void Write(byte[] buffer, int offset, int size)
        {
            port.Write(buffer, offset, size);
        }

        public void DiscardInputBuffer()
        {
            port.DiscardInBuffer();
        }

        public void DiscardOutputBuffer()
        {
            port.DiscardOutBuffer();
        }
    }
}
