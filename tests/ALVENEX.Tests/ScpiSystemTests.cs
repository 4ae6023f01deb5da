using System.Collections.Generic;
using System.IO;
using System.Text;
using ALVENEX.SCPI;
using SelreFen.Comm.Core;
using SelreFen.Protocols.SCPI;
using Xunit;

namespace ALVENEX.Tests
{
    // The command table goes into the process-wide ScpiListener, so the test runs in a child
    // process (under the CE path library), one child at a time.
    [Collection("Child processes")]
    public class ScpiSystemTests
    {
        /// <summary>
        /// A file goes to the instrument in two Base64 blocks, each with its 16-bit check
        /// (MMEMory:FILE), a block with a wrong check is refused, and the file reads back whole.
        /// A WLAN connect with an encryption type that is no WEPTYPE name is refused as a parameter error.
        /// </summary>
        [Fact]
        public void FileWrittenInCheckedBlocksReadsBack()
        {
            if (ControllerTests.RunUnderPreload("ScpiSystemTests"))
                return;
            SCPICommand.InitialApplicationCommands();
            string file = @"\Temp\scpi_system_test.bin";
            File.Delete(file);
            Client client = new Client();
            Send(string.Format("MMEM:FILE \"{0}\",SGVsbG8=,{1}", file, Crc("Hello")), client);
            Send(string.Format("MMEM:FILE \"{0}\",IFdvcmxk,1", file), client);
            Send("SYST:ERR?", client);
            Send(string.Format("MMEM:FILE \"{0}\",IFdvcmxk,{1}", file, Crc(" World")), client);
            Send(string.Format("MMEM:DATA? \"{0}\"", file), client);
            ALVENEX.Core.Settings.ALVENEXHost.WLANEnable = true;
            Send("SYST:COMM:SOCK:WLAN:CONN \"Lab\",\"WPA3\",\"secret\"", client);
            Send("SYST:ERR?", client);
            Assert.StartsWith("252,", client.Sent[0]);
            Assert.Equal("Hello World", Encoding.ASCII.GetString(System.Convert.FromBase64String(client.Sent[1])));
            Assert.StartsWith("-220,", client.Sent[2]);
        }

        private static ushort Crc(string text)
        {
            return (ushort)new SelreFen.CRC.CRCEntity(SelreFen.CRC.CRCCoding.BTS).Sum(Encoding.ASCII.GetBytes(text));
        }

        private static void Send(string line, Client client)
        {
            ScpiListener.Entity.WriteToCommandBuffer(Encoding.ASCII.GetBytes(line), client);
        }

        private class Client : IClient
        {
            public readonly List<string> Sent = new List<string>();
            public void Send(string message) { Sent.Add(message); }
            public void Send(byte[] bytes) { Sent.Add(Encoding.ASCII.GetString(bytes)); }
        }
    }
}
