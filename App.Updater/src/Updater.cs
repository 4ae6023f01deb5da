/*
 * Builds the settings for one update run from a key-value argument string. UpdateInfo's
 * constructor pulls file paths and flags from the arguments and applies defaults. It then works
 * out the current and backup slot directories, reads Update.ini from the service path into
 * UpdateOptions, lets two arguments override options, and last resolves versions through
 * VersionHelper. Along the way it writes shared static state: the Controller and Electricity
 * version texts, the theme name and ServiceVersionInfo.LocalAppVersion.
 */
using System;
using SelreFen.OS;
using System.IO;
using SelreFen.IO.Zip;
using ALVENEX.Core;
using SelreFen.Conversion;
using SelreFen.IO.Profile;
using System.Reflection;

using ALVENEX.Resources.Themes;
using SelreFen.JSON;
using SelreFen.Protocols;
using SelreFen.Protocols.CppiV3;
using App.Updater.Ware;
using SelreFen.Comm.Dispatcher;

namespace App.Updater
{
    public struct UpdateInfo
    {
        public string Args;
        public string FullFileNameApplication;
        public string FullFileNameFirmwareController;
        public string FullFileNameFirmwareElectricity;
        public string FullPathSourceApplication;
        public string RebootHardware;
        public string ServicePath;
        public string UpdateByUsb;

        public string ApplicationStartup;
        public string TargetApplicationStartup;

        public string ThemeOption;

        public ServiceVersionInfo VersionInfo;

        public UpdateResult AppUpdateResult;
        public UpdateResult ControllerUpdateResult;
        public UpdateResult ElectricityUpdateResult;
        public UpdateOptions Options;
        public string Message;

        /// <summary>
        /// Keys are read with iProfile.GetValueFrom; the string.IsNullOrEmpty checks below treat
        /// null and empty results alike as absent.
        /// </summary>
        public UpdateInfo(string args)
        {
            Args = args;
            Options = new UpdateOptions();
            FullFileNameApplication = iProfile.GetValueFrom(args, "LocalAppFilePath");
            ServicePath = iProfile.GetValueFrom(args, "ServicePath");
            if (string.IsNullOrEmpty(ServicePath))
            {
                // Falls back to the directory of the running assembly's CodeBase when no
                // ServicePath is given.
                ServicePath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase);
            }
            FullFileNameFirmwareController = iProfile.GetValueFrom(args, "ServiceControllerFilePath");
            FullFileNameFirmwareElectricity = iProfile.GetValueFrom(args, "ServiceElectricityFilePath");
            FullPathSourceApplication = iProfile.GetValueFrom(args, "SourceApplication");
            RebootHardware = iProfile.GetValueFrom(args, "RebootHardware");
            UpdateByUsb = iProfile.GetValueFrom(args, "UpdatedByUsb");
            if (string.IsNullOrEmpty(UpdateByUsb))
            {
                // An absent or empty UpdatedByUsb counts as True; the key is UpdatedByUsb, which
                // differs from the field name.
                UpdateByUsb = "True";
            }
            // These are static fields, so each new UpdateInfo overwrites the Controller and
            // Electricity versions for the whole process.
            Controller.HWVersion.Text = iProfile.GetValueFrom(Args, "ControllerHWVersion");
            Controller.FWVersion.Text = iProfile.GetValueFrom(Args, "ControllerFWVersion");

            Electricity.HWVersion.Text = iProfile.GetValueFrom(Args, "ElectricityHWVersion");
            Electricity.FWVersion.Text = iProfile.GetValueFrom(Args, "ElectricityFWVersion");

            // Both paths sit under FilePath.Root, using the slot names BootDll gives for the
            // current and the backup slot; the backup directory is created if it is missing.
            ApplicationStartup = string.Format("{0}\\{1}", FilePath.Root, BootDll.GetSlotName(BootDll.GetCurrentSlotIndex()));
            TargetApplicationStartup = string.Format("{0}\\{1}", FilePath.Root, BootDll.GetSlotName(BootDll.GetBackupSlotIndex()));
            if (!System.IO.Directory.Exists(TargetApplicationStartup))
            {
                System.IO.Directory.CreateDirectory(TargetApplicationStartup);
            }

