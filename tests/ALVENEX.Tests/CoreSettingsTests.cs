/*
 * Checks that host and USB-serial settings held in static properties are written to files and read
 * back after a restart. Each run is played by a separate application domain, with a temporary
 * current directory where the settings files land. The values read back travel to the test as one
 * joined string through domain data.
 */
using System;
using System.IO;
using System.IO.Ports;
using ALVENEX.Core.Settings;
using ALVENEX.Core.Settings.Configs;
using SelreFen.Application.Core;
using Xunit;

namespace ALVENEX.Tests
{
    public class CoreSettingsTests
    {
        /// <summary>
        /// Static and free of captured state, so DoCallBack can run it inside another domain.
        /// </summary>
        private static void Write()
        {
            ALVENEXHost.SerialNumber = "SN-4711";
            ALVENEXHost.SetRange(-25f, 155.5f, TemperatureUnit.F);
            USBToSerialSettings.BaudRate = 9600;
            USBToSerialSettings.Parity = Parity.Even;
        }

        private static void Read()
        {
            // Write never sets DataBits, so the expected 8 is the value read when it was left
            // untouched.
            AppDomain.CurrentDomain.SetData("read", string.Join("|", ALVENEXHost.SerialNumber, ALVENEXHost.RangeLow, ALVENEXHost.RangeHigh,
                ALVENEXHost.RangeUnit.Id, USBToSerialSettings.BaudRate, USBToSerialSettings.Parity, USBToSerialSettings.DataBits));
        }

        [Fact]
        public void HostAndUsbSettingsKeepTheirValuesAcrossARestart()
        {
            string dir = Path.Combine(Path.GetTempPath(), "core-settings-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                // Each run is a fresh application domain, so the static settings load from the files.
                AppDomain first = AppDomain.CreateDomain("first", null, AppDomain.CurrentDomain.SetupInformation);
                first.DoCallBack(Write);
                AppDomain.Unload(first);
                AppDomain second = AppDomain.CreateDomain("second", null, AppDomain.CurrentDomain.SetupInformation);
                second.DoCallBack(Read);
                Assert.Equal("SN-4711|-25|155.5|1002|9600|Even|8", second.GetData("read"));
                AppDomain.Unload(second);
                // Shows that the settings were written under the temporary current directory,
                // which finally deletes along with its contents.
                Assert.NotEmpty(Directory.GetFileSystemEntries(dir));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
                Directory.Delete(dir, true);
            }
        }
    }
}
