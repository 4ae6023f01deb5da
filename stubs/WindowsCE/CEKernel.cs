// Stands in for the Windows CE kernel calls that have no counterpart here: the hard reboot
// (KernelIoControl IOCTL_HAL_REBOOT / SetSystemPowerState), the NTLM user list (NTLMSetUserInfo)
// and the wave-out volume. It keeps the state the calls set; a reboot is recorded, not done.
using System;
using System.Collections.Generic;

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

        public static bool NTLMSetUserInfo(string user, string password)
        {
            if (string.IsNullOrEmpty(user)) return false;
            lock (NtlmUsers) NtlmUsers[user] = password;
            return true;
        }
    }
}
