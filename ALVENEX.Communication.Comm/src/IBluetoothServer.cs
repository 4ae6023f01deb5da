namespace ALVENEX.Communication.Comm
{
    using System.Net;

    /// <summary>
    /// Command server of the classic Bluetooth link: a peer joins the instrument's Bluetooth PAN
    /// (adapter BTPAN1) and sends its commands over TCP to port 8000 on the adapter's address.
    /// </summary>
    public class IBluetoothServer
    {
        public delegate void OnBtServerReceivedEventHandler(byte[] buffer, SelreFen.Comm.Core.IClient client);

        public event OnBtServerReceivedEventHandler OnBtServerReceived;

        private IEthernetTcpServer server = null;

        public void Start()
        {
            IPAddress address;
            if (!IPAddress.TryParse(BluetoothAdapter.Entity.IpAddress, out address))
            {
                SelreFen.IO.Log.LogHelper.WriteInfo(typeof(IBluetoothServer), "BTPAN1 has no IP address");
                return;
            }
            server = new IEthernetTcpServer(address, 8000);
            server.OnTcpServerReceived += new IEthernetTcpServer.OnTcpServerReceivedEventHandler(Server_OnTcpServerReceived);
            server.Start();
        }

        private void Server_OnTcpServerReceived(byte[] buffer, SelreFen.Comm.Core.IClient client)
        {
            if (OnBtServerReceived != null)
                OnBtServerReceived(buffer, client);
        }
    }
}
