/*
 * Computes 16- or 32-bit CRCs one bit at a time. The constructor picks the width, polynomial,
 * initial value, reflection and final XOR from a CRCCoding. Sum then runs either the reflected
 * (right-shifting) loop or the plain (left-shifting) loop and applies the final XOR. Reflect
 * mirrors the polynomial for the reflected loop.
 */
using System.Collections.Generic;

namespace SelreFen.CRC
{
    /// <summary>
    /// Computes the CRC of a byte sequence with one of the <see cref="CRCCoding"/> algorithms.
    /// </summary>
    public class CRCEntity
    {
        private readonly int width;
        private readonly uint poly;
        private readonly uint init;
        private readonly bool reflected;
        private readonly uint xorOut;

        public CRCEntity(CRCCoding coding)
        {
            switch (coding)
            {
                case CRCCoding.FULL_BITS:
                    width = 16; poly = 0x1021; init = 0x0000; reflected = false; xorOut = 0x0000;
                    break;
                case CRCCoding.GB:
                    width = 16; poly = 0x8005; init = 0xFFFF; reflected = true; xorOut = 0x0000;
                    break;
                case CRCCoding.BTS:
                    width = 16; poly = 0x1021; init = 0xFFFF; reflected = true; xorOut = 0xFFFF;
                    break;
                case CRCCoding.CRC32:
                    width = 32; poly = 0x04C11DB7; init = 0xFFFFFFFF; reflected = true; xorOut = 0xFFFFFFFF;
                    break;
                default:
                    // Any coding not listed above falls back to these parameters instead of
                    // throwing.
                    width = 16; poly = 0x1021; init = 0xFFFF; reflected = false; xorOut = 0x0000;
                    break;
            }
        }

        public uint Sum(IList<byte> data)
        {
            return Sum(data, 0, data.Count);
        }

        /// <summary>
        /// CRC of data[offset .. offset + count).
        /// </summary>
        public uint Sum(IList<byte> data, int offset, int count)
        {
            // Width 32 needs its own mask because C# masks a uint shift count to five bits; 1u <<
            // 32 is therefore 1 and would give a mask of 0.
            uint mask = width == 32 ? 0xFFFFFFFF : (1u << width) - 1;
            uint top = 1u << (width - 1);
            uint crc = init;
            if (reflected)
            {
                // The reflected loop shifts right, so the polynomial is mirrored: Reflect(0x1021,
                // 16) is 0x8408.
                uint rpoly = Reflect(poly, width);
                for (int i = offset; i < offset + count; i++)
                {
                    crc ^= data[i];
                    for (int bit = 0; bit < 8; bit++)
                        crc = (crc & 1) != 0 ? (crc >> 1) ^ rpoly : crc >> 1;
                }
            }
            else
            {
                for (int i = offset; i < offset + count; i++)
                {
                    // The plain loop feeds each byte into the top eight bits and tests the top
                    // bit; the mask drops bits shifted past the width.
                    crc ^= (uint)data[i] << (width - 8);
                    for (int bit = 0; bit < 8; bit++)
                        crc = (crc & top) != 0 ? ((crc << 1) ^ poly) & mask : (crc << 1) & mask;
                }
            }
            // Applies the final XOR, and the mask keeps a 16-bit result within the low 16 bits.
            return (crc ^ xorOut) & mask;
        }

        private static uint Reflect(uint value, int bits)
        {
            uint result = 0;
            for (int i = 0; i < bits; i++)
            {
                if ((value & (1u << i)) != 0)
                    result |= 1u << (bits - 1 - i);
            }
            return result;
        }
    }
}
