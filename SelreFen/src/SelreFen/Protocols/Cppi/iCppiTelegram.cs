using System;
using System.Collections.Generic;
using SelreFen.Comm.Dispatcher;
using SelreFen.CRC;

namespace SelreFen.Protocols.Cppi
{
    /// <summary>
    /// A Cppi telegram (the electrical board's protocol; the controller board also forwards
    /// commands to its sub-modules with it).
    ///
    /// Frame, requests and responses alike; multi-byte fields big-endian (high byte first):
    ///   offset  size  field
    ///   0       1     start byte 0x55 (<see cref="SOF"/>)
    ///   1       1     device address (a response carries the address of the device answering)
    ///   2       2     command code
    ///   4       1     status: 0x00 in a request, an <see cref="iCppiTelegramStatus"/> in a response
    ///   5       2     N, length of the data block (0 .. 65535)
    ///   7       N     data block
    ///   7+N     2     CRC over bytes 0 .. 6+N, <see cref="CRCCoding.BigEndianCoding"/>
    ///                 (CRC-16/CCITT-FALSE: poly 0x1021, init 0xFFFF), high byte first
    /// A response answers the request with the same address and command code.
    /// Example: GetFirmwareVersion of device 1 is 55 01 00 06 00 00 00 + CRC.
    /// </summary>
    public class iCppiTelegram : ITelegram
    {
        public const byte SOF = 0x55;
        /// <summary>
        /// Bytes of a frame around the data block.
        /// </summary>
        public const int FRAME_OVERHEAD = 9;

        private readonly byte address;
        private readonly ushort code;
        private readonly iCppiTelegramStatus status;
        private readonly byte[] block;

        public iCppiTelegram(byte address, ushort code)
            : this(address, code, iCppiTelegramStatus.Ok, null)
        {
        }

        public iCppiTelegram(byte address, ushort code, byte[] block)
            : this(address, code, iCppiTelegramStatus.Ok, block)
        {
        }

        /// <summary>
        /// A response (or a request when status is Ok).
        /// </summary>
        public iCppiTelegram(byte address, ushort code, iCppiTelegramStatus status, byte[] block)
        {
            this.address = address;
            this.code = code;
            this.status = status;
            this.block = block ?? new byte[0];
        }

        public byte Address
        {
            get { return address; }
        }

        public ushort Code
        {
            get { return code; }
        }

        public iCppiTelegramStatus Status
        {
            get { return status; }
        }

        /// <summary>
        /// The data block.
        /// </summary>
        public byte[] Block
        {
            get { return block; }
        }

        /// <summary>
        /// Length of the data block.
        /// </summary>
        public ushort Length
        {
            get { return (ushort)block.Length; }
        }

        public byte[] Telegram
        {
            get
            {
                byte[] frame = new byte[block.Length + FRAME_OVERHEAD];
                frame[0] = SOF;
                frame[1] = address;
                frame[2] = (byte)(code >> 8);
                frame[3] = (byte)code;
                frame[4] = (byte)status;
                frame[5] = (byte)(block.Length >> 8);
                frame[6] = (byte)block.Length;
                Array.Copy(block, 0, frame, 7, block.Length);
                uint crc = new CRCEntity(CRCCoding.BigEndianCoding).Sum(frame, 0, 7 + block.Length);
                frame[7 + block.Length] = (byte)(crc >> 8);
                frame[8 + block.Length] = (byte)crc;
                return frame;
            }
        }

        public static bool IsStatusOk(iCppiTelegram telegram)
        {
            return telegram != null && telegram.Status == iCppiTelegramStatus.Ok;
        }

        /// <summary>
        /// The valid frames in buffer[offset .. offset + count); bytes that start no valid frame
        /// (noise, a corrupted frame) are skipped. nextOffset is where an incomplete frame at the end
        /// begins, or offset + count.
        /// </summary>
        public static List<iCppiTelegram> Parse(byte[] buffer, int offset, int count, out int nextOffset)
        {
            return FrameScanner.Scan<iCppiTelegram>(buffer, offset, count, Read, out nextOffset);
        }

        /// <summary>
        /// <see cref="FrameReader{T}"/> for Cppi frames.
        /// </summary>
        public static int Read(IList<byte> data, int start, int end, out iCppiTelegram telegram)
        {
            telegram = null;
            if (data[start] != SOF)
                return -1;
            if (end - start < 7)
                return 0;
            int n = FrameScanner.ReadUInt16(data, start + 5);
            int length = n + FRAME_OVERHEAD;
            if (end - start < length)
                return 0;
            uint crc = new CRCEntity(CRCCoding.BigEndianCoding).Sum(data, start, 7 + n);
            if (crc != FrameScanner.ReadUInt16(data, start + 7 + n))
                return -1;
            byte[] block = new byte[n];
            for (int i = 0; i < n; i++)
                block[i] = data[start + 7 + i];
            telegram = new iCppiTelegram(data[start + 1], (ushort)FrameScanner.ReadUInt16(data, start + 2), (iCppiTelegramStatus)data[start + 4], block);
            return length;
        }
    }
}
