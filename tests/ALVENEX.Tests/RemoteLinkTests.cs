/*
 * Feeds SCPI text to ScpiListener over a TCP server and a UDP socket on port 8000, and over a
 * simulated BLE module that socat links to COM2. The receive handlers pass raw bytes and the
 * sending client to WriteToCommandBuffer, and the answers are expected back on the same link. The
 * BLE test first enables Bluetooth with an SCPI command, which sets up the module by AT commands.
 * It then exchanges lines with a TCP peer that the module program serves on port 18009.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ALVENEX.BTLE;
using ALVENEX.Communication.Comm;
using SelreFen.Protocols.SCPI;
using Xunit;

namespace ALVENEX.Tests
{
    // Tests that start child processes run one at a time.
    [Collection("Child processes")]
    public class RemoteLinkTests
    {
        [Fact]
        public void TcpAndUdpOnPort8000ReachScpiListenerAndGetItsAnswer()
        {
            // The handler answers by writing to the out buffer and returns true to report success.
            ScpiListener.Entity.AddCommands(new SCommand("*IDN?", info => { ScpiListener.Entity.WriteToOutBuffer("ALVENEX,TEST"); return true; }));
            // Wired as CommClients.InitializeNetSocket wires them.
            IEthernetUdpSocket udpServer = new IEthernetUdpSocket(8000);
            // TCP and UDP have separate port spaces, so both servers can bind 8000.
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
                    // A single read, with a 5 s timeout, must hold the whole reply.
                    int count = stream.Read(reply, 0, reply.Length);
                    // The reply ends as the request did.
                    Assert.Equal("ALVENEX,TEST\r\n", Encoding.ASCII.GetString(reply, 0, count));
                }

                // Port 0 lets the operating system choose a free local port.
                using (UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                {
                    udp.Client.ReceiveTimeout = 5000;
                    byte[] request = Encoding.ASCII.GetBytes("*IDN?\n");
                    IPEndPoint server = new IPEndPoint(IPAddress.Loopback, 8000);
                    // UDP datagrams can be lost or sent before the server is ready, so the request
                    // is sent again every tenth pass (about once a second) for up to 5 s until
                    // something arrives.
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
                // Stops both servers even after a failure so that port 8000 is released.
                tcpServer.Stop();
                udpServer.Stop();
            }
        }

        /// <summary>
        /// The BLE module stand-in on a socat pair (COM2 in the working folder is the program's end)
        /// and a peer on its 127.0.0.1 port: SYSTem:COMMunicate:BLUEtooth 1 sets the module up by AT
        /// commands, then a line from the peer reaches the SCPI commands and the answer (the module's
        /// name) goes back to the peer.
        /// </summary>
        [Fact]
        public void BleModuleIsSetUpAndCarriesScpiBetweenPeerAndListener()
        {
            // When RunUnderPreload returns true, the rest of the body does not run in this
            // process.
            if (ControllerTests.RunUnderPreload("BleModuleIsSetUp"))
                return;
            string dir = Environment.CurrentDirectory;
            string moduleEnd = Path.Combine(dir, "COM2.module");
            string standIn = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/BLEModule/bin/Debug/BLEModule.exe"));
            // UseShellExecute false starts socat directly with its arguments.
            Process socat = Process.Start(new ProcessStartInfo("socat", string.Format("pty,raw,echo=0,link={0} pty,raw,echo=0,link={1}", Path.Combine(dir, "COM2"), moduleEnd)) { UseShellExecute = false });
            Process module = null;
            try
            {
                // Waits up to 5 s for socat to create both link files.
                for (int i = 0; i < 50 && !(File.Exists(Path.Combine(dir, "COM2")) && File.Exists(moduleEnd)); i++)
                    System.Threading.Thread.Sleep(100);
                module = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\" 18009", standIn, moduleEnd)) { UseShellExecute = false });
                // Waits up to 10 s until something listens on port 18009, where the module program
                // serves the peer.
                for (int i = 0; i < 100 && !System.Array.Exists(System.Net.NetworkInformation.IPGlobalProperties.GetIPGlobalProperties().GetActiveTcpListeners(), e => e.Port == 18009); i++)
                    System.Threading.Thread.Sleep(100);
                // Registers the application's commands so that SYST:COMM:BLUE exists.
                ALVENEX.SCPI.SCPICommand.InitialApplicationCommands();
                // Bluetooth is enabled in the settings before the command that turns the module
                // on.
                ALVENEX.Core.Settings.ALVENEXHost.BTEnable = true;
                // No client is given, and the asserts right after the call expect the module to be
                // open already.
                ScpiListener.Entity.WriteToCommandBuffer(Encoding.ASCII.GetBytes("SYST:COMM:BLUE 1"), null);
                Assert.True(BLE.Entity.IsModuleOpened);
                // The "Name=" entry holds text that itself begins with "Name=", so Substring(5) at
                // 383 strips those five characters to get the bare name.
                Assert.StartsWith("Name=", BLE.Entity.DeviceInfo["Name="]);

                using (TcpClient peer = new TcpClient("127.0.0.1", 18009))
                {
                    peer.ReceiveTimeout = 5000;
                    // A short pause after connecting before the first line is sent.
                    System.Threading.Thread.Sleep(300);
                    byte[] request = Encoding.ASCII.GetBytes("SYST:COMM:BLUE:NAME?\r\n");
                    peer.GetStream().Write(request, 0, request.Length);
                    byte[] answer = new byte[64];
                    int n = peer.GetStream().Read(answer, 0, answer.Length);
                    Assert.Equal(BLE.Entity.DeviceInfo["Name="].Substring(5), Encoding.ASCII.GetString(answer, 0, n).Trim());

                    // Live data upload: the DATA:LIVe? answer (version,base64) comes unasked until it is turned off.
                    request = Encoding.ASCII.GetBytes("DATA:LIVe:UPLoad 1,1000\r\n");
                    peer.GetStream().Write(request, 0, request.Length);
                    // The first line read after the request is expected to be a live-data answer,
                    // beginning with the feature version and a comma.
                    Assert.StartsWith(ALVENEX.CloudClient.LinkToServer.LiveData.FeatureVersion + ",", new StreamReader(peer.GetStream(), Encoding.ASCII).ReadLine());
                    request = Encoding.ASCII.GetBytes("DATA:LIVe:UPLoad 0\r\n");
                    peer.GetStream().Write(request, 0, request.Length);
                    // After upload is turned off, the data already sent is drained for 500 ms. A
                    // further 1.5 s, longer than the 1000 period asked for, must then bring
                    // nothing new.
                    System.Threading.Thread.Sleep(500);
                    while (peer.Available > 0)
                        peer.GetStream().Read(answer, 0, answer.Length);
                    System.Threading.Thread.Sleep(1500);
                    Assert.Equal(0, peer.Available);
                }
            }
            finally
            {
                // Turns the BLE slave link off before killing the processes that serve it.
                CommClients.InitializeBLESlave(false);
                if (module != null && !module.HasExited) module.Kill();
                if (!socat.HasExited) socat.Kill();
            }
        }
    }
}
