/*
 * Receives commands over UDP on a background thread and replies to whoever sent the last datagram.
 * Start spawns the thread that binds the socket and loops on Receive. Each datagram is cut at its
 * first CR, LF or NUL run, that run is kept as the terminator Send appends, and the leading bytes
 * are raised through OnUdpCommandReceived. Stop closes the socket, which ends the loop, and aborts
 * the thread.
 */
namespace ALVENEX.Communication.Comm
{
    using System;
    using System.Text;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;


    /// <summary>
    /// UDP command socket.
    /// </summary>
    public class IEthernetUdpSocket : SelreFen.Comm.Core.IClient
    {
        public delegate void OnUdpCommandReceivedEventHandler(byte[] buffer, SelreFen.Comm.Core.IClient client);

        public event OnUdpCommandReceivedEventHandler OnUdpCommandReceived;

        private Thread receiveThread = null;
        private int _Port = 8000;
        private IPAddress _localIP = IPAddress.Any;
        private UdpClient client = null;
        /// <summary>
        /// Overwritten by each Receive, so Send always targets the most recent sender.
        /// </summary>
        private IPEndPoint sourceIpAddress = new IPEndPoint(IPAddress.Any, 0);
        private string terminator = string.Empty;

        public int Port
        {
            get { return _Port; }
        }

        public IEthernetUdpSocket(int port)
        {
            _Port = port;
        }

        public IEthernetUdpSocket(IPAddress localIP, int port)
        {
            _Port = port;
            _localIP = localIP;
        }


        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            receiveThread = new Thread(new ThreadStart(Ongoing));
            receiveThread.Start();
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
        {
            try
            {
                if (client != null)
                    client.Close();
                receiveThread.Abort();
            }
            catch
            {
            }
        }

        private void Ongoing()
        {
            // The socket is bound here on the receive thread, so Send needs this thread to have
            // run first.
            client = new UdpClient(new IPEndPoint(_localIP, Port));
            while (true)
            {
                byte[] data;
                try
                {
                    data = client.Receive(ref sourceIpAddress);
                }
                catch (SocketException ex)
                {
                    // A connection reset is skipped and the loop keeps listening; other socket
                    // errors, or a disposed socket after Stop, end the thread.
                    if (ex.SocketErrorCode == SocketError.ConnectionReset)
                        continue;
                    return;
                }
                catch (ObjectDisposedException)
                {
                    return;
                }
                if (data == null || data.Length <= 0)
                    continue;

                // 
                // Parse the terminating Character. 
                // 
                bool foundValidTer = false;
                int validIDX = -1;
                string ter = string.Empty;
                for (int index = 0; index < data.Length; index++)
                {
                    if (foundValidTer == false)
                    {
                        if (data[index] == 0x0A || data[index] == 0x0D || data[index] == 0x00)
                        {
                            ter += (char)data[index];
                            foundValidTer = true;
                        }
                    }
                    else
                    {
                        if (data[index] == 0x0A || data[index] == 0x0D || data[index] == 0x00)
                        {
                            ter += (char)data[index];
                        }
                        else
                        {
                            validIDX = index;
                            terminator = ter;
                            break;
                        }
                    }
                }
                // A terminator run that reaches the end of the datagram ends the command at the
                // datagram length. A datagram with no CR, LF or NUL never sets validIDX and is
                // dropped.
                if (foundValidTer == true && validIDX < 0)
                {
                    validIDX = data.Length;
                    terminator = ter;
                }
                if (validIDX > 0)
                {
                    // Copies validIDX + 1 - ter.Length bytes, which never reaches validIDX, so
                    // nothing after the first terminator run is forwarded. For "MEAS?\n" (6
                    // bytes), validIDX is 6 and all 6 bytes are passed on.
                    byte[] bytearray = new byte[validIDX + 1 - ter.Length];
                    Array.Copy(data, bytearray, validIDX + 1 - ter.Length);

                    if (OnUdpCommandReceived != null)
                        OnUdpCommandReceived(bytearray, this);
                }
            }
        }

        /// <summary>
        /// Sends the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void Send(string message)
        {
            // Appends the terminator learned from the last datagram; null or empty messages are
            // not sent.
            if (string.IsNullOrEmpty(message)) return;
            byte[] bytes = Encoding.UTF8.GetBytes(message + terminator);
            client.Send(bytes, bytes.Length, sourceIpAddress);
        }

        /// <summary>
        /// Sends the specified bytes.
        /// </summary>
        /// <param name="bytes">The bytes.</param>
        public void Send(byte[] bytes)
        {
            if (bytes == null || bytes.Length == 0) return;
            client.Send(bytes, bytes.Length, sourceIpAddress);
        }
    }
}
