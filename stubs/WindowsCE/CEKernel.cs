// Stands in for the Windows CE kernel calls that have no counterpart here: the hard reboot
// (KernelIoControl IOCTL_HAL_REBOOT / SetSystemPowerState), the NTLM user list (NTLMSetUserInfo),
// the wave-out volume and the system clock (SetSystemTime). It keeps the state the calls set; a reboot
// is recorded, not done. The system clock is this machine's clock plus the offset in <data>/.clock
// (8 bytes, nanoseconds), which stubs/cepaths.c adds to every time the programs read.
using System;
using System.Collections.Generic;
using System.IO;

namespace WindowsCE
{
    public static class CEKernel
    {
        public static int RebootCount = 0;
        public static DateTime LastReboot = DateTime.MinValue;
        public static readonly Dictionary<string, string> NtlmUsers = new Dictionary<string, string>();
        public static uint WaveOutVolume = 0xFFFFFFFF;

        public static bool Reboot()
        {
            RebootCount++;
            LastReboot = DateTime.Now;
            Console.Error.WriteLine("[WindowsCE stand-in] reboot requested at {0:yyyy-MM-dd HH:mm:ss}", LastReboot);
            return true;
        }

        /// <summary>
        /// The data folder, which stands for the device's file system (start.sh sets CEPATHS_ROOT).
        /// </summary>
        public static string DataFolder
        {
            get { return Environment.GetEnvironmentVariable("CEPATHS_ROOT") ?? Environment.CurrentDirectory; }
        }

        /// <summary>
        /// Sets the system clock to the UTC time: DateTime.UtcNow already carries the present offset.
        /// </summary>
        public static bool SetSystemTime(DateTime utc)
        {
            string file = Path.Combine(DataFolder, ".clock");
            using (FileStream stream = new FileStream(file, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite))
            {
                byte[] data = new byte[8];
                long offset = stream.Read(data, 0, 8) == 8 ? BitConverter.ToInt64(data, 0) : 0;
                offset += (utc - DateTime.UtcNow).Ticks * 100;
                stream.Position = 0;
                stream.Write(BitConverter.GetBytes(offset), 0, 8);
            }
            return true;
        }

        public static bool NTLMSetUserInfo(string user, string password)
        {
            if (string.IsNullOrEmpty(user)) return false;
            lock (NtlmUsers) NtlmUsers[user] = password;
            return true;
        }
    }
}
