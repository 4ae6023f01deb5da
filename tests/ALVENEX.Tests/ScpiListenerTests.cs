/*
 * Registers a unit and a set of command patterns on the shared ScpiListener, then feeds it text
 * through a recording IClient. The tests check how headers match short and long forms, numeric
 * suffixes, optional parts, quoted and unit-scaled parameters, and which standard errors are
 * queued. Handlers either reply through WriteToOutBuffer or store the parsed CommandInfo in a
 * static list that Send clears and turns into joined parameter values.
 */
using System.Collections.Generic;
using System.Text;
using SelreFen.Comm.Core;
using SelreFen.Protocols.SCPI;
using Xunit;

namespace ALVENEX.Tests
{
    public class ScpiListenerTests
    {
        /// <summary>
        /// Shared by the handlers; every Send clears it first so that it holds only that line's
        /// commands.
        /// </summary>
        private static readonly List<CommandInfo> received = new List<CommandInfo>();

        /// <summary>
        /// A static constructor registers the unit and commands once, before the first test uses
        /// the shared listener.
        /// </summary>
        static ScpiListenerTests()
        {
            // mv scales by 1e-3, so "5mV" is read as 0.005.
            ScpiListener.Entity.AddUnits(new UnitInfo(UnitType.Volt, "mv", "v", 1e-3));
            ScpiListener.Entity.AddCommands(new SCommand[] {
                new SCommand("MEASure[:SCALar]:ELECtricity#(1,2,3)?", Measure),
                new SCommand("[SOURce:]TEMPerature:STATus:CONTrol <Numeric>,<Numeric>[,0|1,<Numeric>]", Record),
                new SCommand("SENSe:ELECtricity:RTDChannel#(1,2) <QuoteStr>,<UnquoStr>,2|3|4", Record),
                new SCommand("SYSTem:KLOCk 0|1|ON|OFF", Record),
                new SCommand("DISPlay:BRIGhtness Percentage|Value,<Numeric>", Record),
                new SCommand("SYSTem:ERRor[:NEXT]?", NextError) });
        }

        private static bool Measure(CommandInfo commandInfo)
        {
            // Replies "PV" plus the first numeric suffix; a header without a suffix gives 1, as
            // the PV1 below shows.
            ScpiListener.Entity.WriteToOutBuffer("PV" + commandInfo.NumericSuffix[0]);
            return true;
        }

        private static bool NextError(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(ScpiListener.Entity.GetNextErrorItem());
            return true;
        }

        private static bool Record(CommandInfo commandInfo)
        {
            received.Add(commandInfo);
            return true;
        }

        private static string[] Send(string line, Client client)
        {
            received.Clear();
            ScpiListener.Entity.WriteToCommandBuffer(Encoding.ASCII.GetBytes(line), client);
            // Each recorded command becomes its parameter values joined by "|".
            return received.ConvertAll(c => string.Join("|", System.Array.ConvertAll(c.ParamInfo, p => p.Value))).ToArray();
        }

        [Fact]
        public void MatchesFormsSuffixesOptionalPartsAndParameters()
        {
            Client client = new Client();
            Send("MEAS:ELEC2?", client);
            Send("measure:scalar:electricity3?;MEAS:ELEC?", client);
            // Two commands in one line give one reply, "PV3;PV1", so a line's answers are joined
            // with ';' and sent together.
            Assert.Equal(new[] { "PV2", "PV3;PV1" }, client.Sent.ToArray());

            Assert.Equal(new[] { "50|1||" }, Send("TEMP:STAT:CONT 50,1", client));  // the optional group left out: empty values
            // A leading colon, the full STATUS form and spaces after commas are all accepted.
            Assert.Equal(new[] { "50|1|1|2.5" }, Send(":SOURce:TEMP:STATUS:CONT 50, 1, 1, 2.5", client));
            // The comma inside the quotes stays part of the first value, and the quotes are
            // removed.
            Assert.Equal(new[] { "Pt100, A|385|3" }, Send("SENS:ELEC:RTDC2 \"Pt100, A\",385,3", client));
            Assert.Equal(2, received[0].NumericSuffix[0]);
            // "percentage" comes back as the defined form "Percentage", and 5mV is scaled to 0.005
            // as a Decimal.
            Assert.Equal(new[] { "Percentage|0.005" }, Send("DISP:BRIG percentage,5mV", client));
            Assert.Equal(ParameterType.Decimal, received[0].ParamInfo[1].Type);
        }

        [Fact]
        public void QueuesStandardErrorsForUnknownHeaderAndBadParameter()
        {
            Client client = new Client();
            // Clears the status and error queue so that errors from earlier lines are not counted.
            Send("*CLS", client);
            ScpiListener.Entity.ClearErrorQueue();
            ScpiListener.Entity.StandardEventStatus = 0;

            // Suffix 4 is outside (1,2,3), 7 is none of 0|1|ON|OFF, and RTDC1 gets one of its
            // three parameters, so no handler runs for any of the three.
            Send("MEAS:ELEC4?", client);
            Send("SYST:KLOC 7", client);
            Send("SENS:ELEC:RTDC1 \"Pt100\"", client);
            Assert.Empty(received);
            Assert.True((ScpiListener.Entity.StandardEventStatus & StandardEventStatusRegister.CME) != 0);

            // The three errors come back in the order they happened, and a fourth query finds the
            // queue empty.
            Send("SYST:ERR?;SYST:ERR?;SYST:ERR?;SYST:ERR?", client);
            Assert.Equal("-113,\"Undefined header;MEAS:ELEC4?\";-224,\"InvalidParameterValue;SYST:KLOC 7\";"
                + "-109,\"Missing parameter;SENS:ELEC:RTDC1 \"Pt100\"\";0,\"No error\"", client.Sent[client.Sent.Count - 1]);
        }

        /// <summary>
        /// Keeps every reply in order so that tests can read the last one sent.
        /// </summary>
        private class Client : IClient
        {
            public readonly List<string> Sent = new List<string>();
            public void Send(string message) { Sent.Add(message); }
            public void Send(byte[] bytes) { Sent.Add(Encoding.ASCII.GetString(bytes)); }
        }
    }
}
