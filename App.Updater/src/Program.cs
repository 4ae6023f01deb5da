/*
 * Decides how the updater was started, builds one semicolon-separated argument string, then reads
 * the update options and runs either the tooling update or the interactive update. With no
 * arguments it runs a manual recovery: it confirms with the user, stops the running apps, lets the
 * user pick a package from the UpdatePackages folder and extracts it to a fresh temporary folder.
 * With arguments it prepares the A/B boot layout from the registry's Launch40 entry and takes
 * args[0] as the argument string. Update.ini is then read from ServicePath or the executable's
 * folder, and the IsToolingUpdate argument takes precedence over the ini value.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using System.Net.NetworkInformation;
using System.Drawing;
using System.Drawing.Imaging;

using ALVENEX.Core;
using ALVENEX.Resources;
using ALVENEX.Resources.Themes;
using ALVENEX.UI.Components;
using ALVENEX.Communication;

using SelreFen.CRC;
using SelreFen.Comm;
using SelreFen.IO;
using SelreFen.IO.Zip;
using SelreFen.Conversion;
using SelreFen.Data;
using SelreFen.IO.Profile;
using SelreFen.OS;

using Font = System.Drawing.Font;
using System.Text;
using Microsoft.Win32;
using System.Collections.Generic;

namespace App.Updater
{
    static class Program
    {
        /// <summary>
        /// Assigned only on the interactive path of Main; UpdateForTooling builds its own local
        /// UpdateInfo and leaves this field unset.
        /// </summary>
        public static UpdateInfo updateInfo;

        [MTAThread]
        static void Main(string[] args)
        {
            Cursor.Hide();
            Native.HideTaskBar();
            Native.HideIMPanel();
            // The language is set before any StringsManager lookup below, so every dialog and
            // splash message comes out localized.
            StringsManager.SetCurrentLanguage(Helper.GetCurrentLanguageName());

            string arg = string.Empty;
            // No arguments means a manual recovery from a local package; otherwise the caller
            // passes the whole argument string as args[0].
            if (args == null || args.Length == 0)//手动升级
            {
                if (!File.Exists(FilePathHelper.Boot_Dll))
                {
                    IMessageBox.Show(StringsManager.GetString("Update_CannotFoundBoot"), StringsManager.GetString("Update"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }

                // The splash drops out of top-most so the tip and selection dialogs can appear
                // above it; top-most is restored once extraction succeeds.
                Splash.Entity.TopMost = false;
                Splash.Entity.ShowMessage(string.Empty);

                RecoveryTipForm tipForm = new RecoveryTipForm();
                tipForm.TopMost = true;
                // Cancelling here returns before any app is stopped or any file is touched.
                if (tipForm.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                
                tipForm.TopMost = false;
                tipForm.Dispose();

                UpdateHelper.KillApps();

                var docDir = new DirectoryInfo(string.Format("{0}\\UpdatePackages", Utility.StartupPath));
                // A missing folder is treated as an empty list, so it reaches the same
                // "unavailable" message as an empty folder. Every file-system entry in the folder
                // is offered, subfolders included.
                System.IO.FileSystemInfo[] packages = docDir.Exists ? docDir.GetFileSystemInfos() : new System.IO.FileSystemInfo[0];
                string packageSelected = string.Empty;
                if (packages.Length > 0)
                {
                    PackSelectForm packSelect = new PackSelectForm(packages);
                    if (packSelect.ShowDialog() == DialogResult.OK)
                    {
                        packageSelected = packSelect.SelectedItem;
                        packSelect.Dispose();
                    }
                    else
                    {
                        packSelect.Dispose();
                        return;
                    }
                }
                else
                {
                    IMessageBox.Show(StringsManager.GetString("Update_ServicePackUnavailableMessage"), StringsManager.GetString("Recovery"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }

                Splash.Entity.ShowMessage(StringsManager.GetString("AppUpdater_Extracting"));
                // The whole update tree is removed first. A new GUID subfolder then gives each run
                // its own extraction target.
                if (Directory.Exists("\\Temp\\Update")) Directory.Delete("\\Temp\\Update", true);
                string targetpath = string.Format("\\Temp\\Update\\{0}", Guid.NewGuid().ToString());
                ZipHelper zip = new ZipHelper();
                // A failed extraction ends the run with the same message shown when no package is
                // found.
                bool result = zip.Extract(packageSelected, "<update-package-password>", targetpath);
                Splash.Entity.ShowMessage(string.Empty);

                if (result)
                {
                    List<string> argList = new List<string>();
                    // The resulting string looks like
                    // "ServicePath=\Temp\Update\<guid>;RootPath=...;ShowResult=False;...;UpdateType=USB".
                    // Its keys are later read back with iProfile.GetValueFrom.
                    argList.Add(string.Format("ServicePath={0}", targetpath));
                    argList.Add(string.Format("RootPath={0}", FilePath.Root));
                    argList.Add("ShowResult=False");
                    argList.Add("NeedComfirm=False");
                    argList.Add("MatchFirmware=False");
                    argList.Add("MatchHardware=False");
                    argList.Add("UpdateType=USB");

                    arg = string.Format("{0}", string.Join(";", argList.ToArray()));
                }
                else
                {
                    IMessageBox.Show(StringsManager.GetString("Update_ServicePackUnavailableMessage"), StringsManager.GetString("Recovery"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    return;
                }
                Splash.Entity.TopMost = true;
            }
            else 
            {
                try
                {
                    // The key is opened writable. If it is absent, the run stops before anything
                    // is copied.
                    RegistryKey lmInit = Registry.LocalMachine.OpenSubKey("init",true);
                    if (lmInit == null)
                    {
                        IMessageBox.Show("Init key is null", StringsManager.GetString("Update"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                        return;
                    }
                    string value = (string)lmInit.GetValue("Launch40");
                    // A Launch40 value that names Bootloader.exe, with the boot dll present, means
                    // the A/B layout already exists, so only the registry folder is refreshed.
                    if (value != null && value.Contains(@"Bootloader.exe")
                        && File.Exists(FilePathHelper.Boot_Dll))
                    {
                        //Boot.dll存在并Init中启动项存在，属于正常A/B切换已经做过首次升级。
                        if (!File.Exists(FilePathHelper.Boot_Dll))
                        {
                            IMessageBox.Show(StringsManager.GetString("Update_CannotFoundBoot"), StringsManager.GetString("Update"), MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            return;
                        }
                        // CodeBase's directory is the folder of the running executable; the
                        // package folders Bootloader and Registry are taken from there.
                        string root = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                        DirectoryEx.Copy(string.Format(@"{0}\Registry", root), FilePath.Registry);//只需要切完A替换注册表即可切回B
                    }
                    else
                    {
                        //boot.dll不存在或init中没有启动项就强制A切换
                        //从A升级不需要复制这个路径自动启动
                        if (!Directory.Exists(FilePath.Root))
                        {
                            // The full layout is built only when FilePath.Root is missing. If the
                            // root already exists, this branch copies nothing.
                            Splash.Entity.ShowMessage("Updating...");

                            //清理本地保存导入字体
                            FontManager.RemoveFontResources(@"FlashDisk\ALDENOR\SYSTEM\Fonts");

                            // Every target directory is created first, so the copies below have
                            // somewhere to land.
                            if (!Directory.Exists(ALVENEX.Core.FilePath.Root)) Directory.CreateDirectory(ALVENEX.Core.FilePath.Root);
                            if (!Directory.Exists(ALVENEX.Core.FilePath.Registry)) Directory.CreateDirectory(ALVENEX.Core.FilePath.Registry);
                            if (!Directory.Exists(ALVENEX.Core.FilePath.System)) Directory.CreateDirectory(ALVENEX.Core.FilePath.System);
                            if (!Directory.Exists(ALVENEX.Core.FilePath.UserData)) Directory.CreateDirectory(ALVENEX.Core.FilePath.UserData);
                            if (!Directory.Exists(ALVENEX.Core.FilePath.Boot_A)) Directory.CreateDirectory(ALVENEX.Core.FilePath.Boot_A);
                            if (!Directory.Exists(ALVENEX.Core.FilePath.Boot_B)) Directory.CreateDirectory(ALVENEX.Core.FilePath.Boot_B);

                            string root = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                            DirectoryEx.Copy(string.Format(@"{0}\Bootloader", root), ALVENEX.Core.FilePath.Root);

                            DirectoryEx.Copy(string.Format(@"{0}\Registry", root), FilePath.Registry);

                            //老版Boot包释放到A盘
                            string oldSystemDir = @"\FlashDisk\ALDENOR\SYSTEM";
                            string oldUserDataDir = @"\FlashDisk\ALDENOR\userdata";
                            // Data from the old flash-disk locations is carried into the new
                            // layout: IME, fonts and waves into their folders, and userdata into
                            // the root.
                            DirectoryEx.Copy(string.Format(@"{0}\IME", oldSystemDir), ALVENEX.Core.FilePath.IME);
                            DirectoryEx.Copy(string.Format(@"{0}\Fonts", oldSystemDir), ALVENEX.Core.FilePath.Font);
                            DirectoryEx.Copy(string.Format(@"{0}\Waves", oldSystemDir), ALVENEX.Core.FilePath.Waves);
                            DirectoryEx.Copy(oldUserDataDir , ALVENEX.Core.FilePath.Root);
                        }
                    }
                    // Only args[0] is used; any further arguments are ignored.
                    arg = args[0];
                }
                catch (Exception ex)
                {
                    IMessageBox.Show(ex.Message, "A/B Transfer", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Answering Yes continues with arg still empty when the failure came before
                    // args[0] was read, so the options then fall back to the executable's folder.
                    if (DialogResult.No == IMessageBox.Show("Launch40 is not exist, A/B upgrade failed, Continue?",
                        "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                    {
                        return;
                    }
                }
            }

            // The defaults stay in effect when Update.ini is missing or cannot be read, because
            // the catch below discards every exception.
            UpdateOptions options = new UpdateOptions();
            try
            {
                // An explicit ServicePath wins; otherwise Update.ini is looked for next to the
                // executable.
                string rootPath = iProfile.GetValueFrom(arg, "ServicePath");
                if (string.IsNullOrEmpty(rootPath))
                {
                    rootPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
                }
                if (File.Exists(string.Format(@"{0}\Update.ini", rootPath)))
                {
                    System.IO.FileStream updateIni = new FileStream(string.Format(@"{0}\Update.ini", rootPath), FileMode.Open);
                    options = SelreFen.JSON.Converter.Deserialize<UpdateOptions>(updateIni, "_");
                    updateIni.Close();
                }
            }
            catch (Exception e) { }

            //根据用户配置文件（Update.ini）进行升级
            if (!string.IsNullOrEmpty(iProfile.GetValueFrom(arg, "IsToolingUpdate"))) //客户端配置文件参数高于Update.ini 
                options.IsToolingUpdate = !iProfile.GetValueFrom(arg, "IsToolingUpdate").Equals("False", StringComparison.OrdinalIgnoreCase);
            // An IsToolingUpdate argument overrides Update.ini. Any value other than "False"
            // (case-insensitive) enables tooling, so "IsToolingUpdate=false" disables it and
            // "IsToolingUpdate=1" enables it.
            if (options.IsToolingUpdate)//机台端升级无弹窗
            {
                UpdateForTooling(arg);
            }
            else
            {
                string filename = BootDll.GetStartupFileName();
                Splash.Entity.ShowMessage(StringsManager.GetString("Update_ParsingInfo"));
                updateInfo = new UpdateInfo(arg);
                // NeedConfirm comes from the options that UpdateInfo parses from arg, not from the
                // options object read above.
                if (updateInfo.Options.NeedConfirm)
                {
                    UpdateInfomationNew info = new UpdateInfomationNew(updateInfo.VersionInfo);
                    info.TopMost = true;
                    Splash.Entity.ShowMessage(string.Empty);
                    if (info.ShowDialog() != DialogResult.OK)
                    {
                        // Cancelling the confirmation kills the process, so no update step after
                        // this runs.
                        Process.GetCurrentProcess().Kill();
                    }
                    info.Dispose();
                }

                // A firmware path is copied only for parts flagged for update; unflagged parts
                // leave their path unset.
                if (updateInfo.VersionInfo.IsControllerUpdate)
                {
                    updateInfo.FullFileNameFirmwareController = updateInfo.VersionInfo.ControllerFilePath;
                }

                if (updateInfo.VersionInfo.IsElectricityUpdate)
                {
                    updateInfo.FullFileNameFirmwareElectricity = updateInfo.VersionInfo.ElectricityFilePath;
                }

                Splash.Entity.ShowMessage(StringsManager.GetString("Upate_Start"));
                // The update receives the static updateInfo built above.
                UpdateHelper.Update(updateInfo);
            }
        }

        static void UpdateForTooling(string arg)
        {
            // boot.data from the package's Bootloader folder overwrites the one in FilePath.Root
            // before the arguments are parsed.
            string bootDll = string.Format("{0}\\boot.data", FilePath.Root);
            string root = Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
            File.Copy(string.Format(@"{0}\Bootloader\boot.data", root), bootDll, true);

            Splash.Entity.ShowMessage(StringsManager.GetString("Update_ParsingInfo"));
            // Same parsing and firmware-path steps as the interactive path, but with no
            // confirmation dialog. The result goes to ToolingUpdate instead of Update.
            UpdateInfo info = new UpdateInfo(arg);
            if (info.VersionInfo.IsControllerUpdate) info.FullFileNameFirmwareController = info.VersionInfo.ControllerFilePath;
            if (info.VersionInfo.IsElectricityUpdate) info.FullFileNameFirmwareElectricity = info.VersionInfo.ElectricityFilePath;
            Splash.Entity.ShowMessage(StringsManager.GetString("Upate_Start"));
            UpdateHelper.ToolingUpdate(info);
        }
    }
}
