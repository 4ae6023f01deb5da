// Stands in for the electrical measurement board (Cppi on the pseudo-terminal linked to COM0, and its
// flash loader's CST loader V2 frames there, see Loader.cs) and
// for the HART transmitter on its channel A (HART frames on the pseudo-terminal linked to COM1).
// Usage: ElectricalBoard <cppi-pty> [<hart-pty>] [<state-file>]
// The state file holds plain "key=value" lines, read on every poll: block (block temperature, °C,
// shared with the controller stand-in), mA, V (source values), switch (switch set temperature, °C),
// ref (1 when a reference probe is plugged in).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using ALVENEX.FieldBus.HART;
using SelreFen.Protocols.Cppi;
using SelreFen.Protocols.CSTLoaderV2;

namespace ElectricalBoard
{
    public static class Program
    {
        static readonly Board board = new Board();
        static readonly Loader loader = new Loader();

        public static void Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: ElectricalBoard <cppi-pty> [<hart-pty>] [<state-file>]");
                return;
            }
            board.StateFile = args.Length > 2 ? args[2] : null;
            if (args.Length > 1)
                new Thread(() => Serve(args[1], HartReplies)) { IsBackground = true }.Start();
            Serve(args[0], CppiReplies);
        }

        static void Serve(string path, Func<List<byte>, FileStream, int> answer)
        {
            using (FileStream stream = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
            {
                List<byte> received = new List<byte>();
                byte[] buffer = new byte[512];
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < n; i++) received.Add(buffer[i]);
                    int used;
                    while (received.Count > 0 && (used = answer(received, stream)) != 0)
                        received.RemoveRange(0, used > 0 ? used : 1);
                }
            }
        }

        static int CppiReplies(List<byte> received, FileStream stream)
        {
            CSTLoaderV2Command loaderRequest;
            int loaderUsed = Loader.Read(received, out loaderRequest);
            if (loaderUsed >= 0)
            {
                if (loaderUsed > 0)
                {
                    byte[] answer = loader.Answer(loaderRequest).Telegram;
                    stream.Write(answer, 0, answer.Length);
                    stream.Flush();
                    if (loader.LoadedVersion != null)
                        board.FirmwareVersion = "ATC-ELEC " + loader.LoadedVersion;
                }
                return loaderUsed;
            }
            iCppiTelegram request;
            int used = iCppiTelegram.Read(received, 0, received.Count, out request);
            if (used > 0)
            {
                iCppiTelegram reply = board.Answer(request);
                byte[] bytes = reply.Telegram;
                stream.Write(bytes, 0, bytes.Length);
                stream.Flush();
            }
            return used;
        }

        static int HartReplies(List<byte> received, FileStream stream)
        {
            HartFrame request;
            int used = HartFrame.TryParse(received.ToArray(), received.Count, out request);
            if (used > 0 && !request.IsResponse)
            {
                HartFrame reply = board.Transmitter.Answer(request);
                if (reply != null)
                {
                    byte[] bytes = reply.ToBytes(5);
                    stream.Write(bytes, 0, bytes.Length);
                    stream.Flush();
                }
            }
            return used;
        }
    }
}
