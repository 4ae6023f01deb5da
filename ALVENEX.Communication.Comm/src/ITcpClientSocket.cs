/*
 * Serves one accepted TCP connection. Go reads the stream until the peer closes it, turns each
 * read into a command and raises it, then closes the connection and has the owning server drop it.
 * The base class cuts every read at its first CR, LF or NUL run and remembers that run as the
 * terminator its Send methods append. The Cppi subclass forwards each read unchanged through its
 * own event. Send opens a write stream on first use, caches it, and drops the cache after a failed
 * write.
 */
namespace ALVENEX.Communication.Comm
{
    using System;
    using System.Text;
    using System.Net.Sockets;
    using SelreFen.IO.Log;
    public class ITcpClientSocket : SelreFen.Comm.Core.IClient
    {
        public delegate void OnTcpCommandReceivedEventHandler(byte[] buffer, SelreFen.Comm.Core.IClient client);

        public event OnTcpCommandReceivedEventHandler OnTcpCommandReceived;

        private TcpClient _client = null;
        /// <summary>
        /// Set by the base Go from the terminator run of each received command and appended by
        /// Send.
        /// </summary>
        protected string terminator = string.Empty;
        private IEthernetTcpServer _TcpServer = null;
        /// <summary>
        /// Cached by Send and reset to null after a failed write, so the next Send fetches a new
        /// stream.
        /// </summary>
        private NetworkStream sendStream = null;

        public TcpClient Client
        {
            get { return _client; }
        }

        protected IEthernetTcpServer TcpServer
        {
            get { return _TcpServer; }
        }

