/*
 * Parses and builds loader response frames. Read checks, in order, the fixed header bytes, the
 * header CRC, the length, and the block with its own CRC. It then copies the frame out and hands
 * it to the list constructor, which picks the fields by position. Read returns -1 to reject the
 * bytes at start, 0 when more data is needed, and otherwise the number of bytes the frame uses.
 */
using System.Collections.Generic;
using SelreFen.Comm.Dispatcher;
using SelreFen.CRC;

namespace SelreFen.Protocols.CSTLoaderV2
{
    /// <summary>
    /// A loader response, see <see cref="CSTLoaderV2Telegram"/> for the frame.
    /// </summary>
    public class CSTLoaderV2Response : CSTLoaderV2Telegram
    {
        /// <summary>
        /// Ten bytes: the fields up to the status at offset 7, plus the header CRC at offsets 8 and
        /// 9.
        /// </summary>
        public const int RESPONSE_HEADER_LENGTH = 10;
        /// <summary>
        /// Status of the response made up for a request that got no valid reply.
        /// </summary>
        public const byte STATUS_TIMEOUT = 0xFF;

        public CSTLoaderV2Response(byte master, byte slave, byte command, byte status, byte[] block)
            : base(master, slave, command, block)
        {
            Status = status;
        }

        /// <summary>
        /// A received frame whose CRCs are already checked.
        /// </summary>
        public CSTLoaderV2Response(List<byte> frame)
            : this(frame[2], frame[3], frame[4], frame[7], frame.GetRange(RESPONSE_HEADER_LENGTH, FrameScanner.ReadUInt16(frame, 5)).ToArray())
        {
        }

        public byte Status { get; private set; }

        public bool IsOK()
        {
            return Status == STATUS_OK;
        }

        public override byte[] Telegram
        {
            get { return Frame(new byte[] { Master, Slave, Command, (byte)(Block.Length >> 8), (byte)Block.Length, Status }); }
        }

        /// <summary>
        /// <see cref="FrameReader{T}"/> for response frames.
        /// </summary>
        public static int Read(IList<byte> data, int start, int end, out CSTLoaderV2Telegram telegram)
        {
            telegram = null;
            // Only the header bytes that have already arrived are compared. A partial header that
            // matches so far therefore leads to a wait (0) rather than a rejection.
            for (int i = 0; i < HEADER.Length && start + i < end; i++)
            {
                if (data[start + i] != HEADER[i])
                    return -1;
            }
            if (end - start < RESPONSE_HEADER_LENGTH)
                return 0;
            CRCEntity crc = new CRCEntity(CRCCoding.BigEndianCoding);
            // The header CRC is computed over bytes 0 to 7 and compared with the value stored at
            // offsets 8 and 9.
            if (crc.Sum(data, start, RESPONSE_HEADER_LENGTH - 2) != FrameScanner.ReadUInt16(data, start + 8))
                return -1;
            int n = FrameScanner.ReadUInt16(data, start + 5);
            // A block of n bytes is followed by its own 2-byte CRC, so n = 4 gives 10 + 4 + 2 = 16
            // bytes. When n = 0 there is neither a block nor a second CRC, and the frame is 10
            // bytes.
            int length = n > 0 ? RESPONSE_HEADER_LENGTH + n + 2 : RESPONSE_HEADER_LENGTH;
            if (end - start < length)
                return 0;
            if (n > 0 && crc.Sum(data, start + RESPONSE_HEADER_LENGTH, n) != FrameScanner.ReadUInt16(data, start + RESPONSE_HEADER_LENGTH + n))
                return -1;
            List<byte> frame = new List<byte>(length);
            for (int i = 0; i < length; i++)
                frame.Add(data[start + i]);
            telegram = new CSTLoaderV2Response(frame);
            return length;
        }
    }
}
