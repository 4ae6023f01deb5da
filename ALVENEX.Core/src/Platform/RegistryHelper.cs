/*
 * Applies the device's startup system settings through the registry and platform helpers.
 * InitializeAllRegistry runs them in order: font links, the boot launcher, then volume and GDI
 * values, then shell, ClearType, daylight-saving and cursor options. It then sets the FTP server
 * account and settings and the serial port driver setup, and ends with the touch settings. Keys
 * opened with OpenSubKey are skipped when missing, while CheckScreenOperationMode creates its keys
 * and swallows any failure. CancelLanuchExe undoes the launcher choice by putting explorer back as
 * the startup program.
 */
namespace ALVENEX.Core.Platform
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Microsoft.Win32;

    using SelreFen.OS;
    using SelreFen.OS.Driver.FTDI;
    using System.IO;


    public static class RegistryHelper
    {
        #region Embead Font
        /// <summary>
        /// 初始化字体链接
        /// </summary>
        public static void InitializeFonts()
        {
            // Every listed base font is linked to the same font collection entry under the system
            // Fonts folder; Dictionary.Add throws ArgumentException if a name is listed twice.
            string fontPath = string.Format("{0}\\Fonts", FilePath.System);
            Dictionary<string, string> baseFontToShellFont = new Dictionary<string, string>();
            baseFontToShellFont.Add("Lucida Sans Unicode", string.Format("{0}\\simsun.ttc,NSimSun", fontPath));
            baseFontToShellFont.Add("Tahoma", string.Format("{0}\\simsun.ttc,NSimSun", fontPath));
            baseFontToShellFont.Add("Arial Narrow", string.Format("{0}\\simsun.ttc,NSimSun", fontPath));
            baseFontToShellFont.Add("Arial", string.Format("{0}\\simsun.ttc,NSimSun", fontPath));
            baseFontToShellFont.Add("Bitstream Vera Sans Mono", string.Format("{0}\\simsun.ttc,NSimSun", fontPath));
            FontManager.SetRegFontLink(baseFontToShellFont);
        }
        #endregion

        public static void InitializeAllRegistry()
        {
            InitializeFonts();
            SetLanuchExe();
            // Set volume 0
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"ControlPanel\Volume", true))
            {
                // OpenSubKey returns null when the key does not exist, so a missing key is skipped
                // rather than created.
                if (key != null)
                {
                    key.SetValue("Screen", 0);
                    key.SetValue("Mute", 3);
                    key.Close();
                }
            }
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SYSTEM\GDI\Drivers", true))
            {
                if (key != null)
                {
                    key.SetValue("EnableDMABlts", 0);
                    key.Close();
                }
            }
            // Hides the shell; CancelLanuchExe is the counterpart that makes it showable again.
            PlatformHelper.ExplorerShowable = false;
            FontManager.ClearTypeEnabled = true;
            Utility.CloseAutoDST();
            // Hide Hour Glass
            Native.HourglassCursorEnabled = false;
            // The account name registered here is the same name written to UserList below, where
            // authentication is required and anonymous access is turned off.
            Native.NTLMSetUserInfo("ftpuser", "<PASSWORD_PLACEHOLDER>");
            // Init the FTPD
            using (RegistryKey ftpd = Registry.LocalMachine.OpenSubKey(@"Comm\FTPD", true))
            {
                if (ftpd != null)
                {
                    ftpd.SetValue("IsEnabled", 1);
                    ftpd.SetValue("UseAuthentication", 1);
                    ftpd.SetValue("AllowAnonymous", 0);
                    ftpd.SetValue("DefaultDir", "\\");
                    ftpd.SetValue("UserList", "ftpuser");
                    ftpd.Close();
                }
            }


            // Init the FTDI driver:
            FTDISerialPortRegistry.InitializeFtdiPort232(
                "FlashDisk\\ALVENEX\\system\\FTDI\\ftdi_ser.dll")
                ;

            //从SPR 43242中分析出现页面内容为空白是因为寄存器“HKEY_LOCAL_MACHINE\drivers\builtin\touch\i2c1\PollData”创建失败
            //会导致页面跳转没有响应
            //对于新机器，该注册表键值为不存在，写入该键值失败，会导致页面跳转的情况出现
            CheckScreenOperationMode();
        }

        /// <summary>
        ///  检测系统控件
        /// </summary>
        public static void CheckScreenOperationMode()
        {
            // CreateSubKey opens the key or creates it when absent, so new devices without the key
            // get it written; any exception is swallowed and the key is closed in finally.
            RegistryKey info2 = null;
            try
            {
                info2 = Registry.LocalMachine.CreateSubKey(@"drivers\builtin\touch\i2c1");
                object regValue = null;
                if(info2 != null)
                {
                     regValue = info2.GetValue("PollData");
                }
                // Values of other types fail the Int32 test and are replaced, so a string "1" is
                // overwritten with the DWORD 1.
                if (regValue == null || (!(regValue is Int32)) || 1 != (int)regValue)
                {
                    info2.SetValue("PollData", 1, RegistryValueKind.DWord);
                }
            }
            catch (Exception)
            {

            }
            finally
            {
                if (info2 != null)
                {
                    info2.Close();
                }
            }

            // Order is written only when CheckSystemVersionLow is false, which includes every case
            // where the kernel version cannot be read.
            if(!CheckSystemVersionLow())
            {
                RegistryKey info3 = null;
                try
                {
                    info3 = Registry.LocalMachine.CreateSubKey(@"drivers\builtin\touch");
                    object regValue = null;
                    if (info3 != null)
                    {
                        regValue = info3.GetValue("Order");
                    }
                    if (regValue == null || (!(regValue is Int32)) || 0x280 != (int)regValue)
                    {
                        info3.SetValue("Order", 0x280, RegistryValueKind.DWord);
                    }
                }
                catch (Exception)
                {

                }
                finally
                {
                    if (info3 != null)
                    {
                        info3.Close();
                    }
                }
            }
        }

        /// <summary>
        /// 判断系统内核版本号的末位是否小于4
        /// </summary>
        private static bool CheckSystemVersionLow()
        {
            string systemVersion = string.Empty;
            try
            {
                systemVersion = Registry.GetValue(@"HKEY_LOCAL_MACHINE\Ident", "KernelVersion", "").ToString();
                // Only the last dot-separated part is compared, so a version ending in .3 counts
                // as low and one ending in .4 does not; a missing value gives "" and Parse throws,
                // a missing key makes GetValue return null and ToString throws, and both land in
                // the catch and return false.
                if (Int32.Parse(systemVersion.Split('.').Last()) < 4)
                {
                    return true;
                }
                return false;
            }
            catch { return false; }
        }
        /// <summary>
        /// 设置启动的应用程序
        /// </summary>
        public static void SetLanuchExe()
        {
            //设置为Bootloader启动
            string bootloaderFileName = BootloaderExeFileName;
            // Nothing is changed when Bootloader.exe is absent from the root folder, so the
            // existing startup entries stay as they are.
            if (File.Exists(bootloaderFileName))
                SetBootAppByBootloader(bootloaderFileName);
        }

        public static string BootloaderExeFileName
        {
            get
            {
                return string.Format("{0}\\Bootloader.exe", FilePath.Root);
            }
        }
        public static void CancelLanuchExe()
        {
            RegistryKey reg = Registry.LocalMachine;
            RegistryKey regInit = reg.OpenSubKey("init", true);
            // Puts explorer.exe back on Launch50 and empties Launch40, the entry
            // SetBootAppByBootloader points at the bootloader.
            regInit.SetValue("Launch50", "explorer.exe");
            regInit.SetValue("Launch40", "");
            PlatformHelper.ExplorerShowable = true;

        }

        private static void SetBootAppByBootloader(string bootloaderFullName)
        {
            RegistryKey reg = Registry.LocalMachine;
            RegistryKey regInit = reg.OpenSubKey("init", true);
            // All boot paths here are built from FilePath.Root except the recovery program, which
            // is written as a relative path.
            regInit.SetValue("boot_data", string.Format(@"{0}\boot.data", FilePath.Root), RegistryValueKind.String);
            regInit.SetValue("boot_usbchecktime", 10000, RegistryValueKind.DWord);
            regInit.SetValue("boot_usbrecovery_exe",@"ALVENEX.Recovery\recovery.exe", RegistryValueKind.String);
            regInit.SetValue("boot_usbrecovery_bmp", string.Format(@"{0}\USBDiskRecovery.bmp", FilePath.Root), RegistryValueKind.String);
            // Launch40 points the startup sequence at the bootloader path given by SetLanuchExe.
            regInit.SetValue("Launch40", bootloaderFullName);
            byte[] defaultValue;
            defaultValue = new byte[4];
            defaultValue[0] = 0x14;
            defaultValue[2] = 0x1e;
            regInit.SetValue("Depend40", defaultValue, RegistryValueKind.Binary);
            regInit.Close();
        }
    }
}
