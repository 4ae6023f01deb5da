namespace ALVENEX.Communication.Comm
{
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;
    using System.Threading;
    using SelreFen.IO.Log;

    /// <summary>
    /// TCP command server. Each accepted connection gets an ITcpClientSocket on its own thread;
    /// every command it parses is raised as OnTcpServerReceived with that socket, so the reply
    /// goes back over the same connection.
    /// </summary>
    public class IEthernetTcpServer
    {
        public delegate void OnTcpServerReceivedEventHandler(byte[] buffer, SelreFen.Comm.Core.IClient client);

        public event OnTcpServerReceivedEventHandler OnTcpServerReceived;

        private readonly int _Port;
        private readonly IPAddress _localIP = IPAddress.Any;
        private TcpListener listener = null;
        private Thread acceptThread = null;
        private readonly List<TcpClient> connections = new List<TcpClient>();

        public IEthernetTcpServer(int port)
        {
            _Port = port;
        }

        public IEthernetTcpServer(IPAddress localIP, int port)
        {
            _Port = port;
            _localIP = localIP;
        }

        public int Port
        {
            get { return _Port; }
        }

        /// <summary>
        /// Number of open connections.
        /// </summary>
        public int ConnectionCount
        {
            get { lock (connections) return connections.Count; }
        }

        public void Start()
        {
            listener = new TcpListener(_localIP, _Port);
            try
            {
                listener.Start();
            }
            catch (SocketException ex)
            {
                // The port is held by another program (Tool.MBoardCheck starts ALVENEX while it holds
                // it): the other channels serve without this one.
                LogHelper.WriteWarn(typeof(IEthernetTcpServer), string.Format("TCP {0}: {1}", _Port, ex.Message));
                return;
            }
            acceptThread = new Thread(new ThreadStart(Accepting));
            acceptThread.IsBackground = true;
            acceptThread.Start();
        }

        public void Stop()
        {
            try
            {
                listener.Stop();
            }
            catch
            {
            }
            lock (connections)
            {
                foreach (TcpClient client in connections)
                    client.Close();
                connections.Clear();
            }
        }

        private void Accepting()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    lock (connections)
                        connections.Add(client);
                    ITcpClientSocket socket = new ITcpClientSocket(client, this);
                    socket.OnTcpCommandReceived += new ITcpClientSocket.OnTcpCommandReceivedEventHandler(Socket_OnTcpCommandReceived);
                    Thread reader = new Thread(new ThreadStart(socket.Go));
                    reader.IsBackground = true;
                    reader.Start();
                }
            }
            catch (Exception ex)
            {
                // Stop closes the listener, which ends the accept loop here.
                LogHelper.WriteDebug(typeof(IEthernetTcpServer), ex.Message);
            }
        }

        private void Socket_OnTcpCommandReceived(byte[] buffer, SelreFen.Comm.Core.IClient client)
        {
            if (OnTcpServerReceived != null)
                OnTcpServerReceived(buffer, client);
        }

        /// <summary>
        /// Called by a connection's socket once it has closed.
        /// </summary>
        public void DecreaseConnection(TcpClient client)
        {
            lock (connections)
                connections.Remove(client);
        }
    }
}
