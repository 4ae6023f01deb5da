using System;
using System.Collections.Generic;
using SelreFen.Comm.Dispatcher;
using SelreFen.CRC;

namespace SelreFen.Protocols.CppiV3
{
    /// <summary>
    /// A CppiV3 telegram (the temperature controller board's protocol and its loader).
    ///
    /// Frame, requests and responses alike; multi-byte fields big-endian (high byte first):
    ///   offset  size  field
    ///   0       1     start byte 0xA5 (<see cref="SOF"/>)
    ///   1       1     version, <see cref="CppiV3TelegramVersion"/> (R3 = 0x03)
    ///   2       1     target address (the program sends to the board at 0x01)
    ///   3       1     source address (the program is 0x02)
    ///   4       2     command code
    ///   6       1     serial number of the request (0 .. 254), repeated in its response
    ///   7       1     status: 0x00 in a request, a <see cref="CppiV3TelegramStatus"/> in a response
    ///   8       2     N, length of the data block
    ///   10      N     data block
    ///   10+N    2     CRC over bytes 0 .. 9+N, <see cref="CRCCoding.BigEndianCoding"/>
    ///                 (CRC-16/CCITT-FALSE: poly 0x1021, init 0xFFFF), high byte first
    /// The response swaps target and source and repeats version, command code and serial number;
    /// its data block is <see cref="ResponseData"/>. Frames that answer another request are
    /// dropped.
    /// Example: firmware version request, serial 7: A5 03 01 02 00 06 07 00 00 00 + CRC.
    /// </summary>
    public class CppiV3Telegram : ITelegram
    {
        public const byte SOF = 0xA5;
        public const int FRAME_OVERHEAD = 12;

        private readonly CppiV3TelegramVersion version;
        private readonly byte target;
        private readonly byte source;
        private readonly ushort code;
        private readonly byte serialNumber;
        private readonly CppiV3TelegramStatus status;
        private readonly byte[] block;

        public CppiV3Telegram(CppiV3TelegramVersion version, byte target, byte source, ushort code, byte serialNumber, byte[] block)
            : this(version, target, source, code, serialNumber, CppiV3TelegramStatus.OK, block)
        {
        }

        /// <summary>
        /// A response (or a request when status is OK).
        /// </summary>
        public CppiV3Telegram(CppiV3TelegramVersion version, byte target, byte source, ushort code, byte serialNumber, CppiV3TelegramStatus status, byte[] block)
        {
            this.version = version;
            this.target = target;
            this.source = source;
            this.code = code;
            this.serialNumber = serialNumber;
            this.status = status;
            this.block = block ?? new byte[0];
        }

        public CppiV3TelegramVersion Version
        {
            get { return version; }
        }

        public byte Target
        {
            get { return target; }
        }

        public byte Source
        {
            get { return source; }
        }

        public ushort Code
        {
            get { return code; }
        }

        public byte SerialNumber
        {
            get { return serialNumber; }
        }

        public CppiV3TelegramStatus TelegramStatus
        {
            get { return status; }
        }

        /// <summary>
        /// The data block of this telegram.
        /// </summary>
        public byte[] Block
        {
            get { return block; }
        }

        /// <summary>
        /// The data a response carries; empty for a telegram that is no valid response.
        /// </summary>
        public byte[] ResponseData
        {
            get { return IsInvalidTelegram() ? new byte[0] : block; }
        }

        public bool IsOK()
        {
            return status == CppiV3TelegramStatus.OK;
        }

        /// <summary>
        /// True when no valid response came for the request.
        /// </summary>
        public bool IsInvalidTelegram()
        {
            return status == CppiV3TelegramStatus.Timeout;
        }

        public byte[] Telegram
        {
            get
            {
                byte[] frame = new byte[block.Length + FRAME_OVERHEAD];
                frame[0] = SOF;
                frame[1] = (byte)version;
                frame[2] = target;
                frame[3] = source;
                frame[4] = (byte)(code >> 8);
                frame[5] = (byte)code;
                frame[6] = serialNumber;
                frame[7] = (byte)status;
                frame[8] = (byte)(block.Length >> 8);
                frame[9] = (byte)block.Length;
                Array.Copy(block, 0, frame, 10, block.Length);
                uint crc = new CRCEntity(CRCCoding.BigEndianCoding).Sum(frame, 0, 10 + block.Length);
                frame[10 + block.Length] = (byte)(crc >> 8);
                frame[11 + block.Length] = (byte)crc;
                return frame;
            }
        }

        /// <summary>
        /// The response to this request: addresses swapped, same version, code and serial number.
        /// </summary>
        public CppiV3Telegram CreateResponse(CppiV3TelegramStatus status, byte[] data)
        {
            return new CppiV3Telegram(version, source, target, code, serialNumber, status, data);
        }

        /// <summary>
        /// Whether response answers this request.
        /// </summary>
        public bool IsAnsweredBy(CppiV3Telegram response)
        {
            return response.Target == source && response.Source == target && response.Code == code
                && response.SerialNumber == serialNumber && response.Version == version;
        }

        /// <summary>
        /// The valid frames in buffer[offset .. offset + count); bytes that start no valid frame
        /// (noise, a corrupted frame) are skipped. nextOffset is where an incomplete frame at the end
        /// begins, or offset + count.
        /// </summary>
        public static List<CppiV3Telegram> Parse(byte[] buffer, int offset, int count, out int nextOffset)
        {
            return FrameScanner.Scan<CppiV3Telegram>(buffer, offset, count, Read, out nextOffset);
        }

        /// <summary>
        /// <see cref="FrameReader{T}"/> for CppiV3 frames.
        /// </summary>
        public static int Read(IList<byte> data, int start, int end, out CppiV3Telegram telegram)
        {
            telegram = null;
            if (data[start] != SOF)
                return -1;
            if (end - start < 10)
                return 0;
            int n = FrameScanner.ReadUInt16(data, start + 8);
            int length = n + FRAME_OVERHEAD;
            if (end - start < length)
                return 0;
            uint crc = new CRCEntity(CRCCoding.BigEndianCoding).Sum(data, start, 10 + n);
            if (crc != FrameScanner.ReadUInt16(data, start + 10 + n))
                return -1;
            byte[] block = new byte[n];
            for (int i = 0; i < n; i++)
                block[i] = data[start + 10 + i];
            telegram = new CppiV3Telegram((CppiV3TelegramVersion)data[start + 1], data[start + 2], data[start + 3],
                (ushort)FrameScanner.ReadUInt16(data, start + 4), data[start + 6], (CppiV3TelegramStatus)data[start + 7], block);
            return length;
        }
    }
}
