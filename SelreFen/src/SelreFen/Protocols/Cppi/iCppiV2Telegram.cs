using System;
using System.Collections.Generic;
using SelreFen.Comm.Dispatcher;
using SelreFen.CRC;

namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// A CppiV2 telegram: Cppi with a flag byte that tells ordinary commands from the reset
    /// command every device takes whatever its address.
    ///
    /// Frame, requests and responses alike; multi-byte fields big-endian (high byte first):
    ///   offset  size  field
    ///   0       1     start byte 0x5A (<see cref="SOF"/>)
    ///   1       1     device address (0x00 with <see cref="CME_RESET_CMD"/>)
    ///   2       1     flag: <see cref="CME_COMMAND"/> (0x01) or <see cref="CME_RESET_CMD"/> (0x02)
    ///   3       2     command code
    ///   5       1     status: 0x00 in a request, an <see cref="iCppiV2TelegramStatus"/> in a response
    ///   6       2     N, length of the data block
    ///   8       N     data block
    ///   8+N     2     CRC over bytes 0 .. 7+N, <see cref="CRCCoding.BigEndianCoding"/>
    ///                 (CRC-16/CCITT-FALSE), high byte first
    /// A response repeats the request's flag and command code; the address is the answering
    /// device's (any address answers a reset).
    /// </summary>
    public class iCppiV2Telegram : ITelegram
    {
        public const byte SOF = 0x5A;
        public const byte CME_COMMAND = 0x01;
        public const byte CME_RESET_CMD = 0x02;
        public const int FRAME_OVERHEAD = 10;

        private readonly byte address;
        private readonly byte flag;
        private readonly ushort code;
        private readonly iCppiV2TelegramStatus status;
        private readonly byte[] block;

        /// <summary>
        /// A request without address (flag <see cref="CME_RESET_CMD"/>) and without data.
        /// </summary>
        public iCppiV2Telegram(byte flag, ushort code)
            : this(0x00, flag, code, null)
        {
        }

        public iCppiV2Telegram(byte address, byte flag, ushort code, byte[] block)
            : this(address, flag, code, iCppiV2TelegramStatus.OK, block)
        {
        }

        public iCppiV2Telegram(byte address, byte flag, ushort code, iCppiV2TelegramStatus status, byte[] block)
        {
            this.address = address;
            this.flag = flag;
            this.code = code;
            this.status = status;
            this.block = block ?? new byte[0];
        }

        public byte Address
        {
            get { return address; }
        }

        public byte Flag
        {
            get { return flag; }
        }

        public ushort Code
        {
            get { return code; }
        }

        public iCppiV2TelegramStatus Status
        {
            get { return status; }
        }

        public byte[] Block
        {
            get { return block; }
        }

        public int Length
        {
            get { return block.Length; }
        }

        public byte[] Telegram
        {
            get
            {
                byte[] frame = new byte[block.Length + FRAME_OVERHEAD];
                frame[0] = SOF;
                frame[1] = address;
                frame[2] = flag;
                frame[3] = (byte)(code >> 8);
                frame[4] = (byte)code;
                frame[5] = (byte)status;
                frame[6] = (byte)(block.Length >> 8);
                frame[7] = (byte)block.Length;
                Array.Copy(block, 0, frame, 8, block.Length);
                uint crc = new CRCEntity(CRCCoding.BigEndianCoding).Sum(frame, 0, 8 + block.Length);
                frame[8 + block.Length] = (byte)(crc >> 8);
                frame[9 + block.Length] = (byte)crc;
                return frame;
            }
        }

        public static bool IsStatusOk(iCppiV2Telegram telegram)
        {
            return telegram != null && telegram.Status == iCppiV2TelegramStatus.OK;
        }

        /// <summary>
        /// <see cref="FrameReader{T}"/> for CppiV2 frames.
        /// </summary>
        public static int Read(IList<byte> data, int start, int end, out iCppiV2Telegram telegram)
        {
            telegram = null;
            if (data[start] != SOF)
                return -1;
            if (end - start < 8)
                return 0;
            int n = FrameScanner.ReadUInt16(data, start + 6);
            int length = n + FRAME_OVERHEAD;
            if (end - start < length)
                return 0;
            uint crc = new CRCEntity(CRCCoding.BigEndianCoding).Sum(data, start, 8 + n);
            if (crc != FrameScanner.ReadUInt16(data, start + 8 + n))
                return -1;
            byte[] block = new byte[n];
            for (int i = 0; i < n; i++)
                block[i] = data[start + 8 + i];
            telegram = new iCppiV2Telegram(data[start + 1], data[start + 2], (ushort)FrameScanner.ReadUInt16(data, start + 3), (iCppiV2TelegramStatus)data[start + 5], block);
            return length;
        }

        /// <summary>
        /// Whether response answers request: same flag and code, and from the addressed device
        /// unless the request is a reset.
        /// </summary>
        public static bool IsResponse(iCppiV2Telegram request, iCppiV2Telegram response)
        {
            return response.Flag == request.Flag && response.Code == request.Code
                && (request.Flag == CME_RESET_CMD || response.Address == request.Address);
        }
    }
}