            AppUpdateResult = UpdateResult.None;
            ControllerUpdateResult = UpdateResult.None;
            ElectricityUpdateResult = UpdateResult.None;
            Message = string.Empty;

            ThemeOption = iProfile.GetValueFrom(args, "ThemeOption");
            // An empty ThemeOption leaves the current theme unchanged.
            if (!string.IsNullOrEmpty(ThemeOption))
            {
                ThemeResourceManager.CurrentThemeName = ThemeOption;
            }
            try
            {
                // The ApplicationVersion argument wins; only when it is absent is the version read
                // from the application file, with N/A when none is found.
                ServiceVersionInfo.LocalAppVersion = iProfile.GetValueFrom(args, "ApplicationVersion");
                if (string.IsNullOrEmpty(ServiceVersionInfo.LocalAppVersion))
                {
                    Version localVersion = Native.GetProductVersionCe(FullFileNameApplication);
                    ServiceVersionInfo.LocalAppVersion = (localVersion == null) ? "N/A" : localVersion.ToString();
                }

                // Options keep their constructed defaults when Update.ini does not exist.
                if (System.IO.File.Exists(string.Format("{0}\\Update.ini", ServicePath)))
                {
                    FileStream fs = new FileStream(string.Format("{0}\\Update.ini", ServicePath), FileMode.Open);
                    Options = SelreFen.JSON.Converter.Deserialize<UpdateOptions>(fs, "_");
                    fs.Close();
                    Log.WriteLine("UpdateInfo", "Update.ini parse success.");
                }


                // LinkStart is forced on after loading, whatever the file says, but this line is
                // skipped if anything above it throws.
                Options.LinkStart = true;
            }
            catch (Exception ex)
            {
                // Errors here do not stop construction: the text is kept in Message and the
                // remaining steps still run.
                Message = ex.Message;
            }
            if (!string.IsNullOrEmpty(iProfile.GetValueFrom(args, "ShowResult")))
            {
                // Any non-empty value other than False, in any letter case, turns the option on:
                // no gives true, while FALSE gives false.
                Options.ShowResult = (!iProfile.GetValueFrom(args, "ShowResult").Equals("False", StringComparison.OrdinalIgnoreCase));
            }
            if (!string.IsNullOrEmpty(iProfile.GetValueFrom(args, "NeedComfirm")))
            {
                // Same rule for the NeedComfirm key, spelled as shown.
                Options.NeedConfirm = (!iProfile.GetValueFrom(args, "NeedComfirm").Equals("False", StringComparison.OrdinalIgnoreCase));
            }
            // Runs last so that it sees the options from Update.ini together with the argument
            // overrides.
            VersionInfo = VersionHelper.GetVersions(ServicePath, Options.MatchFirmware, Options.MatchHardware, Options.AppName);
        }
    }

    /// <summary>
    /// A profile entry of Update.ini (ProfileOptions) that UpdateHelper.UpdateProfiles writes.
    /// </summary>
    public struct ProfileOption
    {
        /// <summary>
        /// Each value lives in a private backing field behind a plain get/set property;
        /// default(ProfileOption) leaves every string null and OverWrite false.
        /// </summary>
        string _Path;

        public string Path
        {
            get { return _Path; }
            set { _Path = value; }
        }
        string _Section;

        public string Section
        {
            get { return _Section; }
            set { _Section = value; }
        }
        string _Key;

        public string Key
        {
            get { return _Key; }
            set { _Key = value; }
        }
        string _Value;

        public string Value
        {
            get { return _Value; }
            set { _Value = value; }
        }
        bool _OverWrite;

        public bool OverWrite
        {
            get { return _OverWrite; }
            set { _OverWrite = value; }
        }

        string _SNListName;

        public string SNListName
        {
            get { return _SNListName; }
            set { _SNListName = value; }
        }
        string _Category;

        public string Category
        {
            get { return _Category; }
            set { _Category = value; }
        }
    }
}