        protected ITcpClientSocket()
            : base()
        {
        }
        public ITcpClientSocket(TcpClient client, IEthernetTcpServer tcpServer)
        {
            this._client = client;
            this._TcpServer = tcpServer;
        }
        public ITcpClientSocket(TcpClient client)
        {
            this._client = client;
        }
        /// <summary>
        /// Runs on the caller's thread until the peer closes the connection or a read throws.
        /// Errors are discarded, and the finally block closes the stream and client and, when a
        /// server was given, removes the connection from it.
        /// </summary>
        public virtual void Go()
        {
            int index;
            byte[] buffer = new byte[4096];
            // 
            // Define buffer and length constants.
            //

            NetworkStream stream = null;
            try
            {
                //
                // Create a networkStream and bind it to the remote machine.
                //
                stream = _client.GetStream();

                // 
                // Read and send data stream.
                // 
                int bytes = 0;
                // Each read of up to 4096 bytes is parsed on its own. A read with no CR, LF or NUL
                // is dropped, and bytes after the first terminator run are not forwarded.
                while ((bytes = stream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    // 
                    // Create new array of size read from socket.
                    // 
                    byte[] data = new byte[bytes];

                    //
                    // Copy number of bytes read from the buffer. 
                    //
                    Array.Copy(buffer, data, bytes);


                    // 
                    // Parse the terminating Character. 
                    // 
                    bool foundValidTer = false;
                    int validIDX = -1;
                    string ter = string.Empty;
                    for (index = 0; index < bytes; index++)
                    {
                        if (foundValidTer == false)
                        {
                            if (data[index] != 0x0A && data[index] != 0x0D && data[index] != 0x00)
                            {
                                continue;
                            }
                            else
                            {
                                ter += (char)data[index];
                                foundValidTer = true;
                            }
                        }
                        else
                        {
                            if (data[index] != 0x0A && data[index] != 0x0D && data[index] != 0x00)
                            {
                                validIDX = index;
                                terminator = ter;
                                break;
                            }
                            else
                            {
                                ter += (char)data[index];
                                continue;
                            }
                        }
                    }
                    if (foundValidTer == true && validIDX < 0)
                    {
                        validIDX = bytes;
                        terminator = ter;
                    }
                    // For a read of "*RST\n", validIDX becomes 5 and 5 + 1 - 1 = 5 bytes are
                    // forwarded, so the whole read is passed on.
                    if (validIDX > 0)
                    {
                        // 
                        // Parse bytes of data. 
                        // 
                        byte[] bytearray = new byte[validIDX + 1 - ter.Length];
                        // Copy the valid bytes from the data to the bytearray.
                        Array.Copy(data, bytearray, validIDX + 1 - ter.Length);

                        if (OnTcpCommandReceived != null)
                            OnTcpCommandReceived(bytearray, this);
                    }
                }
            }
            catch
            {
            }
            finally
            {
                //
                // Close Socket.
                //
                if (stream != null)
                    stream.Close();
                if (_client != null)
                    _client.Close();

                if (TcpServer != null)
                    TcpServer.DecreaseConnection(_client);
            }
        }

        /// <summary>
        /// Appends the terminator from the last received command. Nothing is sent for an empty
        /// message or while the socket is missing or not connected, and errors are only logged.
        /// </summary>
        public void Send(string message)
        {
            try
            {
                if (string.IsNullOrEmpty(message)) return;
                byte[] bytes = Encoding.UTF8.GetBytes(message + terminator);
                if (_client == null || _client.Client == null || !_client.Client.Connected)
                    return;
                if (sendStream == null)
                    sendStream = _client.GetStream();
                sendStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                if (sendStream != null)
                {
                    sendStream.Close();
                    sendStream = null;
                }
                LogHelper.WriteDebug(typeof(ITcpClientSocket), ex.Message + ex.StackTrace);
            }
        }

        public void Send(byte[] bytes)
        {
            try
            {
                if (bytes == null || bytes.Length == 0) return;
                if (_client == null || _client.Client == null || !_client.Client.Connected)
                    return;
                if (sendStream == null)
                    sendStream = _client.GetStream();
                sendStream.Write(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                if (sendStream != null)
                {
                    sendStream.Close();
                    sendStream = null;
                }
                LogHelper.WriteDebug(typeof(ITcpClientSocket), ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows the remote endpoint while connected, and the default type name otherwise.
        /// </summary>
        public override string ToString()
        {
            string text = base.ToString();
            if (_client != null && _client.Client != null && _client.Client.Connected)
            {
                text = _client.Client.RemoteEndPoint.ToString();
            }
            return text;
        }
    }


    /// <summary>
    /// Variant whose Go forwards each read unchanged, with no terminator parsing.
    /// </summary>
    public class ITcpClientSocketCppi : ITcpClientSocket
    {
        /// <summary>
        /// Declared with new, so this is an event separate from the base one; handlers must
        /// subscribe through an ITcpClientSocketCppi reference to receive this class's data.
        /// </summary>
        public new event ITcpClientSocket.OnTcpCommandReceivedEventHandler OnTcpCommandReceived;

        public ITcpClientSocketCppi(TcpClient client)
            : base(client)
        {
        }

        public ITcpClientSocketCppi(TcpClient client, IEthernetTcpServer tcpServer)
            : base(client, tcpServer)
        {
        }

        /// <summary>
        /// Same lifecycle as the base Go, but each read of up to 32 KB is passed on as it is, so a
        /// command may be split across events or share one with others. The terminator field is
        /// never set in this class.
        /// </summary>
        public override void Go()
        {
            // 
            // Define buffer and length constants.
            //
            byte[] buffer = new byte[1024 * 32];
            NetworkStream stream = null;
            try
            {
                //
                // Create a networkStream and bind it to the remote machine.
                //
                stream = Client.GetStream();

                int bytes = 0;
                while ((bytes = stream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    // 
                    // Create new array of size read from socket.
                    // 
                    byte[] data = new byte[bytes];

                    //
                    // Copy number of bytes read from the buffer. 
                    //
                    Array.Copy(buffer, data, bytes);

                    if (OnTcpCommandReceived != null)
                        OnTcpCommandReceived(data, this);
                }
            }
            catch
            {
            }
            finally
            {
                //
                // Close Socket.
                //
                if (stream != null)
                    stream.Close();

                if (Client != null)
                    Client.Close();

                if (TcpServer != null)
                    TcpServer.DecreaseConnection(Client);
            }
        }
    }
}
