using System;
using Microsoft.Win32;
using WindowsCE;

namespace SelreFen.OS
{
    /// <summary>
    /// The USB function (device side) identity the calibrator shows to a PC: vendor and product id of
    /// the serial function client, kept in the registry; UpdateUFNController makes the controller
    /// enumerate again with them.
    /// </summary>
    public static class USBFn
    {
        private const string ClientKey = @"Drivers\USB\FunctionDrivers\Serial_Class";

        public static void GetVIDPID(out ushort vid, out ushort pid)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ClientKey))
            {
                vid = key == null ? (ushort)0 : Convert.ToUInt16(key.GetValue("idVendor", 0));
                pid = key == null ? (ushort)0 : Convert.ToUInt16(key.GetValue("idProduct", 0));
            }
        }

        public static void SetVIDPID(ushort vid, ushort pid)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(ClientKey))
            {
                key.SetValue("idVendor", (int)vid, RegistryValueKind.DWord);
                key.SetValue("idProduct", (int)pid, RegistryValueKind.DWord);
            }
        }

        public static void UpdateUFNController()
        {
            ushort vid, pid;
            GetVIDPID(out vid, out pid);
            CEDevices.ReenumerateUsbFunction(vid, pid);
        }
    }
}
