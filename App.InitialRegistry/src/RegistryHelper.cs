/*
 * Prepares the device registry for the application installed under PROGRAM_PATH, and can undo its
 * startup part. InitializeAllRegistry runs the full setup in a fixed order: font links, the
 * bootloader launch entry, volume, display driver, a hidden explorer, the FTP server, the power
 * idle timeout, the FTDI serial port, and last the touch controller values. CancelLanuchExe
 * restores explorer.exe as the launched shell. Most keys are opened with OpenSubKey and skipped
 * when absent, while the touch keys are created if needed. ReBoot restarts the device through a
 * kernel I/O control code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using Microsoft.Win32;
using SelreFen.OS;
using SelreFen.OS.IO;
using SelreFen.OS.Driver.FTDI;

namespace App.InitialRegistry
{
    public class RegistryHelper
    {
        #region PROGRAM_PATH
        public const string PROGRAM_PATH = "\\FlashDisk\\ALVENEX";
        #endregion

        #region Device
        /// <summary>
        /// Reads and writes the DWORD "Show" under HKLM\Explorer, where any nonzero value means
        /// shown. The getter returns true when the key or value is missing, and the setter does
        /// nothing when the key is missing.
        /// </summary>
        public static bool ExplorerShowable
        {
            get
            {
                bool isShow = true;
                RegistryKey key = Registry.LocalMachine.OpenSubKey("Explorer", true);
                if (key != null)
                {
                    object value = key.GetValue("Show");
                    if (value != null) isShow = (((int)value == 0 ? false : true));
                    key.Close();
                }
                return isShow;
            }
            set
            {
                RegistryKey key = Registry.LocalMachine.OpenSubKey("Explorer", true);
                if (key != null)
                {
                    key.SetValue("Show", value ? 1 : 0);
                    key.Close();
                }
            }
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Maps five face names to the NSimSun face of simsun.ttc in the application's Fonts
        /// folder, e.g. "Tahoma" to "\FlashDisk\ALVENEX\system\Fonts\simsun.ttc,NSimSun", and
        /// passes the table to FontManager.SetRegFontLink. Each name may be added once only, since
        /// Dictionary.Add throws on a duplicate key.
        /// </summary>
        public static void InitializeFonts()
        {
            string savePath = String.Format(@"{0}\system\Fonts", PROGRAM_PATH);
            var fonts = new Dictionary<string, string>();
            fonts.Add("Lucida Sans Unicode", string.Format(@"{0}\simsun.ttc,NSimSun", savePath));
            fonts.Add("Tahoma", string.Format(@"{0}\simsun.ttc,NSimSun", savePath));
            fonts.Add("Arial Narrow", string.Format(@"{0}\simsun.ttc,NSimSun", savePath));

            fonts.Add("Arial", string.Format(@"{0}\simsun.ttc,NSimSun", savePath));
            fonts.Add("Bitstream Vera Sans Mono", string.Format(@"{0}\simsun.ttc,NSimSun", savePath));

            FontManager.SetRegFontLink(fonts);

        }

        public static void InitializeAllRegistry()
        {
            InitializeFonts();
            SetLanuchExe();
            // The volume and display-driver values are written only when their keys already exist,
            // since OpenSubKey returns null for a missing key rather than creating it.
            RegistryKey krVolume = Registry.CurrentUser.OpenSubKey(@"ControlPanel\Volume", true);
            if (krVolume != null)
            {
                krVolume.SetValue("Screen", 0);
                krVolume.SetValue("Mute", 3);
                krVolume.Close();
            }
            RegistryKey kr = Registry.LocalMachine.OpenSubKey(@"SYSTEM\GDI\Drivers", true);
            if (kr != null)
            {
                kr.SetValue("EnableDMABlts", 0);
                kr.Close();
            }

            ExplorerShowable = false;
            FontManager.ClearTypeEnabled = true;
            Utility.CloseAutoDST();
            SelreFen.OS.Native.HourglassCursorEnabled = false;
            SelreFen.OS.Native.NTLMSetUserInfo("ftpuser", "PASSWORD_PLACEHOLDER");
            #region Enable FTPServer
            // Turns the FTP server on with authentication required and anonymous access off. It is
            // rooted at \ and lists ftpuser, the name passed to NTLMSetUserInfo just above.
            RegistryKey krFtp = Registry.LocalMachine.OpenSubKey(@"Comm\FTPD", true);
            if (krFtp != null)
            {
                krFtp.SetValue("IsEnabled", 1);
                krFtp.SetValue("UseAuthentication", 1);
                krFtp.SetValue("AllowAnonymous", 0);
                krFtp.SetValue("DefaultDir", @"\");
                krFtp.SetValue("UserList", "ftpuser");
                krFtp.Close();
            }
            #endregion
            RegistryKey keyTimeout = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Control\Power\Timeouts", true);
            if (keyTimeout != null)
            {
                keyTimeout.SetValue("ACUserIdle", 0);
                keyTimeout.Close();
            }
            FTDISerialPortRegistry.InitializeFtdiPort232(@"FlashDisk\ALVENEX\system\FTDI\ftdi_ser.dll");

            CheckScreenOperationMode();
        }

        /// <summary>
        /// Returns true when the number after the last '.' of the kernel version is below 4:
        /// "V1.0.3" gives 3 and true, while "V1.0.12" gives 12 and false. A last part that is not a
        /// plain integer makes int.Parse throw, which returns false.
        /// </summary>
        private static bool CheckSystemVersionLow()
        {
            string kerVersion = string.Empty;
            try
            {
                kerVersion = (Registry.GetValue(@"HKEY_LOCAL_MACHINE\Ident", "KernelVersion", "") ?? "").ToString();
                if (int.Parse(kerVersion.Split('.').Last()) < 4)
                {
                    return true;
                }
                return false;
            }
            catch { return false; }
        }

        /// <summary>
        /// 解决跑马线问题，需要配置I2C1以轮询模式工作
        /// </summary>
        public static void CheckScreenOperationMode()
        {
            // Each step opens or creates its key with CreateSubKey and writes the DWORD only when
            // the current value is not already the wanted int, so repeated runs leave a correct
            // value untouched. Exceptions are swallowed, and finally closes the key.
            const string I2C1Path = @"drivers\builtin\touch\i2c1";
            const string TouchPath = @"drivers\builtin\touch";
            const string PollDataValueName = @"PollData";
            const string OrderValueName = @"Order";

            RegistryKey krTouchI2C1 = null;
            try
            {
                krTouchI2C1 = Registry.LocalMachine.CreateSubKey(I2C1Path);
                object data;
                data = null;
                if (krTouchI2C1 != null) data = krTouchI2C1.GetValue(PollDataValueName);
                if (!(data != null && data is int && 1 == (int)data))
                {
                    krTouchI2C1.SetValue(PollDataValueName, 1, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex) { }
            finally
            {
                if (krTouchI2C1 != null)
                {
                    krTouchI2C1.Close();
                    krTouchI2C1 = null;
                }
            }

            // On kernels that CheckSystemVersionLow reports as older, only PollData is set and the
            // touch Order value is left as it is.
            if (CheckSystemVersionLow())
            {
                return;
            }

            RegistryKey krTouch = null;
            try
            {
                krTouch = Registry.LocalMachine.CreateSubKey(TouchPath);
                object data;
                data=null;
                if (krTouch != null) data = krTouch.GetValue(OrderValueName);
                if (!(data != null && data is int && 640 == (int)data))
                {
                    krTouch.SetValue(OrderValueName, 640, RegistryValueKind.DWord);
                }
            }
            catch (Exception ex) { }
            finally
            {
                if (krTouch != null)
                {
                    krTouch.Close();
                    krTouch = null;
                }
            }
        }
        /// <summary>
        /// Writes the bootloader launch entries only when Bootloader.exe exists under PROGRAM_PATH;
        /// otherwise the init key is left unchanged.
        /// </summary>
        public static void SetLanuchExe()
        {
            string fileName =BootloaderExeFileName;
            if (File.Exists(fileName))
                SetBootAppByBootloader(fileName);
        }

        public static string BootloaderExeFileName
        {
            get
            {
                return string.Format(@"{0}\Bootloader.exe", PROGRAM_PATH);
            }
        }

        /// <summary>
        /// Reverses the launch part of SetBootAppByBootloader: explorer.exe goes back into
        /// Launch50, Launch40, which held the bootloader path, is emptied, and explorer is made
        /// visible again. The boot_* values and Depend40 stay in place.
        /// </summary>
        public static void CancelLanuchExe()
        {
            RegistryKey kmInit = Registry.LocalMachine.OpenSubKey("init", true);

            kmInit.SetValue("Launch50", "explorer.exe");
            kmInit.SetValue("Launch40", "");

            ExplorerShowable = true;
        }

        private static void SetBootAppByReplaceExplorer(string fullName)
        {
            RegistryKey keyInit = Registry.LocalMachine.OpenSubKey("init", true);

            // indicate a single program to be launched as shell replacement instead of explorer.exe.
            keyInit.SetValue("Launch50", fullName);
        }

        /// <summary>
        /// Stores the boot data, recovery executable and bitmap paths and a DWORD check time beside
        /// the Launch40 entry naming the bootloader. The recovery executable path is relative,
        /// while the others are built from PROGRAM_PATH.
        /// </summary>
        private static void SetBootAppByBootloader(string bootloaderFullName)
        {
            RegistryKey keyInit = Registry.LocalMachine.OpenSubKey("init", true);
            keyInit.SetValue("boot_data", String.Format(@"{0}\boot.data", PROGRAM_PATH), RegistryValueKind.String);
            keyInit.SetValue("boot_usbchecktime", 10000, RegistryValueKind.DWord);
            keyInit.SetValue("boot_usbrecovery_exe", "ALVENEX.Recovery\\recovery.exe", RegistryValueKind.String);
            keyInit.SetValue("boot_usbrecovery_bmp", String.Format(@"{0}\USBDiskRecovery.bmp", PROGRAM_PATH), RegistryValueKind.String);
            keyInit.SetValue("Launch40", bootloaderFullName);
            keyInit.SetValue("Depend40", new byte[] { 20, 0, 30, 0 }, RegistryValueKind.Binary);
            keyInit.Close();
        }

        /// <summary>
        /// Calls KernelIoControl with the reboot code and no buffers, returning the call's result;
        /// Program flushes the registry before calling it.
        /// </summary>
        public static bool ReBoot()
        {
            return SelreFen.OS.Native.KernelIoControl(IOCTL_HAL_REBOOT, IntPtr.Zero, 0, null, 0, IntPtr.Zero);
        }
        #endregion

        /// <summary>
        /// Computed once at type initialization by passing the OEM device type plus one, function
        /// 15, buffered method and any access to CTL_CODE.
        /// </summary>
        readonly static uint IOCTL_HAL_REBOOT = IOCtrl.CTL_CODE(IODevice.DEVICE_OEM_BASE + 0x1, 15, IOMethod.METHOD_BUFFERED, IOFileAccess.FILE_ANY_ACCESS);
    }
}
