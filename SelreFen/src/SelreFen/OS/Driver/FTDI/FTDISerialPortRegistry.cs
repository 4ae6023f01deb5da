using System;
using Microsoft.Win32;

namespace SelreFen.OS.Driver.FTDI
{
    /// <summary>
    /// Registers the FTDI USB-serial driver for the FT232 (VID 0x0403 = 1027, PID 0x6001 = 24577) so
    /// Windows CE loads it as a COM port when the device is plugged in.
    /// </summary>
    public static class FTDISerialPortRegistry
    {
        public static void InitializeFtdiPort232(string driverDll)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Drivers\USB\LoadClients\1027_24577\Default\Default\FTDI_DEVICE"))
            {
                key.SetValue("DLL", driverDll, RegistryValueKind.String);
            }
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(@"Drivers\USB\ClientDrivers\FTDI_DEVICE"))
            {
                key.SetValue("DLL", driverDll, RegistryValueKind.String);
                key.SetValue("Prefix", "COM", RegistryValueKind.String);
            }
        }
    }
}
