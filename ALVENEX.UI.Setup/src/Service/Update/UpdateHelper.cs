/*
 * Installs service packs by extracting a password-protected archive into a new folder under
 * \Temp\Update and starting an updater program from that folder. The three interactive entry
 * points (full update, DD library and language pack) follow the same steps: show progress through
 * the static ShowUpdateMessage callback, delete the previous temp tree, extract, log whether the
 * pack came from a "Hard Disk" path, and hand off to the matching DoUpdate method. Failures are
 * shown in message boxes. The Update overload with flags does the same steps silently and returns
 * a bool. Each DoUpdate method passes its settings as one quoted, semicolon-joined argument and
 * returns as soon as the process has started.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;

using SelreFen.Comm;
using SelreFen.IO.Log;
using SelreFen.IO.Zip;
using SelreFen.IO.Profile;
using SelreFen.Application.Core;

using ALVENEX.Core;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.Resources.Themes;
using ALVENEX.UI.Components;

using SelreFen.OS;

namespace ALVENEX.UI.Setup.Service.Update
{
    public class UpdateHelper
    {
        public const string DDLibraryExtern = ".PCBDDLib";
        public const string OldDDLibraryExtern = ".ATCDDLib";
        public const string LanguagePackExtern = ".ALVENEXLangPack";

        /// <summary>
        /// Passed to ZipHelper.Extract as a fourth argument in UpdateDDLibrary. The matching app
        /// path is appended to the temp folder to find the DD library updater executable.
        /// </summary>
        private const string DDLibraryUpdaterPath = @"\app.ddlibraryupdater\";
        private const string DDLibraryUpdaterAppPath = @"\app.ddlibraryupdater\app.ddlibraryupdater.exe";

        private const string LanguageUpdaterPath = @"\app.languageupdater\";
        private const string LanguageUpdaterAppPath = @"\app.languageupdater\app.languageupdater.exe";

        public delegate void UpdateMessageEventHandler(string message);
        /// <summary>
        /// Must be assigned before any interactive method is called. Those methods call it without
        /// a null check, including inside their catch blocks, so a null handler makes the exception
        /// escape. Callers pass localized text while extracting, an empty string once extraction
        /// ends, and null when finishing or on an error.
        /// </summary>
        public static UpdateMessageEventHandler ShowUpdateMessage = null;

        public static void Update(string SoureServicePack)
        {
            #region try
            try
            {
                // A null path also ends up in the else branch, because File.Exists returns false
                // for null. That branch warns that no *.PCBUPDATE pack was found.
                if (SoureServicePack != string.Empty && File.Exists(SoureServicePack))
                {
                    ShowUpdateMessage(StringsManager.GetString("ATC_Update_ExtractingMessage"));

                    // Lets the UI repaint the extracting message before the blocking extraction
                    // starts.
                    Application.DoEvents();

                    // Deletes the whole \Temp\Update tree, including folders left by earlier runs,
                    // so that only the new Guid-named folder holds extracted files.
                    if (Directory.Exists(@"\Temp\Update")) { Directory.Delete(@"\Temp\Update", true); }

                    string path = Guid.NewGuid().ToString();

                    string TempServicePath = string.Format(@"\Temp\Update\{0}", path);

                    string LocalServicePack = SoureServicePack;
                    LogHelper.WriteInfo(typeof(UpdateHelper), "LocalServicePack:"+ LocalServicePack);

                    ZipHelper helper = new ZipHelper();
                    // Extract returns false when the pack cannot be opened or extracted. That
                    // leads to the "service pack unavailable" warning below.
                    bool falg = helper.Extract(LocalServicePack, "<service-pack-password>", TempServicePath);

                    Application.DoEvents();

                    ShowUpdateMessage(string.Empty);

                    if (falg)
                    {
                        // Affects logging only. A path containing "Hard Disk" is logged as a USB
                        // update and anything else as a network update.
                        if (SoureServicePack.IndexOf("Hard Disk") != -1) {
                            LogHelper.WriteInfo(typeof(UpdateHelper), "Local: Update By Usb");
                        } else {
                            LogHelper.WriteInfo(typeof(UpdateHelper), "Local: Update By Network");
                        }
                        // Uses the DoUpdate overload that asks for confirmation and shows the
                        // result.
                        DoUpdate(TempServicePath);
                    }
                    else
                    {
                        ShowUpdateMessage(null);

                        IMessageBox.Show(StringsManager.GetString("ATC_Update_ServicePackUnavailableMessage"),
                            StringsManager.GetString("ATC_Update_Service_Update"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    // Runs after both branches, so on a failed extraction the handler receives
                    // null twice.
                    ShowUpdateMessage(null);
                }
                else
                {
                    IMessageBox.Show(string.Format(StringsManager.GetString("ATC_Update_NotFoundServicePackMessage"), "*.PCBUPDATE"),
                        StringsManager.GetString("ATC_Update_Service_Update"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                // Catches any exception, including one thrown while starting the updater. It
                // clears the message, shows the exception text and logs the stack trace.
                ShowUpdateMessage(null);
                IMessageBox.Show(ex.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Information);
                LogHelper.WriteFatal(typeof(UpdateHelper), string.Format("{0}\r\n{1}\r\n", ex.Message, ex.StackTrace));
            }
            #endregion
        }

        /// <summary>
        /// Follows the same steps as Update, with two differences. It passes DDLibraryUpdaterPath
        /// to Extract, and it gives the updater the path of the original pack file rather than only
        /// the extracted folder.
        /// </summary>
        public static void UpdateDDLibrary(string SoureServicePack)
        {
            #region try
            try
            {
                if (SoureServicePack != string.Empty && File.Exists(SoureServicePack))
                {
                    ShowUpdateMessage(StringsManager.GetString("ATC_Update_ExtractingMessage"));

                    Application.DoEvents();

                    if (Directory.Exists(@"\Temp\Update")) { Directory.Delete(@"\Temp\Update", true); }

                    string path = Guid.NewGuid().ToString();

                    string TempServicePath = string.Format(@"\Temp\Update\{0}", path);

                    string LocalServicePack = SoureServicePack;
                    LogHelper.WriteInfo(typeof(UpdateHelper), "LocalServicePack:" + LocalServicePack);

                    ZipHelper helper = new ZipHelper();
                    bool falg = helper.Extract(LocalServicePack, "<service-pack-password>", TempServicePath, DDLibraryUpdaterPath);

                    Application.DoEvents();

                    ShowUpdateMessage(string.Empty);

                    if (falg)
                    {
                        if (SoureServicePack.IndexOf("Hard Disk") != -1) {
                            LogHelper.WriteInfo(typeof(UpdateHelper), "Local: Update By Usb");
                        } else {
                            LogHelper.WriteInfo(typeof(UpdateHelper), "Local: Update By Network");
                        }
                        DoUpdateDDLibrary(TempServicePath, LocalServicePack);

                        // Blocks the calling thread for two seconds after the updater starts,
                        // before the progress message is cleared.
                        System.Threading.Thread.Sleep(2000);
                    }
                    else
                    {
                        ShowUpdateMessage(null);

                        IMessageBox.Show(StringsManager.GetString("ATC_Update_ServicePackUnavailableMessage"),
                            StringsManager.GetString("ATC_Update_Service_Update"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    ShowUpdateMessage(null);
                }
                else
                {
                    // The warning names the extension of the given path. For an empty or null path
                    // it shows just "*".
                    IMessageBox.Show(string.Format(StringsManager.GetString("ATC_Update_NotFoundServicePackMessage"), "*" + Path.GetExtension(SoureServicePack)),
                        StringsManager.GetString("ATC_Update_Service_Update"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                ShowUpdateMessage(null);
                IMessageBox.Show(ex.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Information);
                LogHelper.WriteFatal(typeof(UpdateHelper), string.Format("{0}\r\n{1}\r\n", ex.Message, ex.StackTrace));
            }
            #endregion
        }

        /// <summary>
        /// Same steps as Update, but the updater is looked up under app.languageupdater, the call
        /// then waits two seconds, and the warning names *.ALVENEXLangPack.
        /// </summary>
        public static void UpdateLanguage(string SoureServicePack)
        {
            #region try
            try
            {
                if (SoureServicePack != string.Empty && File.Exists(SoureServicePack))
                {
                    ShowUpdateMessage(StringsManager.GetString("ATC_Update_ExtractingMessage"));

                    Application.DoEvents();

                    if (Directory.Exists(@"\Temp\Update")) { Directory.Delete(@"\Temp\Update", true); }

                    string path = Guid.NewGuid().ToString();

                    string TempServicePath = string.Format(@"\Temp\Update\{0}", path);

                    string LocalServicePack = SoureServicePack;
                    LogHelper.WriteInfo(typeof(UpdateHelper), "LocalServicePack:" + LocalServicePack);

                    ZipHelper helper = new ZipHelper();
                    bool falg = helper.Extract(LocalServicePack, "<service-pack-password>", TempServicePath);

                    // Here the message is cleared before DoEvents, so the empty message is painted
                    // before the result is handled.
                    ShowUpdateMessage(string.Empty);

                    Application.DoEvents();

                    if (falg)
                    {
                        if (SoureServicePack.IndexOf("Hard Disk") != -1) {
                            LogHelper.WriteInfo(typeof(UpdateHelper), "Local: Update By Usb");
                        } else {
                            LogHelper.WriteInfo(typeof(UpdateHelper), "Local: Update By Network");
                        }
                        DoUpdateLanguages(TempServicePath);
                        System.Threading.Thread.Sleep(2000);
                    }
                    else
                    {
                        ShowUpdateMessage(null);

                        IMessageBox.Show(StringsManager.GetString("ATC_Update_ServicePackUnavailableMessage"),
                            StringsManager.GetString("ATC_Update_Service_Update"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }

                    ShowUpdateMessage(null);
                }
                else
                {
                    IMessageBox.Show(string.Format(StringsManager.GetString("ATC_Update_NotFoundServicePackMessage"), "*" + LanguagePackExtern),
                        StringsManager.GetString("ATC_Update_Service_Update"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
            catch (Exception ex)
            {
                ShowUpdateMessage(null);
                IMessageBox.Show(ex.Message, "Exception", MessageBoxButtons.OK, MessageBoxIcon.Information);
                LogHelper.WriteFatal(typeof(UpdateHelper), string.Format("{0}\r\n{1}\r\n", ex.Message, ex.StackTrace));
            }
            #endregion
        }

        /// <summary>
        /// The silent variant: it shows no message boxes and never calls ShowUpdateMessage. It
        /// returns true once extraction succeeds and DoUpdate returns, even if DoUpdate found no
        /// App.Updater.exe and started nothing.
        /// </summary>
        public static bool Update(string SoureServicePack, bool needComfirm, bool showResult)
        {
            #region try
            try
            {
                if (SoureServicePack != string.Empty && System.IO.File.Exists(SoureServicePack))
                {
                    if (Directory.Exists(@"\Temp\Update")) 
                    { 
                        Directory.Delete(@"\Temp\Update", true); 
                    }

                    string path = Guid.NewGuid().ToString();

                    string TempServicePath = string.Format(@"\Temp\Update\{0}", path);

                    string LocalServicePack = SoureServicePack;
                    LogHelper.WriteInfo(typeof(UpdateHelper), "LocalServicePack:" + LocalServicePack);

                    ZipHelper helper = new ZipHelper();

                    bool falg = helper.Extract(LocalServicePack, "<service-pack-password>", TempServicePath);

                    Application.DoEvents();

                    if (falg)
                    {
                        if (SoureServicePack.IndexOf("Hard Disk") != -1) {
                            LogHelper.WriteInfo(typeof(UpdateHelper), "Local: Update By Usb");
                        } else {
                            LogHelper.WriteInfo(typeof(UpdateHelper), "Local: Update By Network");
                        }
                        DoUpdate(TempServicePath, needComfirm, showResult);
                        return true;
                    }
                }
                // Reached for an empty or missing path and for a failed extraction. Exceptions are
                // only logged and also give false.
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.WriteFatal(typeof(UpdateHelper), string.Format("{0}\r\n{1}\r\n", ex.Message, ex.StackTrace));
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Asks for confirmation and shows the result.
        /// </summary>
        public static void DoUpdate(string servicePath)
        {
            DoUpdate(servicePath, true, true);
        }

        public static void DoUpdate(string servicePath, bool NeedComfirm, bool ShowResult)
        {
            // The updater must sit at the root of the extracted pack as App.Updater.exe. If it is
            // missing, the method returns without starting anything and without reporting an
            // error.
            string exePath = string.Format(@"{0}\App.Updater.exe", servicePath);

            if (File.Exists(exePath))
            {
                string updaterAppFilePath = string.Empty;
                // LocalAppFilePath is sent empty when ALVENEX.exe is not in the startup folder.
                string localAppFilePath = string.Format(@"{0}\ALVENEX.exe", Windows.Utils.StartupPath);
                if (File.Exists(localAppFilePath))
                {
                    updaterAppFilePath = localAppFilePath;
                }
           
                List<string> args = new List<string>();
                args.Add(string.Format("ServicePath={0}", servicePath));
                args.Add(string.Format("RootPath={0}", FilePath.Root));
                args.Add(string.Format("LocalAppFilePath={0}", updaterAppFilePath));
                args.Add(string.Format("IndependentUpdate={0}", "True"));
                // string.Format turns a null version into an empty string, so an unknown module is
                // sent as, for example, "ControllerHWVersion=".
                args.Add(string.Format("ControllerHWVersion={0}", Controller.Entity.HWVersion));
                args.Add(string.Format("ControllerFWVersion={0}", Controller.Entity.SWVersion));
                args.Add(string.Format("ElectricityHWVersion={0}", ALVENEX.Module.Electric.Electricity.Entity.HWVersion));
                args.Add(string.Format("ElectricityFWVersion={0}", ALVENEX.Module.Electric.Electricity.Entity.SWVersion));
                args.Add(string.Format("ThemeOption={0}", ThemeResourceManager.CurrentThemeName));
                // ShowResult is always sent with an explicit value. NeedComfirm is added only when
                // it is false.
                if (ShowResult) args.Add("ShowResult=True"); else args.Add("ShowResult=False");
                if (!NeedComfirm) args.Add("NeedComfirm=False");
               
                // The settings are joined with ';' and wrapped in quotes so the updater receives
                // them as one command-line argument, for example
                // "ServicePath=\Temp\Update\<guid>;RootPath=...;IndependentUpdate=True;...;ShowResult=True".
                string param = string.Format("\"{0}\"", string.Join(";", args.ToArray()));
                // Process.Start returns without waiting, so this method ends while the updater is
                // still running.
                System.Diagnostics.Process.Start(exePath, param);
            }
        }

        public static void DoUpdateDDLibrary(string servicePath, string ddLibraryPackagePath)
        {
            // Plain concatenation: servicePath has no trailing backslash and the constant begins
            // with one, giving \Temp\Update\<guid>\app.ddlibraryupdater\app.ddlibraryupdater.exe.
            string exePath = servicePath + DDLibraryUpdaterAppPath;

            if (File.Exists(exePath))
            {
                string updaterAppFilePath = string.Empty;
                string localAppFilePath = string.Format(@"{0}\ALVENEX.exe", Windows.Utils.StartupPath);
                if (File.Exists(localAppFilePath))
                {
                    updaterAppFilePath = localAppFilePath;
                }

                List<string> args = new List<string>();
                args.Add(string.Format("LocalAppFilePath={0}", updaterAppFilePath));
                // Passes the path of the original pack file rather than the temp folder it was
                // extracted into.
                args.Add(string.Format("DDLibraryPackagePath={0}", ddLibraryPackagePath));
                args.Add(string.Format("ThemeOption={0}", ThemeResourceManager.CurrentThemeName));

                string param = string.Format("\"{0}\"", string.Join(";", args.ToArray()));
                System.Diagnostics.Process.Start(exePath, param);
            }
        }

        public static void DoUpdateLanguages(string servicePath)
        {
            string exePath = servicePath + LanguageUpdaterAppPath;
		
            // Logged before the existence check, so the path appears in the log even when the
            // updater is missing and nothing starts.
            LogHelper.WriteDebug(typeof(UpdateHelper), string.Format("Update FilePath is {0}", exePath));

            if (File.Exists(exePath))
            {
                string updaterAppFilePath = string.Empty;
                string localAppFilePath = string.Format(@"{0}\ALVENEX.exe", Windows.Utils.StartupPath);
                if (File.Exists(localAppFilePath))
                {
                    updaterAppFilePath = localAppFilePath;
                }

                // The language updater receives only the local application path and the theme. No
                // pack or temp path is passed.
                List<string> args = new List<string>();
                args.Add(string.Format("LocalAppFilePath={0}", updaterAppFilePath));
                args.Add(string.Format("ThemeOption={0}", ThemeResourceManager.CurrentThemeName));
 
                string param = string.Format("\"{0}\"", string.Join(";", args.ToArray()));
				LogHelper.WriteDebug(typeof(UpdateHelper), string.Format("DoUpdateLanguage will execute App {0} with args:{1}", exePath, param));

                // Like the other launchers, this returns as soon as the process has started.
                System.Diagnostics.Process.Start(exePath, param);
            }
        }
    }
}
