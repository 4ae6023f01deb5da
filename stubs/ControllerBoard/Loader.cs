// Stands in for the flash loader of the temperature controller board: answers the Cppi V3 loader codes
// 0xFD00-0xFD08 that App.Updater's CstV3Loader sends on COM3 (handshake, checksum, baud rate, erase,
// download data, complete, exit; addresses and lengths little-endian). It keeps the flash the loader
// writes; the checksum (CRC-16/XMODEM) is computed over what was written.
using System;
using System.Text;
using System.Text.RegularExpressions;
using SelreFen.Conversion;
using SelreFen.CRC;

namespace ControllerBoard
{
    public class Loader
    {
        const uint FlashStart = 0x08020000, FlashLength = 0xE0000;
        readonly byte[] flash = new byte[FlashLength];

        /// <summary>Firmware version (Vxx.xx.xx.xx) found in the image after the loader exits, else null.</summary>
        public string LoadedVersion;

        /// <summary>The answer's data, or null when the request cannot be carried out.</summary>
        public byte[] Handle(ushort code, byte[] d)
        {
            switch (code)
            {
                case 0xfd00:
                case 0xfd04:
                case 0xfd07:
                    return new byte[0];
                case 0xfd03:
                    if (d.Length < 8 || !InFlash(U32(d, 0), U32(d, 4)))
                        return null;
                    ushort crc = (ushort)new CRCEntity(CRCCoding.FULL_BITS).Sum(flash, (int)(U32(d, 0) - FlashStart), (int)U32(d, 4));
                    return IBitConverter.GetBytes(crc, true);
                case 0xfd05:
                    if (d.Length < 8 || !InFlash(U32(d, 0), 0))
                        return null;
                    uint start = U32(d, 0) - FlashStart;
                    for (uint a = start; a < FlashLength && a - start < U32(d, 4); a++)
                        flash[a] = 0xFF;
                    return new byte[0];
                case 0xfd06:
                    if (d.Length <= 4 || !InFlash(U32(d, 0), (uint)d.Length - 4))
                        return null;
                    Array.Copy(d, 4, flash, U32(d, 0) - FlashStart, d.Length - 4);
                    return new byte[0];
                case 0xfd08:
                    Match m = Regex.Match(Encoding.ASCII.GetString(flash), "V\\d{2}\\.\\d{2}\\.\\d{2}\\.\\d{2,}");
                    LoadedVersion = m.Success ? m.Value : null;
                    return new byte[0];
            }
            return null;
        }

        static bool InFlash(uint address, uint length)
        {
            return address >= FlashStart && address - FlashStart + length <= FlashLength;
        }

        static uint U32(byte[] d, int i)
        {
            return IBitConverter.ToUInt32(d, i, true);
        }
    }
}
