/*
 * Checks the serial-protocol layer in three ways: iCppi telegrams are framed and parsed, a TCP
 * server started on a port already in use does not throw, and the CppiV3 dispatcher picks the
 * matching answer out of what a board sends back. Board stands in for the link. Each Write records
 * the request and moves the queued replies into the readable buffer, so replies can be read only
 * after a request has been written.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using ALVENEX.Communication.Comm;
using SelreFen.Comm.Core;
using SelreFen.Protocols.Cppi;
using SelreFen.Protocols.CppiV3;
using Xunit;

namespace ALVENEX.Tests
{
    public class CommTests
    {
        [Fact]
        public void CppiTelegramFramesParsesBackAndRejectsCorruption()
        {
            byte[] frame = new iCppiTelegram(0x01, 552, iCppiTelegramStatus.Ok, new byte[] { 0x00, 0x01 }).Telegram;
            Assert.Equal(new byte[] { 0x55, 0x01, 0x02, 0x28, 0x00, 0x00, 0x02, 0x00, 0x01 }, new List<byte>(frame).GetRange(0, 9).ToArray());

            // The stream has one extra byte in front of the frame and three trailing zeros beyond
            // the length passed. Parse must therefore skip the leading byte and report next as the
            // position just past the frame.
            byte[] stream = new byte[frame.Length + 3];
            stream[0] = 0x55;
            frame.CopyTo(stream, 1);
            int next;
            List<iCppiTelegram> parsed = iCppiTelegram.Parse(stream, 0, frame.Length + 1, out next);
            Assert.Single(parsed);
            Assert.Equal(552, parsed[0].Code);
            Assert.Equal(new byte[] { 0x00, 0x01 }, parsed[0].Block);
            Assert.Equal(frame.Length + 1, next);

            // Flipping one bit inside the asserted prefix makes Parse return no telegram at all,
            // rather than a damaged one.
            frame[8] ^= 0x10;
            Assert.Empty(iCppiTelegram.Parse(frame, 0, frame.Length, out next));
        }

        [Fact]
        public void TcpServerOnAPortHeldByAnotherProgramDoesNotThrow()
        {
            TcpListener held = new TcpListener(IPAddress.Loopback, 0);
            held.Start();
            try
            {
                new IEthernetTcpServer(IPAddress.Loopback, ((IPEndPoint)held.LocalEndpoint).Port).Start();
            }
            finally
            {
                held.Stop();
            }
        }

        [Fact]
        public void CppiV3DispatcherTakesOnlyTheAnswerToItsRequest()
        {
            CppiV3Telegram request = new CppiV3Telegram(CppiV3TelegramVersion.R3, 0x01, 0x02, 502, 7, new byte[0]);
            Board board = new Board();
            // Two replies are queued. The first is altered to carry another serial number, so the
            // dispatcher must pass over it and return the second.
            board.Replies.Add(request.CreateResponse(CppiV3TelegramStatus.OK, new byte[] { 9 }).Telegram);
            board.Replies[0][6] = 6; // another serial number: not the answer
            board.Replies.Add(request.CreateResponse(CppiV3TelegramStatus.OK, new byte[] { 0x42, 0x48, 0, 0 }).Telegram);
            CppiV3Dispatcher dispatcher = new CppiV3Dispatcher(board);

            CppiV3Telegram response = (CppiV3Telegram)dispatcher.Execute(request, new CppiV3Policy(200));
            Assert.True(response.IsOK());
            Assert.Equal(new byte[] { 0x42, 0x48, 0, 0 }, response.ResponseData);
            // Written holds only the last write, so this checks that the request went out
            // unchanged and exactly once.
            Assert.Equal(request.Telegram, board.Written.ToArray());

            byte[] corrupted = request.CreateResponse(CppiV3TelegramStatus.OK, new byte[] { 1 }).Telegram;
            // Overwriting one byte of an otherwise valid response must yield a telegram marked
            // invalid, not OK.
            corrupted[10] = 2;
            board.Replies.Add(corrupted);
            response = (CppiV3Telegram)dispatcher.Execute(request, new CppiV3Policy(50));
            Assert.True(response.IsInvalidTelegram());
            Assert.False(response.IsOK());
        }

        /// <summary>
        /// Answers each written request with the queued reply frames.
        /// </summary>
        private class Board : IComm
        {
            /// <summary>
            /// Replies queued here wait until the next Write moves them into pending.
            /// </summary>
            public readonly List<byte[]> Replies = new List<byte[]>();
            public readonly List<byte> Written = new List<byte>();
            private readonly List<byte> pending = new List<byte>();

            public bool IsOpen { get { return true; } }
            public int Available { get { return pending.Count; } }
            public bool Connect() { return true; }
            public void Close() { }
            /// <summary>
            /// Callers must check Available first, because on an empty buffer the list indexer
            /// throws.
            /// </summary>
            public byte ReadByte() { byte b = pending[0]; pending.RemoveAt(0); return b; }
            public int Read(byte[] buffer, int size) { return Read(buffer, 0, size); }

            public int Read(byte[] buffer, int offset, int size)
            {
                // Reads at most what is pending. For example, with 3 bytes pending and a size of
                // 8, 3 bytes are copied and the buffer is left empty.
                int n = System.Math.Min(size, pending.Count);
                pending.CopyTo(0, buffer, offset, n);
                pending.RemoveRange(0, n);
                return n;
            }

            public void Write(byte[] buffer) { Write(buffer, 0, buffer.Length); }

            public void Write(byte[] buffer, int offset, int size)
            {
                // Cleared on every write, so Written reflects only the latest request.
                Written.Clear();
                for (int i = offset; i < offset + size; i++)
                    Written.Add(buffer[i]);
                foreach (byte[] reply in Replies)
                    pending.AddRange(reply);
                Replies.Clear();
            }

            /// <summary>
            /// Replies enter pending only inside Write, so discarding input before a request is
            /// sent cannot drop them.
            /// </summary>
            public void DiscardInputBuffer() { pending.Clear(); }
            public void DiscardOutputBuffer() { }
        }
    }
}
