using System.Net;
using System.Net.Sockets;
using System.Text;
using ALVENEX.Communication.Comm;
using SelreFen.Protocols.SCPI;
using Xunit;

namespace ALVENEX.Tests
{
    public class RemoteLinkTests
    {
        [Fact]
        public void TcpAndUdpOnPort8000ReachScpiListenerAndGetItsAnswer()
        {
            ScpiListener.Entity.AddCommands(new SCommand("*IDN?", info => { ScpiListener.Entity.WriteToOutBuffer("ALVENEX,TEST"); return true; }));
            // Wired as CommClients.InitializeNetSocket wires them.
            IEthernetUdpSocket udpServer = new IEthernetUdpSocket(8000);
            udpServer.OnUdpCommandReceived += (buffer, client) => ScpiListener.Entity.WriteToCommandBuffer(buffer, client);
            udpServer.Start();
            IEthernetTcpServer tcpServer = new IEthernetTcpServer(8000);
            tcpServer.OnTcpServerReceived += (buffer, client) => ScpiListener.Entity.WriteToCommandBuffer(buffer, client);
            tcpServer.Start();
            try
            {
                using (TcpClient tcp = new TcpClient("127.0.0.1", 8000))
                {
                    tcp.ReceiveTimeout = 5000;
                    NetworkStream stream = tcp.GetStream();
                    byte[] request = Encoding.ASCII.GetBytes("*IDN?\r\n");
                    stream.Write(request, 0, request.Length);
                    byte[] reply = new byte[256];
                    int count = stream.Read(reply, 0, reply.Length);
                    // The reply ends as the request did.
                    Assert.Equal("ALVENEX,TEST\r\n", Encoding.ASCII.GetString(reply, 0, count));
                }

                using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                {
                    udp.Client.ReceiveTimeout = 5000;
                    byte[] request = Encoding.ASCII.GetBytes("*IDN?\n");
                    IPEndPoint server = new IPEndPoint(IPAddress.Loopback, 8000);
                    for (int i = 0; i < 50 && udp.Available == 0; i++)
                    {
                        if (i % 10 == 0)
                            udp.Send(request, request.Length, server);
                        System.Threading.Thread.Sleep(100);
                    }
                    IPEndPoint from = null;
                    Assert.Equal("ALVENEX,TEST\n", Encoding.ASCII.GetString(udp.Receive(ref from)));
                }
            }
            finally
            {
                tcpServer.Stop();
                udpServer.Stop();
            }
        }
    }
}
