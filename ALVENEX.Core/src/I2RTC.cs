/*
 * Reads and sets a real-time clock over I2C, converting between a SYSTEMTIME and the chip's BCD
 * register bytes. The static constructor creates and initializes one driver instance, which both
 * public methods share. Both methods return false instead of throwing when the bus access fails.
 * The top bit of the month byte written by SetSysTime is the same bit GetSysTime reads to choose
 * between 1900 and 2000.
 */
using System;

using Microsoft.Win32;
using SelreFen.OS;

namespace ALVENEX.Core
{
    /// <summary>
    /// I2C实时时钟
    /// </summary>
    public class I2RTC
    {
        private static i2csdk.I2CDriver i2c = null;

        static I2RTC()
        {
            i2c = new i2csdk.I2CDriver();
            i2c.Initialize();
        }

        /// <summary>
        /// 获取系统当前时间(UTC时间)
        /// </summary>
        public static bool GetSysTime(out SYSTEMTIME lpTime)
        {
            // The struct is pre-filled with the host's UTC time, so fields the chip does not
            // supply, such as milliseconds, keep the host's values.
            lpTime = new SYSTEMTIME(DateTime.UtcNow);
            try
            {
                byte[] data = new byte[8];
                i2c.Read(i2c.Handle, 0xA2, 0x01, (byte)data.Length, ref data);
                // Each byte is masked down to its time bits before BCD decoding; for example, a
                // seconds byte of 0x59 decodes to 59.
                lpTime.wSecond = BCD2DEC((byte)(data[0] & 0x7F));
                lpTime.wMinute = BCD2DEC((byte)(data[1] & 0x7f));
                lpTime.wHour = BCD2DEC((byte)(data[2] & 0x3f));
                lpTime.wDay = BCD2DEC((byte)(data[3] & 0x3f));
                lpTime.wDayOfWeek = (byte)(data[4] & 0x07);
                lpTime.wMonth = BCD2DEC((byte)(data[5] & 0x1f));
                // The top bit of the month byte picks the century: set means 19xx, clear means
                // 20xx.
                if ((data[5] & 0x80) == 0x80)
                {
                    lpTime.wYear = (ushort)(BCD2DEC(data[6]) + 1900);
                }
                else
                {
                    lpTime.wYear = (ushort)(BCD2DEC(data[6]) + 2000);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// 设置系统始终(UTC)
        /// </summary>
        public static bool SetSysTime(SYSTEMTIME lpTime)
        {
            try
            {
                // A leading 0x00 byte is followed by seven time bytes, so index ends at 8 and only
                // the first 8 of the 16 buffer bytes are written.
                byte[] data = new byte[16];
                int index = 0;

                data[index++] = 0x00;
                data[index++] = DEC2BCD((byte)lpTime.wSecond);
                data[index++] = DEC2BCD((byte)lpTime.wMinute);
                data[index++] = DEC2BCD((byte)lpTime.wHour);
                data[index++] = DEC2BCD((byte)lpTime.wDay);
                data[index++] = (byte)lpTime.wDayOfWeek;
                // Years before 2000 are stored as an offset from 1900 with the month's top bit
                // set, which is the case GetSysTime checks for.
                if (lpTime.wYear >= 2000)
                {
                    data[index++] = DEC2BCD((byte)(lpTime.wMonth));
                    data[index++] = DEC2BCD((byte)(lpTime.wYear - 2000));
                }
                else
                {
                    data[index++] = (byte)(DEC2BCD((byte)(lpTime.wMonth)) | 0x80);
                    data[index++] = DEC2BCD((byte)(lpTime.wYear - 1900));
                }

                return i2c.Write(i2c.Handle, 0xA2, 0x00, (byte)index, ref data);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Packed BCD to binary: the high nibble holds the tens and the low nibble the ones, so
        /// 0x45 gives 4 * 10 + 5 = 45.
        /// </summary>
        private static Byte BCD2DEC(Byte b)
        {
            return ((byte)((b >> 4) * 10 + (b & 0x0f)));
        }

        private static Byte DEC2BCD(Byte d)
        {
            // Division binds tighter than the shift, so 45 becomes (4 << 4) | 5 = 0x45. Inputs
            // above 99 do not fit in two BCD digits.
            return ((byte)(d / 10 << 4 | d % 10));
        }
    }
}
