/*
 * Runs a device update from a service package, either the full sequence (Update) or a reduced one
 * (ToolingUpdate). Every step is a static method called in a fixed order: stop running apps,
 * record the update arguments, reset the USB identity and logo, apply language, file and profile
 * rules, replace the application, flash controller and fuel-gauge firmware, then hand over to a
 * reboot. Most file rules are filtered per device by MatchSerialNumber against the serial number
 * in the host profile, and by MatchCategory against the controller firmware version. Each step
 * logs through Log, and most steps catch their own exceptions so that one failure does not stop
 * the sequence. The three UpdateResult values stored on UpdateInfo are read later by the result
 * dialog and by Reboot.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using ALVENEX.Core;
using ALVENEX.Resources;

using ALVENEX.Core.Platform;

using ALVENEX.UI.Components;
using SelreFen.IO.Profile;
using SelreFen.OS;
using SelreFen.OS.Platform;


namespace App.Updater
{
    /// <summary>
    /// Stateless helper: every member is static, and the only data passed between steps is the
    /// UpdateInfo object and the files and profiles written on the device.
    /// </summary>
    public class UpdateHelper
    {
        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="updateInfo"></param>
        public static void Update(UpdateInfo updateInfo)
        {
            // The order matters. Apps are closed before Initialize so their files are not locked.
            // DeleteTempLog runs only after the application and firmware steps, so UpdateLog.ini
            // stays on disk exactly while those steps are running. ShowResult is modal, so Reboot
            // waits until the user closes the dialog.
            Log.WriteLine(LogModule.Program, "======Update Start!======");
            //杀死部分应用程序
            KillApps();
            //初始化
            Initialize(updateInfo);
            //删除开机启动快捷方式
            DeletStartupLinks();
            //更新设备USB端口
            UpdateDeviceId(updateInfo.Options.VID, updateInfo.Options.PID);
            //更新Logo图片
            CopyLogo(updateInfo.ServicePath, @"\FlashDisk");
            //语言
            UpdateLanguage(updateInfo.Options.LanguageOption, updateInfo.ApplicationStartup);
            //复制文件
            UpdateFileOptions(updateInfo.ApplicationStartup, updateInfo.Options,updateInfo.ServicePath);
            //修正配置问题
            UpdateProfiles(updateInfo.ApplicationStartup, updateInfo.Options);
            //更新应用程序
            updateInfo.AppUpdateResult = UpdateApplication(updateInfo.Options.FactoryRestore, updateInfo.ApplicationStartup, updateInfo.TargetApplicationStartup, updateInfo.ServicePath);
            //更新控制板固件
            updateInfo.ControllerUpdateResult = UpdateController(updateInfo.FullFileNameFirmwareController);
            //更新电量表固件
            updateInfo.ElectricityUpdateResult = UpdateElectricity(updateInfo.FullFileNameFirmwareElectricity);          
            //显示信息
            DeleteTempLog(updateInfo.ApplicationStartup);
            // Runs after the application copy, so a FactoryRestore that deleted the UI font folder
            // can have it filled again from the hard-disk copy.
            CopyFont(updateInfo.Options.AppName);
            // Reads the three results assigned above, so it has to come after the firmware steps.
            ShowResult(updateInfo);
            Log.WriteLine("Program", "======Update Completed!======");
            Reboot(updateInfo);
        }

        /// <summary>
        /// Seeds the UI font folder only when it is missing and the hard-disk font folder exists.
        /// An existing folder is never topped up, and files already present are skipped. Any I/O
        /// error is swallowed and leaves a partial copy.
        /// </summary>
        private static void CopyFont(string appName)
        {
            string uidir = string.Format(@"\FlashDisk\{0}\Fonts", appName);
            string apdir = string.Format(@"\Hard Disk\{0}\Fonts", appName);
            if(Directory.Exists(uidir) == false && Directory.Exists(apdir))
            {
                try
                {
                    Directory.CreateDirectory(uidir);
                    string[] fonts = Directory.GetFiles(apdir);
                    foreach(var f in fonts)
                    {
                        var fileName = Path.GetFileName(f);
                        var tarFile = uidir + "\\" + fileName;
                        if (File.Exists(tarFile)) { }
                        else
                        {
                            File.Copy(f, tarFile, true);
                        }
                    }
                }
                catch(Exception e) { }
            }           
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private static void Initialize(UpdateInfo updateInfo)
        {
            // Pumps pending UI messages, then initialises GPIO with the AM335x driver before any
            // step that talks to the hardware.
            Application.DoEvents();
            Log.WriteLine(LogModule.Program, "GPIO Initialize");
            GPIO.Initialize(new AM335xGPIO());
            Log.WriteLine(LogModule.Program, "GPIO Initialize Completed");

            // The pause after GPIO set-up and the one after the kill give the hardware and process
            // table time to settle before files under the app folder are touched.
            OSThread.Sleep(1000);
            //杀死PCB

            string filePath = string.Format(@"\Flashdisk\{0}\{0}.EXE", updateInfo.Options.AppName);
            // The main program path is built from AppName twice. For example, AppName "X" gives
            // \Flashdisk\X\X.EXE.
            if (CEProcess.IsRunning(filePath))
            {
                Log.WriteLine(LogModule.Program, "killing ALVENEX.EXE");
                CEProcess.Kill(filePath);
                OSThread.Sleep(1000);
                Log.WriteLine(LogModule.Program, "ALVENEX.EXE Killed");
            }
            //写入更新日志
            iProfile p = new iProfile(string.Format(@"{0}\UpdateLog\UpdateLog.ini", updateInfo.ApplicationStartup));
                  
            // UpdateLog.ini keeps the launch arguments, service path and USB flag. DeleteTempLog
            // removes it near the end of Update, so the file survives only if the sequence stops
            // before that point.
            p.SetValue("UpdateArgs", "Args", updateInfo.Args);
            p.SetValue("UpdateArgs", "ServicePath", updateInfo.ServicePath);
            p.SetValue("UpdateArgs", "UpdatedByUsb", updateInfo.UpdateByUsb);
            // Redirects Log into the UpdateLog folder under the app startup folder. FactoryRestore
            // spares that folder when it wipes the app directory.
            Log.Initial(string.Format(@"{0}\UpdateLog", updateInfo.ApplicationStartup));
            Log.WriteLine("UpdateArgs", updateInfo.Args);
            Log.WriteLine("ServicePath", updateInfo.ServicePath);
            Log.WriteLine("UpdateByUsb", updateInfo.UpdateByUsb);
            Log.WriteLine("ApplicationStartup", updateInfo.ApplicationStartup);
        }
        /// <summary>
        /// 删除开机启动快捷方式
        /// </summary>
        private static void DeletStartupLinks()
        {
            // Removes every .lnk in the startup folder so no old application starts by itself
            // after reboot. Any exception only logs its message, and the remaining links are left
            // in place.
            try
            {
                if (Directory.Exists(@"FlashDisk\StartUp"))
                {
                    string[] files = Directory.GetFiles(@"FlashDisk\StartUp", "*.lnk");
                    foreach (string file in files)
                    {
                        Log.WriteLine("Program", "Delete startup link:" + file);
                        File.Delete(file);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine("Program", "Delete startup link:" + ex.Message);
            }

        }
        /// <summary>
        /// 更新设备USB端口
        /// 如果未指定vid和pid则使用默认值
        /// </summary>
        /// <param name="vid"></param>
        /// <param name="pid"></param>
        private static void UpdateDeviceId(ushort vid, ushort pid)
        {
            // A VID and PID of 0/0 means "use the built-in default pair". The pair is then written
            // only if the current values differ from it. Any non-zero combination is written as
            // given.
            if (vid == 0 && pid == 0)
            {
                ushort currentVid;
                ushort currentPid;
                USBFn.GetVIDPID(out currentVid, out currentPid);
                if (currentVid != 11801 || currentPid != 835)
                {
                    Log.WriteLine(LogModule.Program, "Uppdate  Vid:" + 11801 + " Pid:" + 835);
                    USBFn.SetVIDPID(11801, 835);
                }
            }
            else
            {
                Log.WriteLine(LogModule.Program, "Uppdate  Vid:" + vid + " Pid:" + pid);
                USBFn.SetVIDPID(vid, pid);
            }
            // Called in both branches, so the USB function controller reloads even when the
            // identity did not change.
            USBFn.UpdateUFNController();
        }
        /// <summary>
        /// 更新Logo图片
        /// </summary>
        public static void CopyLogo(string servicePath, string targetDir)
        {
            // Requires both the package's Logo folder and the target folder to exist. The folder
            // contents are copied straight into the target, for example ServicePath\Logo\x.bmp
            // goes to \FlashDisk\x.bmp.
            if (Directory.Exists(string.Format(@"{0}\Logo", servicePath)) && Directory.Exists(targetDir))
            {
                Splash.Entity.ShowMessage(StringsManager.GetString("Update_CopyLogo"));
                Log.WriteLine(LogModule.Program, "Uppdate Logo Start.");
                Log.WriteLine(LogModule.Program, "Copy Files.");
                DirectoryEx.Copy(string.Format(@"{0}\Logo", servicePath), targetDir);
                Log.WriteLine(LogModule.Program, "Uppdate Logo Commpleted.");
            }
        }
        /// <summary>
        /// Does nothing unless restore is true. It first saves the two host profiles from UserData
        /// into the package's Application\Profiles folder, so the later package copy in
        /// UpdateApplication puts them back. It then deletes every file and subfolder of
        /// ApplicationStartup except folders named fonts or updatelog (case-insensitive). Any
        /// exception silently ends the wipe where it stopped.
        /// </summary>
        private static void FactoryRestore(bool restore, string ApplicationStartup, string servicePath)
        {
            if (restore == false)
                return;
            try
            {
                Splash.Entity.ShowMessage(StringsManager.GetString("Update_FactoryRestore"));
                //先拷贝配置文件
                Log.WriteLine(LogModule.Program, "Copy Config...");
                // The Profiles folder is created inside the package itself, so the service path
                // must be writable for the copies below to succeed.
                if(!Directory.Exists(string.Format(@"{0}\Application\Profiles", servicePath)))
                {
                    Directory.CreateDirectory(string.Format(@"{0}\Application\Profiles", servicePath));
                }
                string hostConfigPath = string.Format(@"{0}\Profiles\ALVENEX.Host", FilePath.UserData);
                string configurationHostPath = string.Format(@"{0}\Profiles\ALVENEX.Configuration.Host", FilePath.UserData);
                if (File.Exists(hostConfigPath))
                    File.Copy(hostConfigPath, string.Format(@"{0}\Application\Profiles\ALVENEX.Host", servicePath), true);
                if (File.Exists(configurationHostPath))
                    File.Copy(configurationHostPath, string.Format(@"{0}\Application\Profiles\ALVENEX.Configuration.Host", servicePath), true);

                // Deletion comes after the profile copy. Reversing the order would lose the user's
                // host settings when UserData lies under ApplicationStartup.
                string[] appPath = Directory.GetFileSystemEntries(ApplicationStartup);
                foreach (string path in appPath)
                {
                    if (Directory.Exists(path))
                    {
                        DirectoryInfo dir = new DirectoryInfo(path);
                        if (dir.Name.ToLower() != "fonts" && dir.Name.ToLower() != "updatelog")
                            dir.Delete(true);
                    }
                    else
                    {
                        File.Delete(path);
                    }
                }
                Log.WriteLine(LogModule.Program, "Old Program Delete !");
            }
            catch
            {
            }
        }
        /// <summary>
        /// 更新语言
        /// </summary>
        /// <param name="languageOption"></param>
        private static void UpdateLanguage(LanguageOption languageOption, string ApplicationStartup)
        {
            // A null option skips the step. Language sets the current language, and LanguageAppend
            // merges extra entries into the General/Language list of the host profile.
            if (languageOption == null)
                return;

            try
            {
                string lan = languageOption.Language;
                if (!string.IsNullOrEmpty(lan))
                {
                    Log.WriteLine(LogModule.Program, "Update Language...");
                    Splash.Entity.ShowMessage(StringsManager.GetString("Update_Language"));
                    iProfile p = new iProfile(string.Format(@"{0}\Profiles\ALVENEX.Host", FilePath.UserData));
                    p.SetValue("General", "CurrentLanguage", lan);
                    Log.WriteLine(LogModule.Program, "Update Language Complete !");
                }
                if (!string.IsNullOrEmpty(languageOption.LanguageAppend))
                {
                    Log.WriteLine(LogModule.Program, "Append New Languages...");
                    Splash.Entity.ShowMessage(StringsManager.GetString("Update_Language"));
                    List<string> languages = new List<string>();
                    iProfile p = new iProfile(string.Format(@"{0}\Profiles\ALVENEX.Host", FilePath.UserData));
                    // Example: existing "en-US, zh-CN" plus appended "fr-FR,EN-us" gives en-US,
                    // zh-CN, fr-FR, EN-us before filtering.
                    languages.AddRange(p.GetValue("General", "Language").Split(',').Select(x => x.Trim()));
                    languages.AddRange(languageOption.LanguageAppend.Split(',').Select(x => x.Trim()));
                    // Keeps only entries with word characters on both sides of a hyphen anywhere
                    // in the text. Empty pieces from stray commas therefore drop out, and "en-US"
                    // stays.
                    languages.RemoveAll(language => !Regex.IsMatch(language, @"\w+-\w+"));
                    // If nothing valid remains, the stored list is left unchanged rather than
                    // written empty.
                    if(languages.Count > 0)
                    {
                        List<string> languagesDistinct = new List<string>();
                        for (int index = 0; index < languages.Count; index++)
                        {
                            // The first spelling wins when entries differ only by case. In the
                            // example EN-us is dropped, giving en-US, zh-CN, fr-FR.
                            if (!languagesDistinct.Exists(x => x.Equals(languages[index], StringComparison.OrdinalIgnoreCase)))
                                languagesDistinct.Add(languages[index]);
                        }
                        //排序Language
                        if(!string.IsNullOrEmpty(languageOption.LanguageOrder))
                        {
                            if(languagesDistinct.Count > 1)
                            {
                                var languageOrder = languageOption.LanguageOrder.Split(',').Select(x => x.Trim()).ToList();
                                // Names found in LanguageOrder sort by their position, and
                                // unlisted names go last with int.MaxValue. OrderBy is stable, so
                                // unlisted names keep their existing order. With order
                                // "fr-FR,en-US" the result is fr-FR, en-US, zh-CN.
                                languagesDistinct = languagesDistinct.OrderBy(language => // lamdda 实现排序
                                {
                                    var hasIndex = languageOrder.FindIndex(x => x.Equals(language, StringComparison.OrdinalIgnoreCase));
                                    return hasIndex < 0 ? int.MaxValue : hasIndex;
                                }).ToList();
                                Log.WriteLine(LogModule.Program, "Set Languages In Order !");
                            }
                        }
                        // Saved as a comma-joined list without spaces, for example
                        // "fr-FR,en-US,zh-CN".
                        p.SetValue("General", "Language", string.Join(",", languagesDistinct.ToArray()));
                    }
                    Log.WriteLine(LogModule.Program, "Append Languages Complete !");
                }               
            }
            catch (Exception ex)
            {
                Log.WriteLine(LogModule.Program, "Update Language: " + ex.Message);
            }
        }

        /// <summary>
        /// 更新文件
        /// </summary>
        /// <param name="updateOptions"></param>
        private static void UpdateFileOptions(string ApplicationStartup,UpdateOptions updateOptions,string servicePath)
        {
            // Applies each FileOption in list order, so a later delete can undo an earlier copy.
            // An empty Path is skipped. A rule is also skipped only when its serial list or
            // category check returns 0, so rules with no list or category (-1) apply to every
            // device.
            List<FileOption> fileOptions = updateOptions.FileOptions;
            if (fileOptions == null || fileOptions.Count == 0)
                return;

            Log.WriteLine(LogModule.Program, "Copy Directory Start.");
            Splash.Entity.ShowMessage(StringsManager.GetString("Update_CopyFiles"));

            //获取设备Id，并含有对应的文件进行Copy
            iProfile p = new iProfile(string.Format(@"{0}\Profiles\ALVENEX.Host", FilePath.UserData));
            // "?" is the fallback when the host profile has no serial number. MatchSerialNumber
            // treats "?" as "no rule", not as a mismatch.
            string deviceId = p.GetValue("General", "SerialNumber", "?").Trim();
            foreach (FileOption option in fileOptions)
            {
                if (string.IsNullOrEmpty(option.Path))
                    continue;

                //检测设备序列号是否匹配
                if (MatchSerialNumber(updateOptions.SNLists,option.SNListName, deviceId) == 0 )
                    continue;

                //检测设备控制板版本是否匹配
                if (MatchCategory(option.Category, Controller.FWVersion.ToString()) == 0)
                    continue;

                //source:target;source,target;source1_source2:target;source:target
                switch (option.Mode)
                {
                    case FileOptionMode.CopyDirectory:
                        // Source and target are separated by ';' or ','. Only the first two pieces
                        // are used, and a Path without a separator is ignored.
                        string[] directoryPaths = option.Path.Split(';', ',');
                        if (directoryPaths.Length > 1)
                            CopyDirectory(directoryPaths[0], directoryPaths[1]);
                        break;
                    case FileOptionMode.CopyFile:
                        string[] filePaths = option.Path.Split(';', ',');
                        if (filePaths.Length > 1)
                            CopyFile(filePaths[0], filePaths[1]);
                        break;
                    // Delete modes take the whole Path as a single location, with no splitting.
                    case FileOptionMode.DeleteDirectory:                        
                        DeleteDirectory(option.Path);
                        break;
                    case FileOptionMode.DeleteFile:                        
                        DeleteFile(option.Path);
                        break;
                    case FileOptionMode.CopyFileRelativePath:
                        // The source is plain string concatenation with the service path, so the
                        // relative part must start with a backslash. For example, servicePath
                        // "\USB\Pkg" and "\Fonts\a.ttf;\FlashDisk\a.ttf" copy \USB\Pkg\Fonts\a.ttf
                        // to \FlashDisk\a.ttf.
                        string[] relativeFilePaths = option.Path.Split(';', ',');
                        if (relativeFilePaths.Length > 1)
                            CopyFile(string.Format(@"{0}{1}", servicePath, relativeFilePaths[0]), relativeFilePaths[1]);
                        break;
                    case FileOptionMode.CopyDirectoryRelativePath:
                        string[] relativeDirectoryPaths = option.Path.Split(';', ',');
                        if (relativeDirectoryPaths.Length > 1)
                            CopyDirectory(string.Format(@"{0}{1}", servicePath, relativeDirectoryPaths[0]), relativeDirectoryPaths[1]);
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// 拷贝文件夹
        /// </summary>
        /// <param name="soureDir"></param>
        /// <param name="targetDir"></param>
        private static void CopyDirectory(string soureDir, string targetDir)
        {
            // A missing source folder is silently skipped. Merging and overwrite behaviour are
            // whatever DirectoryEx.Copy does.
            if (Directory.Exists(soureDir))
            {
                Log.WriteLine(LogModule.Program, "Copy Directory: from" + soureDir + " to " + targetDir);
                DirectoryEx.Copy(soureDir, targetDir);
                Log.WriteLine(LogModule.Program, "Copy Directory  Commpleted.");
            }
        }
        /// <summary>
        /// 拷贝文件
        /// </summary>
        /// <param name="soureFileName"></param>
        /// <param name="targetFileName"></param>
        private static void CopyFile(string soureFileName, string targetFileName)
        {
            // A missing source file is silently skipped. Otherwise the target folder is created
            // when needed, and the target is overwritten.
            if (File.Exists(soureFileName))
            {
                Log.WriteLine(LogModule.Program, "Copy File: from " + soureFileName + " to " + targetFileName);
                try
                {
                    FileInfo fi = new FileInfo(targetFileName);
                    if (!Directory.Exists(fi.DirectoryName))
                    {

                        Directory.CreateDirectory(fi.DirectoryName);
                    }
                    FileInfo fsrc = new FileInfo(soureFileName);
					// Clears the read-only flag on the source file, not the target, before
					// copying.
					if((fsrc.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						fsrc.Attributes = fsrc.Attributes & ~FileAttributes.ReadOnly;
					}
                    File.Copy(soureFileName, targetFileName, true);
                }
                catch (Exception e)
                {
                    Log.WriteLine(LogModule.Program, "Copy File Exception:" + e.Message);
                }


                // Logged even when the copy threw, so this line does not prove success. Only the
                // exception entry above shows failure.
                Log.WriteLine(LogModule.Program, "Copy File.");
            }
        }
        /// <summary>
        /// 删除文件夹
        /// </summary>
        /// <param name="soureDir"></param>
        private static void DeleteDirectory(string soureDir)
        {
            // A missing folder is a silent no-op. Deletion is recursive, and an exception is
            // logged, not rethrown.
            try
            {
                if (!Directory.Exists(soureDir))
                    return;
                Log.WriteLine(LogModule.Program, "Copy Directory:" + soureDir);
                Directory.Delete(soureDir, true);
                return;
            }
            catch (Exception e)
            {
                Log.WriteLine(LogModule.Program, "Delete Directory Exception:" + e.Message);
            }
        }
        /// <summary>
        /// 删除文件
        /// </summary>
        /// <param name="soureFileName"></param>

        private static void DeleteFile(string soureFileName)
        {
            // A missing file is a silent no-op. Failures such as a locked file are only logged.
            try
            {
                if (!File.Exists(soureFileName))
                    return;
                Log.WriteLine(LogModule.Program, "Copy File:" + soureFileName);
                File.Delete(soureFileName);
                return;
            }
            catch (Exception e)
            {
                Log.WriteLine(LogModule.Program, "Delete File Exception:" + e.Message);
            }
        }

        /// <summary>
        /// 更新配置问题
        /// </summary>
        /// <param name="ApplicationStartup"></param>
        /// <param name="updateOptions"></param>
        public static void UpdateProfiles(string ApplicationStartup, UpdateOptions updateOptions)
        {
            // Writes single INI values into arbitrary profile files. A rule is skipped when
            // Section, Key or a non-null Value is missing, or when its serial or category check
            // returns 0. Without OverWrite, a rule only fills a key that is currently empty in an
            // existing file. With OverWrite, it also creates the file or replaces an existing
            // value.
            try
            {
                var options = updateOptions.ProfileOptions;
                if (options == null || options.Count == 0)
                    return;

                Log.WriteLine(LogModule.Program, "Update Profiles.");
                iProfile p = new iProfile(string.Format(@"{0}\Profiles\ALVENEX.Host", FilePath.UserData));
                string deviceId = p.GetValue("General", "SerialNumber", "?").Trim();
                foreach (ProfileOption option in options)
                {
                    // Value may be an empty string, which clears the key. Only null is rejected.
                    if (string.IsNullOrEmpty(option.Section) || string.IsNullOrEmpty(option.Key) || option.Value == null)
                        continue;

                    //根据规则检查这个序列号是否在提供的列表中
                    if (MatchSerialNumber(updateOptions.SNLists, option.SNListName, deviceId) == 0)
                        continue;

                    //检测设备控制板版本是否匹配
                    if (MatchCategory(option.Category, Controller.FWVersion.ToString()) == 0)
                        continue;

                    //获取需要更新参数的设备档案名  ，未指定应用程序下的档案名，也不是覆盖类型那就不更新
                    if (!File.Exists(option.Path) && !option.OverWrite)
                        continue;

                    iProfile targetProfile = new iProfile(option.Path);

                    //设备档案不覆盖，并且存在，则不更新
                    if (!option.OverWrite && !string.IsNullOrEmpty(targetProfile.GetValue(option.Section, option.Key)))
                        continue;

                    targetProfile.SetValue(option.Section, option.Key, option.Value);
                }
            }
            catch (Exception e)
            {
                Log.WriteLine(LogModule.Program, "UpdateProfiles Exception:" + e.Message);
            }

        }
        /// <summary>
        /// 取消手持机开机启动应用程序 即:ATC.EXE
        /// </summary>
        public static void CancelLanuchATC()
        {
            // Changes boot-time launch entries in HKLM\init. Launch50 is pointed at explorer.exe
            // and Launch40 is emptied. The Flush and short sleep give the registry time to persist
            // before anything else runs.
            RegistryKey local = Registry.LocalMachine;
            RegistryKey init = local.OpenSubKey("init", true);
            init.SetValue("Launch50", "explorer.exe"); //开机启动第一个应用的路径   
            init.SetValue("Launch40", "");//取消第二个应用开机启动         
            local.Flush();
            System.Threading.Thread.Sleep(200);
        }
        /// <summary>
        /// 更新应用程序
        /// </summary>
        private static UpdateResult UpdateApplication(bool factoryRestore, string ApplicationStartup,string targetApplicationStartup,string servicePath)
        {
            // Returns None when the package has no application folder, and Success once the copy
            // finishes. A failure in the copy throws out of this method instead of returning Fail.
            UpdateResult result = UpdateResult.None;

            //如果包含应用程序
            if (Directory.Exists(string.Format(@"{0}\{1}", servicePath, FilePathHelper.ServiceApp)))
            {
                Log.WriteLine(LogModule.Program, "Uppdate Application Start.");

                //查找并杀掉之前运行的exe程序
                FileInfo[] files = SearchFiles("*.exe", ApplicationStartup);
                foreach (FileInfo file in files)
                {
                    if (CEProcess.IsRunning(file.FullName))
                    {
                        Log.WriteLine(LogModule.Program, "Killing " + file.FullName);
                        CEProcess.Kill(file.FullName);
                        Log.WriteLine(LogModule.Program, "Killed.");
                    }
                }

                //恢复出厂设置
                FactoryRestore(factoryRestore, ApplicationStartup, servicePath);
     
                Splash.Entity.ShowMessage(StringsManager.GetString("AppUpdater_UpdatingApplicationMessage"));

                Log.WriteLine(LogModule.Program, "Copy Files.");

                // Copies the package's Application folder, including any profiles FactoryRestore
                // just saved into it, into the target startup folder.
                DirectoryEx.Copy(string.Format(@"{0}\Application", servicePath), targetApplicationStartup);

                result = UpdateResult.Success;

                Log.WriteLine(LogModule.Program, "Uppdate Application Commpleted.");
            }
            return result;
        }
        /// <summary>
        /// 更新控制板固件
        /// </summary>
        private static UpdateResult UpdateController(string fullFileNameFirmwareController)
        {
            // Returns None when no firmware file is given or it does not exist. Otherwise it
            // returns Success or Fail from Controller.Update.
            UpdateResult result = UpdateResult.None;
            if (!string.IsNullOrEmpty(fullFileNameFirmwareController) && File.Exists(fullFileNameFirmwareController))
            {
                Log.WriteLine(LogModule.Program, "Uppdate Controller Start.");
                Log.WriteLine(LogModule.Program, "FileName:" + fullFileNameFirmwareController);
                if (Controller.Update(fullFileNameFirmwareController))
                {
                    result = UpdateResult.Success;
                }
                else
                {
                    result = UpdateResult.Fail;
                }
                Log.WriteLine(LogModule.Program, "Uppdate Controller Commpleted.");
            }
            return result;
        }
        /// <summary>
        /// 更新电量表固件
        /// </summary>
        private static UpdateResult UpdateElectricity(string fullFileNameFirmwareElectricity)
        {
            // Same pattern as UpdateController: None when there is no file, otherwise the bool
            // from Electricity.Update mapped to Success or Fail.
            UpdateResult result = UpdateResult.None;
            if (!string.IsNullOrEmpty(fullFileNameFirmwareElectricity) && File.Exists(fullFileNameFirmwareElectricity))
            {
                Log.WriteLine(LogModule.Program, "Uppdate Electricity Start.");
                Log.WriteLine(LogModule.Program, "FileName:" + fullFileNameFirmwareElectricity);
                if (Electricity.Update(fullFileNameFirmwareElectricity))
                {
                    result = UpdateResult.Success;
                }
                else
                {
                    result = UpdateResult.Fail;
                }
                Log.WriteLine(LogModule.Program, "Uppdate Electricity Commpleted.");
            }
            return result;
        }
        /// <summary>
        /// 更新电源模块固件
        /// </summary>
        private static UpdateResult UpdatePower(string fullFileNameFirmwarePower)
        {
            // Same pattern for the power module. Update and ToolingUpdate do not call it, so it
            // has no result slot on UpdateInfo.
            UpdateResult result = UpdateResult.None;
            if (!string.IsNullOrEmpty(fullFileNameFirmwarePower) && File.Exists(fullFileNameFirmwarePower))
            {
                Log.WriteLine(LogModule.Program, "Uppdate Power Start.");
                Log.WriteLine(LogModule.Program, "FileName:" + fullFileNameFirmwarePower);
                if (Power.Update(fullFileNameFirmwarePower))
                {
                    result = UpdateResult.Success;
                }
                else
                {
                    result = UpdateResult.Fail;
                }
                Log.WriteLine(LogModule.Program, "Uppdate Power Commpleted.");
            }
            return result;
        }
        /// <summary>
        /// Shows the result form only when the options request it. The form is top-most and modal
        /// and is disposed after closing, so the caller blocks until the user dismisses it.
        /// </summary>
        private static void ShowResult(UpdateInfo updateInfo)
        {
            if (updateInfo.Options.ShowResult)
            {
                UpdateInfomationNew update = new UpdateInfomationNew(updateInfo);
                update.TopMost = true;
                update.ShowDialog();
                update.Dispose();
            }
        }
        /// <summary>
        /// 重启
        /// </summary>
        /// <param name="rebootHardware">重启硬件</param>
        /// <param name="fullFileNameApplication">应用程序全路径</param>
        private static void Reboot(bool rebootHardware, string fullFileNameApplication)
        {
            // Waits two seconds. A hardware reboot happens only when requested and the target is
            // not a .lnk shortcut. Otherwise it starts the given program and then kills the
            // current process.
            System.Threading.Thread.Sleep(2000);
            if (rebootHardware && !(fullFileNameApplication.EndsWith(".lnk")))
            {
                PlatformHelper.ReBoot();
            }
            else
            {
                System.Diagnostics.Process.Start(fullFileNameApplication, "");
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
        /// <summary>
        /// Flags the boot as update-triggered with a DWORD of 1 under init\BootVars. It then hands
        /// off to App.InitialRegistry.exe with InitialRegistry=True;Reboot=True and returns without
        /// waiting for it.
        /// </summary>
        public static void Reboot(UpdateInfo info)
        {
            Splash.Entity.ShowMessage(StringsManager.GetString("Update_Rebooting"));
            RegistryKey local = Registry.LocalMachine;
            RegistryKey init = local.OpenSubKey(@"init\BootVars", true);
            init.SetValue("reboot_by_update", 1, RegistryValueKind.DWord);
            //反转slot
            if (info.AppUpdateResult == UpdateResult.Success )
            {
                // The active boot slot is switched to the backup slot only when the application
                // copy succeeded. None (no application in the package) keeps the current slot.
                BootDll.SetCurrentSlot(BootDll.GetBackupSlotIndex());
            }
            var regParam = "InitialRegistry=True;Reboot=True;";
            System.Diagnostics.Process.Start(@"FlashDisk\ALVENEX\registry\App.InitialRegistry.exe", regParam);
        }
        /// <summary>
        /// 删除临时日志
        /// </summary>
        private static void  DeleteTempLog(string ApplicationStartup)
        {
            // Removes the in-progress marker written by Initialize. Errors are ignored, so a
            // locked file just stays.
            try
            {
                if (File.Exists(string.Format(@"{0}\UpdateLog\UpdateLog.ini", ApplicationStartup)))
                {
                    File.Delete(string.Format(@"{0}\UpdateLog\UpdateLog.ini", ApplicationStartup));
                    Log.WriteLine(LogModule.Program, "UpdateLog Deleted.");
                }
            }
            catch 
            {
            }
        }
        /// <summary>
        /// Recursive file search. Each '*' in the pattern becomes \S*, and the regex is matched
        /// case-insensitively anywhere in the file name. For example, "*.exe" becomes "\S*.exe",
        /// which matches "APP.EXE". A missing or unreadable root returns null, not an empty array.
        /// </summary>
        public static FileInfo[] SearchFiles(string searchPattern, string path)
        {
            List<FileInfo> result = new List<FileInfo>();
            DirectoryInfo di = new DirectoryInfo(path);
            if (!di.Exists)
            {
                return null;
            }
            FileSystemInfo[] infos = di.GetFileSystemInfos();
            if (infos == null)
            {
                return null;
            }
            searchPattern = searchPattern.Replace("*", @"\S*");
            foreach (FileSystemInfo info in infos)
            {
                if (info is DirectoryInfo)
                {
                    // The already-converted pattern is passed down. A second Replace would only
                    // affect the '*' inside \S*, turning it into \S\S*.
                    FileInfo[] dirfiles = SearchFiles(searchPattern, info.FullName);
                    result.AddRange(dirfiles);
                }
                else if (info is FileInfo)
                {
                    Match match = Regex.Match(info.Name, searchPattern, RegexOptions.IgnoreCase);
                    if (match.Success)
                    {
                        result.Add((FileInfo)info);
                    }
                }
            }
            return result.ToArray();
        }
        /// <summary>
        /// 杀死应用程序
        /// </summary>
        public static void KillApps()
        {
            // Asks the two known app windows to exit by sending each its own notify string. A
            // window that is not found is skipped. The final half-second wait lets the apps shut
            // down before Initialize continues.
            IntPtr GTC_IntPtr = Native.FindWindow(@"#NETCF_AGL_BASE_", "GTC");
            string GTC_Exit_Notify = "EXIT_GTC_EXE_NOTIFY";
            Kill(GTC_IntPtr, GTC_Exit_Notify);
            IntPtr ALVENEX_IntPtr = Native.FindWindow(@"#NETCF_AGL_BASE_", "ALVENEX");
            string ALVENEX_Exit_Notify = "EXIT_ALVENEX_EXE_NOTIFY";
            Kill(ALVENEX_IntPtr, ALVENEX_Exit_Notify);
            Thread.Sleep(500);
        }
        /// <summary>
        /// Sends the string to the window as a WM_COPYDATA payload in unmanaged memory. SendMessage
        /// returns only after the receiver has handled the message, so the buffer can be freed
        /// right after. A zero handle means nothing is sent.
        /// </summary>
        private static void Kill(IntPtr handle, string data)
        {
            if (handle != IntPtr.Zero)
            {
                // The receiver must decode these bytes with the same ANSI code page, since
                // Encoding.Default is used and no terminator is added.
                byte[] buf = Encoding.Default.GetBytes(data);
                //初始化一个COPYDATASTRUCT 数据   
                int len = buf.Length;
                IntPtr ptr = System.Runtime.InteropServices.Marshal.AllocHGlobal(len);
                System.Runtime.InteropServices.Marshal.Copy(buf, 0, ptr, len);
                COPYDATASTRUCT myCopyData = new COPYDATASTRUCT();
                myCopyData.dwData = 0;
                myCopyData.cbData = len;
                myCopyData.lpData = ptr;
                Native.SendMessage(handle, WM.COPYDATA, IntPtr.Zero, ref myCopyData);
                System.Runtime.InteropServices.Marshal.FreeHGlobal(ptr);
            }
        }
        /// <summary>
        /// 更新BTM的SN
        /// </summary>
        /// <param name="ApplicationStartup"></param>
        /// <param name="updateOptions"></param>
        public static void UpdateBarameterSN(string ApplicationStartup, UpdateOptions updateOptions)
        {
            // Writes a barometer serial only on controllers whose firmware version matches "MP".
            // The device must also be explicitly listed under the UpdateBarameterSN list, because
            // it requires exactly 1, unlike the file and profile rules. The finally block closes
            // the controller whenever it is open, even if it was already open before the call.
            try
            {
                //检测是否S31， 是否含有BMP
                if (MatchCategory("MP", Controller.FWVersion.ToString()) == 1)
                {
                    iProfile p = new iProfile(string.Format(@"{0}\Profiles\ALVENEX.Host", FilePath.UserData));
                    string deviceId = p.GetValue("General", "SerialNumber", "?").Trim();

                    if (MatchSerialNumber(updateOptions.SNLists, "UpdateBarameterSN", deviceId) == 1)
                    {
                        Log.WriteLine(LogModule.Program, "Update BMP SN.");
                        if (IController.Entity.IsOpen == false)
                            IController.Entity.Open();
                        string bmpSN = string.Empty;
                        if (IController.Entity.GetBarometerSN(out bmpSN))
                        {
                            // Only a placeholder serial made entirely of '?' characters is
                            // replaced. Example: device serial "12345" becomes "BP12345". Any real
                            // serial is left unchanged.
                            if (Regex.IsMatch(bmpSN.Trim(), @"^\?+$", RegexOptions.IgnoreCase))
                            {
                                if (IController.Entity.SetBarometerSN(string.Format("BP{0}", deviceId)))
                                {
                                    Log.WriteLine(LogModule.Program, string.Format("Update BMP from {0} to BP{1}", bmpSN, deviceId));
                                }
                            }
                        }

                        Log.WriteLine(LogModule.Program, "Update BMP SN OK.");
                    }
                }
            }
            catch (Exception e)
            {
                Log.WriteLine(LogModule.Program, "Update BMP SN Exception:" + e.Message);
            }
            finally
            {
                if (IController.Entity.IsOpen)
                    IController.Entity.Close();
            }
        }

        /// <summary>
        /// 延时函数，在正式执行功能之前给出一段比较短的提示，延时可以显示提示信息
        /// </summary>
        /// <param name="milliSeconds"></param>
        public static void Sleep(int milliSeconds)
        {
            // Waits about milliSeconds while pumping UI messages every 20 ms so splash text keeps
            // repainting. For example, 1000 ms takes roughly 50 iterations. Zero or a negative
            // value still waits one 20 ms tick.
            DateTime prevTime = DateTime.Now;
            while (true)
            {
                Thread.Sleep(20);
                Application.DoEvents();
                if ((DateTime.Now - prevTime).TotalMilliseconds >= milliSeconds)
                    break;
            }
        }

        public static string ReadAllText(string fileName)
        {
            // Reads the whole file in one Read call and decodes it as ASCII, so bytes above 127
            // become '?'. The stream is not closed if Read throws.
            FileStream fs = new FileStream(fileName, FileMode.Open);
            byte[] data = new byte[fs.Length];
            fs.Read(data, 0, data.Length);
            fs.Close();
            return Encoding.ASCII.GetString(data, 0, data.Length);
        }

        public static bool byteTryParse(string str, System.Globalization.NumberStyles style, out byte value)
        {
            // Wraps byte.Parse. Any failure, including null, bad format or a value over 255,
            // returns false with value 0.
            value = 0;
            try
            {
                value = byte.Parse(str, style);
                return true;
            }
            catch { }
            return false;
        }
        public static bool ushortTryParse(string str, System.Globalization.NumberStyles style, out ushort value)
        {
            // Same wrapper for ushort. For example, "FFFF" with HexNumber gives 65535, and "10000"
            // with HexNumber fails and gives 0.
            value = 0;
            try
            {
                value = ushort.Parse(str, style);
                return true;
            }
            catch { }
            return false;
        }
        public static bool stringContains(string str, string value)
        {
            // Null or empty str gives false without looking at value. Otherwise this is a
            // culture-sensitive IndexOf test.
            if (string.IsNullOrEmpty(str))
                return false;
            return str.IndexOf(value) >= 0;
        }
        /// <summary>
        /// 匹配序列号,
        /// 序列号不匹配返回0
        /// 序列号匹配返回1
        /// 没匹配规则或设序列号为?返回-1
        /// </summary>
        /// <param name="SNLists"></param>
        /// <param name="SNListName"></param>
        /// <param name="serialNumber"></param>
        /// <returns></returns>
        private static int MatchSerialNumber(string SNLists, string SNListName, string serialNumber)
        {
            // Returns -1 when there is no list file, no list name, or the serial is the "?"
            // placeholder. Callers treat that as "apply to all". The list text is read from
            // SNLists via iProfile.GetValueFrom.
            if(string.IsNullOrEmpty(SNLists) == false && string.IsNullOrEmpty(SNListName) == false && serialNumber != "?")
            {
                string sns = iProfile.GetValueFrom(SNLists, SNListName);
                if(sns.IndexOf("Regex", StringComparison.OrdinalIgnoreCase) != -1) //规则里含有Regex
                {
                    // Takes the text between the first '{' and the last '}' after "Regex". For
                    // example, "Regex{^A1\d+$}" gives pattern "^A1\d+$", which is then tested
                    // against the serial.
                    Regex reg = new Regex(@"Regex\s*\{(?<pattern>.+)\}\s*", RegexOptions.IgnoreCase);
                    Match m = reg.Match(sns);
                    string pattern = m.Groups["pattern"].Value;
                    return Regex.IsMatch(serialNumber, pattern) ? 1 : 0;
                }
                else
                {
                    //匹配原始字符串
                    string[] snsar = sns.Split(new char[] { ',' });
                    // Plain lists are comma-separated and compared case-insensitively after
                    // trimming. For example, "A100, a200" matches serial "A200". An empty list
                    // returns 0.
                    if (snsar.Length > 0 && string.IsNullOrEmpty(sns) == false)
                    {
                        foreach (var s in snsar)
                        {
                            if (serialNumber.Equals(s.Trim(), StringComparison.OrdinalIgnoreCase))
                            {
                                return 1;
                            }
                        }
                    }
                    return 0;
                }
            }
            return -1;
        }
        /// <summary>
        /// Category is a regex tested case-insensitively against the firmware version string. It
        /// returns -1 when either is empty, 1 on a match and 0 otherwise. For example, "MP" matches
        /// any version containing "mp".
        /// </summary>
        private static int MatchCategory(string category, string version)
        {
            if (string.IsNullOrEmpty(category) || string.IsNullOrEmpty(version))
                return -1;
            return Regex.IsMatch(version, category, RegexOptions.IgnoreCase) ? 1 : 0;
        }

        #region 团队制具
        /// <summary>
        /// 制具更新
        /// </summary>
        /// <param name="updateInfo"></param>
        public static void ToolingUpdate(UpdateInfo updateInfo)
        {
            // Reduced sequence with no language, file, profile, font or result-dialog steps. The
            // application step also preserves the WLAN configuration. It ends in the same Reboot
            // as Update.
            Log.WriteLine(LogModule.Program, "======Tooling Update Start!======");
            //杀死部分应用程序
            KillApps();

            //初始化
            Initialize(updateInfo);
            //删除开机启动快捷方式
            DeletStartupLinks();
            //更新设备USB端口
            UpdateDeviceId(updateInfo.Options.VID, updateInfo.Options.PID);
            //更新Logo图片
            CopyLogo(updateInfo.ServicePath, @"\FlashDisk");

            //更新应用程序
            updateInfo.AppUpdateResult = UpdateApplicationForTooling(updateInfo);
            //更新控制板固件
            updateInfo.ControllerUpdateResult = UpdateController(updateInfo.FullFileNameFirmwareController);
            //更新电量表固件
            updateInfo.ElectricityUpdateResult = UpdateElectricity(updateInfo.FullFileNameFirmwareElectricity);
            DeleteTempLog(updateInfo.ApplicationStartup);
            Log.WriteLine("Program", "======Update Completed!======");
            Reboot(updateInfo);
        }
        /// <summary>
        /// 为制具保存wlanconfig文件
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public static UpdateResult UpdateApplicationForTooling(UpdateInfo info)
        {
            // Requires both the package app folder and an existing target folder, otherwise it
            // returns None. WLAN.Config is moved out of the Profiles\Config folder before the copy
            // and put back afterwards, so the package copy cannot replace it.
            UpdateResult result = UpdateResult.None;

            //如果包含应用程序
            if (Directory.Exists(string.Format(@"{0}\{1}", info.ServicePath, FilePathHelper.ServiceApp)) && Directory.Exists(info.TargetApplicationStartup))
            {
                Log.WriteLine(LogModule.Program, "Uppdate Application Start.");
                //查找并杀掉之前运行的exe程序
                FileInfo[] files = SearchFiles("*.exe", info.ApplicationStartup);
                foreach (FileInfo file in files)
                {
                    if (CEProcess.IsRunning(file.FullName))
                    {
                        Log.WriteLine(LogModule.Program, "Killing " + file.FullName);
                        CEProcess.Kill(file.FullName);
                        Log.WriteLine(LogModule.Program, "Killed.");
                    }
                }

                //保存wlanconfig文件
                var userDataDir = string.Format(@"{0}\GTC\userdata", FilePathHelper.FlashDisk);
                var profilesDir = string.Format(@"{0}\Profiles", userDataDir);
                var source = string.Format(@"{0}\Config\WLAN.Config", profilesDir);
                var savedWlanConfig = string.Format(@"{0}\WLAN.Config", userDataDir);
                if (File.Exists(source))
                {
                    if (!Directory.Exists(userDataDir)) Directory.CreateDirectory(userDataDir);
                    File.Copy(source, savedWlanConfig, true);
                }

                Splash.Entity.ShowMessage(StringsManager.GetString("AppUpdater_UpdatingApplicationMessage"));

                Log.WriteLine(LogModule.Program, "Copy Files.");
                // Unlike UpdateApplication, this copies the ServiceApp folder itself and never
                // runs FactoryRestore.
                DirectoryEx.Copy(string.Format(@"{0}\{1}", info.ServicePath, FilePathHelper.ServiceApp), info.TargetApplicationStartup);
                result = UpdateResult.Success;
                Log.WriteLine(LogModule.Program, "Uppdate Application Commpleted.");

                // Recreates Config when the package copy did not supply it, so the move below has
                // a destination folder.
                var configDir = string.Format(@"{0}\Config", profilesDir);
                if (!Directory.Exists(configDir)) Directory.CreateDirectory(configDir);
                if (File.Exists(savedWlanConfig))
                {
                    // Any WLAN.Config brought in by the package is deleted, and the saved device
                    // copy is moved back into its place.
                    if (File.Exists(source)) File.Delete(source);
                    File.Move(savedWlanConfig, source);
                }
            }
            return result;
        }
        #endregion
    }
}
