/*
 * Drives the program's SCPI command table through a TCP server, as a host computer would. The
 * probe runs in a child process with simulated board settings: it waits for the electricity module
 * to initialize, registers the commands, serves them on a free loopback port, sends lines, and
 * reports each reply through BoardRig.Print for the test to check.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using ALVENEX.Communication.Comm;
using ALVENEX.Module.Electric;
using SelreFen.Protocols.SCPI;
using Xunit;

namespace ALVENEX.Tests
{
    /// <summary>
    /// Shares the collection with the other tests that start child processes, so they run one at a
    /// time.
    /// </summary>
    [Collection("Child processes")]
    public class ScpiInstrumentTests
    {
        [Fact]
        public void ChannelItemIsSetAndMeasuredOverTcp()
        {
            // The settings give a 50 °C block and 12 mA; switch=40 is handed through to the board
            // as it stands.
            Dictionary<string, string> values = BoardRig.Run("ALVENEX.Tests.ScpiInstrumentProbe.Run();", "block=50\nmA=12\nswitch=40\n");
            Assert.True(values.ContainsKey("init") && values["init"] == "True", values["output"]);
            // CH1 set to a 4-wire Pt100 (R0 100 Ω) reads the block's 50 °C (unit id 1001, °C).
            string[] reading = values["ch1"].Split(',');
            // The first field of the reading must lie within ±0.05 of 50.
            Assert.InRange(double.Parse(reading[0], CultureInfo.InvariantCulture), 49.95, 50.05);
            Assert.Equal("1001", reading[1]);
            // The RTD query answers with the quoted sensor name, an empty quoted field and the
            // wire count 4.
            Assert.Equal("\"Pt100(385)\",\"\",4", values["rtd"]);
            // HART is CH1's only: asked of CH2 it is refused and the error queued.
            Assert.StartsWith("366,", values["error"]);
        }
    }

    /// <summary>The command table on the program's TCP server; commands sent as a host would.</summary>
    public static class ScpiInstrumentProbe
    {
        public static void Run()
        {
            bool? initialized = null;
            Electricity.OnElectricityInitialized = ok => initialized = ok;
            Electricity.PowerOn();
            Electricity.StartInitializer(true);
            BoardRig.WaitFor(() => initialized != null, 30);
            BoardRig.Print("init", initialized);
            // Stops early when initializing failed; the test then fails on its "init" assert and
            // shows the output.
            if (initialized != true) return;

            ALVENEX.SCPI.SCPICommand.InitialApplicationCommands();
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            // A free port is found by binding port 0 and letting it go again.
            free.Stop();
            IEthernetTcpServer server = new IEthernetTcpServer(IPAddress.Loopback, port);
            server.OnTcpServerReceived += (buffer, client) => ScpiListener.Entity.WriteToCommandBuffer(buffer, client);
            server.Start();

            using (TcpClient client = new TcpClient("127.0.0.1", port))
            {
                StreamReader reader = new StreamReader(client.GetStream(), Encoding.ASCII);
                // 40 s allows time for slow measurements before ReadLine gives up.
                client.GetStream().ReadTimeout = 40000;
                // The server takes one line a read, so each line waits for its reply.
                Send(client, "SENS:ELEC:CHIT1 RTD;:SENS:ELEC:RTDC:LRTD1 \"Pt100(385)\",100,4;:SENS:ELEC:RTDC1?");
                BoardRig.Print("rtd", reader.ReadLine());
                string ch1 = null;
                // Each pass sends one query and reads one reply until CH1 reads within 0.5 of 50.
                BoardRig.WaitFor(() =>
                {
                    Send(client, "MEAS:ELEC1?");
                    ch1 = reader.ReadLine();
                    double value;
                    // Only the value before the first comma is parsed, using invariant culture.
                    return double.TryParse(ch1.Split(',')[0], NumberStyles.Float, CultureInfo.InvariantCulture, out value) && System.Math.Abs(value - 50) < 0.5;
                }, 10);
                BoardRig.Print("ch1", ch1);
                // The HART request and the error query go in one line, so the single reply is the
                // queued error.
                Send(client, "SENS:ELEC:CHIT2 HART;:SYST:ERR?");
                BoardRig.Print("error", reader.ReadLine());
            }
        }

        /// <summary>
        /// Adds the newline that ends a command line.
        /// </summary>
        static void Send(TcpClient client, string line)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(line + "\n");
            client.GetStream().Write(bytes, 0, bytes.Length);
        }
    }
}
