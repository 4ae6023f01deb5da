// Stands in for the flash loader of the electrical measurement board: answers the CST loader protocol V2
// requests (frames as SelreFen.Protocols.CSTLoaderV2 describes them) that App.Updater's CstV2Loader sends
// on COM0: handshake, download parameters, baud rate, erase, download data, checksum, complete, exit.
// It keeps the flash the loader writes; the checksum is computed over what was written.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using SelreFen.CRC;
using SelreFen.Comm.Dispatcher;
using SelreFen.Protocols.CSTLoaderV2;

namespace ElectricalBoard
{
    public class Loader
    {
        // The board's flash: package length, package and erase response times (ms); the interrupt vector
        // table at the start of the flash (first VectorLength bytes of the file), the code after it.
        const ushort PackageLength = 2048, PackageMs = 1000, EraseMs = 20000;
        const uint FlashStart = 0x08020000, FlashLength = 0xE0000, VectorLength = 0x200;
        readonly byte[] flash = new byte[FlashLength];

        /// <summary>Firmware version found in the image after the loader exits, else null.</summary>
        public string LoadedVersion;

        /// <summary>
        /// Reads one request frame at the start of received: the used byte count, 0 when more bytes are
        /// needed, -1 when the bytes are no request frame.
        /// </summary>
        public static int Read(List<byte> received, out CSTLoaderV2Command request)
        {
            request = null;
            for (int i = 0; i < CSTLoaderV2Telegram.HEADER.Length && i < received.Count; i++)
                if (received[i] != CSTLoaderV2Telegram.HEADER[i])
                    return -1;
            if (received.Count < 9)
                return 0;
            CRCEntity crc = new CRCEntity(CRCCoding.BigEndianCoding);
            if (crc.Sum(received, 0, 7) != FrameScanner.ReadUInt16(received, 7))
                return -1;
            int n = FrameScanner.ReadUInt16(received, 5);
            int length = n > 0 ? 9 + n + 2 : 9;
            if (received.Count < length)
                return 0;
            if (n > 0 && crc.Sum(received, 9, n) != FrameScanner.ReadUInt16(received, 9 + n))
                return -1;
            request = new CSTLoaderV2Command(received[2], received[3], received[4], received.GetRange(9, n).ToArray());
            return length;
        }

        public CSTLoaderV2Response Answer(CSTLoaderV2Command request)
        {
            byte[] d = request.Block;
            List<byte> reply = new List<byte>();
            bool ok = true;
            switch (request.Command)
            {
                case CSTLoaderV2Telegram.COMMAND_DEV_SOFT_RESET:
                case CSTLoaderV2Telegram.COMMAND_CHANGE_BAUDRATE:
                case CSTLoaderV2Telegram.COMMAND_COMPLETE:
                    break;
                case CSTLoaderV2Telegram.COMMAND_GET_DOWNLOAD_PARAM:
                    Put(reply, PackageLength, 2); Put(reply, PackageMs, 2); Put(reply, EraseMs, 2);
                    Put(reply, FlashStart, 4); Put(reply, VectorLength, 4); Put(reply, 0, 4);
                    Put(reply, FlashStart + VectorLength, 4); Put(reply, FlashLength - VectorLength, 4); Put(reply, VectorLength, 4);
                    break;
                case CSTLoaderV2Telegram.COMMAND_ERASE_FLASH:
                    ok = InFlash(U32(d, 0), 0);
                    if (ok)
                        for (uint a = U32(d, 0) - FlashStart; a < FlashLength && a - (U32(d, 0) - FlashStart) < U32(d, 4); a++)
                            flash[a] = 0xFF;
                    break;
                case CSTLoaderV2Telegram.COMMAND_DOWNLOAD_DATA:
                    ok = d.Length > 4 && InFlash(U32(d, 0), d.Length - 4);
                    if (ok)
                        Array.Copy(d, 4, flash, U32(d, 0) - FlashStart, d.Length - 4);
                    break;
                case CSTLoaderV2Telegram.COMMAND_CALC_FW_CHECKSUM:
                    ok = InFlash(U32(d, 0), (int)U32(d, 4));
                    if (ok)
                        Put(reply, new CRCEntity(CRCCoding.BigEndianCoding).Sum(flash, (int)(U32(d, 0) - FlashStart), (int)U32(d, 4)), 2);
                    break;
                case CSTLoaderV2Telegram.COMMAND_EXIT_LOADER:
                    Match m = Regex.Match(Encoding.ASCII.GetString(flash), "V\\d{1,10}\\.\\d{1,10}\\.\\d{1,10}\\.\\d{1,10}");
                    LoadedVersion = m.Success ? m.Value : null;
                    break;
                default:
                    ok = false;
                    break;
            }
            return new CSTLoaderV2Response(request.Master, request.Slave, (byte)(request.Command - CSTLoaderV2Telegram.RESPONSE_OFFSET),
                ok ? CSTLoaderV2Telegram.STATUS_OK : (byte)0, reply.ToArray());
        }

        bool InFlash(uint address, int length)
        {
            return address >= FlashStart && address - FlashStart + (uint)length <= FlashLength;
        }

        static uint U32(byte[] d, int i)
        {
            return (uint)(d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]);
        }

        static void Put(List<byte> b, uint value, int bytes)
        {
            for (int i = bytes - 1; i >= 0; i--)
                b.Add((byte)(value >> (8 * i)));
        }
    }
}
