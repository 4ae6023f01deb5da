// Stands in for the BLE module on COM2 that ALVENEX.BTLE.BLE drives (019: BLESalve, BLESettingProfile).
// Usage: BLEModule <pty> [<peer-port>]
// In command mode each line from the program is an AT command: the set commands (SR, SE, SS, ST, SN, PS,
// PC, SUW ...) are kept and answered "AOK", "D" dumps what is kept, "V" gives the version, "SF" and "PZ"
// clear, "I" enters MLDP. In MLDP, while a peer (the phone) is connected on 127.0.0.1:<peer-port>
// (default 8002), lines go through unchanged both ways.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace BLEModule
{
    /// <summary>
    /// Main reads the pty in raw chunks, splits them into commands ended by CR or LF, and passes
    /// each to Answer, which parses NAME,value and returns the reply text that Reply writes back.
    /// ServePeers runs on a background thread and shares peer, mldp and the stored settings with
    /// Main under sync. Once MLDP is on and a peer is connected, port bytes skip command parsing
    /// entirely.
    /// </summary>
    public static class Program
    {
        private const string Address = "001EC0000002";
        private static readonly Dictionary<string, string> settings = new Dictionary<string, string>();
        private static readonly List<string> privateServices = new List<string>();
        private static readonly Dictionary<string, string> serverValues = new Dictionary<string, string>();
        private static readonly object sync = new object();
        private static FileStream port;
        private static NetworkStream peer;
        private static bool mldp;

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: BLEModule <pty> [<peer-port>]");
                return;
            }
            Reset();
            int peerPort = args.Length > 1 ? int.Parse(args[1]) : 8002;
            Thread listener = new Thread(() => ServePeers(peerPort));
            listener.IsBackground = true;
            listener.Start();
            using (port = new FileStream(args[0], FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
            {
                StringBuilder line = new StringBuilder();
                byte[] buffer = new byte[512];
                int n;
                while ((n = port.Read(buffer, 0, buffer.Length)) > 0)
                {
                    lock (sync)
                    {
                        if (mldp && peer != null)
                        {
                            Forward(peer, buffer, n);
                            continue;
                        }
                    }
                    line.Append(Encoding.ASCII.GetString(buffer, 0, n));
                    string text = line.ToString();
                    int end;
                    while ((end = text.IndexOfAny(new char[] { '\r', '\n' })) >= 0)
                    {
                        string command = text.Substring(0, end).Trim();
                        text = text.Substring(end + 1);
                        if (command.Length > 0)
                            Reply(Answer(command));
                    }
                    // Any text after the last CR or LF is kept, so a command split across reads is
                    // joined with the next chunk.
                    line.Length = 0;
                    line.Append(text);
                }
            }
        }

        private static void Reset()
        {
            settings.Clear();
            settings["SN"] = "BLE_" + Address.Substring(8);
            settings["SR"] = "00000000";
            settings["SS"] = "C0000000";
            privateServices.Clear();
            serverValues.Clear();
        }

        private static string Answer(string command)
        {
            lock (sync)
            {
                int comma = command.IndexOf(',');
                string name = (comma < 0 ? command : command.Substring(0, comma)).ToUpperInvariant();
                string value = comma < 0 ? string.Empty : command.Substring(comma + 1);
                switch (name)
                {
                    case "D":
                        return string.Format("BTA={0}\r\nName={1}\r\nConnected={2}\r\nAuthen=0\r\nFeatures={3}\r\nServices={4}\r\n",
                            Address, settings["SN"], peer != null ? "yes" : "no", settings["SR"], settings["SS"]);
                    case "V":
                        return "BLEModule stand-in V1.00\r\nHW 1.0\r\n";
                    case "I":
                        mldp = true;
                        return "MLDP\r\n";
                    case "SF":
                        Reset();
                        return "AOK\r\n";
                    case "PZ":
                        privateServices.Clear();
                        serverValues.Clear();
                        return "AOK\r\n";
                    case "PS":
                    case "PC":
                        if (value.Length == 0) return "ERR\r\n";
                        privateServices.Add(command);
                        return "AOK\r\n";
                    case "SUW":
                        int uuidEnd = value.IndexOf(',');
                        // A value with no comma, or one starting with a comma, gives ERR; the UUID
                        // is the text before the first comma.
                        if (uuidEnd <= 0) return "ERR\r\n";
                        serverValues[value.Substring(0, uuidEnd)] = value.Substring(uuidEnd + 1);
                        return "AOK\r\n";
                    case "SR":
                    case "SE":
                    case "SS":
                    case "ST":
                    case "SN":
                        if (value.Length == 0) return "ERR\r\n";
                        settings[name] = value;
                        return "AOK\r\n";
                    default:
                        return "ERR\r\n";
                }
            }
        }

        private static void Reply(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            port.Write(bytes, 0, bytes.Length);
            port.Flush();
        }

        /// <summary>
        /// One peer at a time; what it sends goes to the program while the module is in MLDP.
        /// </summary>
        private static void ServePeers(int peerPort)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, peerPort);
            listener.Start();
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    NetworkStream stream = client.GetStream();
                    lock (sync)
                        peer = stream;
                    byte[] buffer = new byte[512];
                    int n;
                    try
                    {
                        while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            lock (sync)
                            {
                                if (mldp)
                                    Forward(port, buffer, n);
                            }
                        }
                    }
                    catch (IOException) { }
                    lock (sync)
                        peer = null;
                }
            }
        }

        private static void Forward(Stream to, byte[] buffer, int count)
        {
            try
            {
                to.Write(buffer, 0, count);
                to.Flush();
            }
            catch (IOException) { }
        }
    }
}
