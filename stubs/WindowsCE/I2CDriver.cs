// Stands in for the calibrator board's I2C bus driver (i2csdk.I2CDriver) and the real-time clock chip on the
// bus at address 0xA2. Every device keeps the registers written to it. The clock's time registers (1 seconds,
// 2 minutes, 3 hours, 4 day, 5 weekday, 6 month with bit 7 set for 19xx, 7 year; BCD) go on counting from the
// time last written to them, as the chip does; until a time is written the clock holds this machine's UTC time.
// As the chip on its battery, the clock keeps its time while the program is off (in <data folder>/.rtc: its offset
// from the system clock, which the time it counts from includes).
using System;
using System.Collections.Generic;
using System.IO;

namespace i2csdk
{
    public class I2CDriver
    {
        private const byte ClockAddress = 0xA2;
        private static readonly Dictionary<byte, byte[]> devices = new Dictionary<byte, byte[]>();
        private static readonly string clockFile = Path.Combine(WindowsCE.CEKernel.DataFolder, ".rtc");
        private static TimeSpan clockOffset = TimeSpan.Zero;
        private static int openCount = 0;
        private IntPtr handle = IntPtr.Zero;

        static I2CDriver()
        {
            long ticks;
            if (File.Exists(clockFile) && long.TryParse(File.ReadAllText(clockFile), out ticks)) clockOffset = new TimeSpan(ticks);
        }

        public IntPtr Handle
        {
            get { return handle; }
        }

        public bool Initialize()
        {
            if (handle == IntPtr.Zero)
            {
                lock (devices) handle = new IntPtr(++openCount);
            }
            return true;
        }

        public bool Read(IntPtr hI2C, byte address, byte register, byte length, ref byte[] data)
        {
            if (hI2C == IntPtr.Zero || hI2C != handle || data == null || data.Length < length) return false;
            lock (devices)
            {
                byte[] registers = Registers(address);
                Array.Copy(registers, register, data, 0, Math.Min(length, registers.Length - register));
            }
            return true;
        }

        public bool Write(IntPtr hI2C, byte address, byte register, byte length, ref byte[] data)
        {
            if (hI2C == IntPtr.Zero || hI2C != handle || data == null || data.Length < length) return false;
            lock (devices)
            {
                byte[] registers = Registers(address);
                Array.Copy(data, 0, registers, register, Math.Min(length, registers.Length - register));
                if (address == ClockAddress && register <= 7 && register + length > 1)
                {
                    try
                    {
                        clockOffset = ClockTime(registers) - DateTime.UtcNow;
                        File.WriteAllText(clockFile, clockOffset.Ticks.ToString());
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        // Not a valid date: the chip keeps the bytes, the time goes on as before.
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// The device's registers; the clock's time registers are brought up to its present time.
        /// </summary>
        private static byte[] Registers(byte address)
        {
            byte[] registers;
            if (!devices.TryGetValue(address, out registers))
            {
                registers = new byte[256];
                devices[address] = registers;
            }
            if (address == ClockAddress)
            {
                DateTime now = DateTime.UtcNow + clockOffset;
                registers[1] = Bcd(now.Second);
                registers[2] = Bcd(now.Minute);
                registers[3] = Bcd(now.Hour);
                registers[4] = Bcd(now.Day);
                registers[5] = (byte)now.DayOfWeek;
                registers[6] = (byte)(Bcd(now.Month) | (now.Year < 2000 ? 0x80 : 0));
                registers[7] = Bcd(now.Year % 100);
            }
            return registers;
        }

        private static DateTime ClockTime(byte[] registers)
        {
            int year = Dec(registers[7]) + ((registers[6] & 0x80) != 0 ? 1900 : 2000);
            return new DateTime(year, Dec((byte)(registers[6] & 0x1F)), Dec((byte)(registers[4] & 0x3F)),
                Dec((byte)(registers[3] & 0x3F)), Dec((byte)(registers[2] & 0x7F)), Dec((byte)(registers[1] & 0x7F)));
        }

        private static byte Bcd(int value)
        {
            return (byte)(value / 10 << 4 | value % 10);
        }

        private static int Dec(byte bcd)
        {
            return (bcd >> 4) * 10 + (bcd & 0x0F);
        }
    }
}
