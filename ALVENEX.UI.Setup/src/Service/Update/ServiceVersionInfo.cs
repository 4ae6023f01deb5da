/*
 * Inspects an extracted service pack folder and reports which parts it can update: the application
 * (Application subfolder), controller firmware (Controller) and electricity firmware
 * (Electricity). GetVersions(servicePath) reads the ForceUpdate/Enable flag from the pack's
 * Update.ini and calls the two-argument overload with compare set to the opposite of that flag.
 * With compare on and a known hardware version, each firmware folder is searched for the newest
 * file that matches the device's hardware. Otherwise the first file in the folder is taken as it
 * is. All results are written to the public fields of the instance that is returned.
 */
using System;
using System.IO;

using SelreFen.OS;
using SelreFen.IO.Log;
using SelreFen.IO.Profile;
using SelreFen.Application.Core;

using ALVENEX.Core;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Controller;

namespace ALVENEX.UI.Setup.Service.Update
{
    public class ServiceVersionInfo
    {
        public string ServicePath;

        /// <summary>
        /// Set to true whenever the Application folder exists, even if ALVENEX.exe is not inside
        /// it.
        /// </summary>
        public bool IsAppUpdate;
        public string AppVersion;

        /// <summary>
        /// Becomes true only when a controller file has been chosen; otherwise it keeps the default
        /// false.
        /// </summary>
        public bool IsControllerUpdate;
        public string ControllerFWVersion;
        public string ControllerHWVersion;
        public string ControllerFilePath;

        public bool IsElectricityUpdate;
        public string ElectricityFWVersion;
        public string ElectricityHWVersion;
        public string ElectricityFilePath;

        /// <summary>
        /// compare selects the strict search, which needs matching hardware and strictly newer
        /// firmware. With compare off, the first file found is accepted without any checks.
        /// </summary>
        public static ServiceVersionInfo GetVersions(string servicePath, bool compare)
        {
            ServiceVersionInfo info = new ServiceVersionInfo();

            info.ServicePath = servicePath;

            string appPath = string.Format(@"{0}\Application\", servicePath);

            if (Directory.Exists(appPath))
            {
                string appFilePath = string.Format(@"{0}\ALVENEX.exe", appPath);
                if (File.Exists(appFilePath))
                {
                    try
                    {
                        // Any exception while reading the file version leaves AppVersion empty
                        // instead of stopping the whole lookup.
                        Version version_ = Native.GetFileVersionCe(appFilePath);
                        info.AppVersion = version_.ToString();
                    }
                    catch
                    {                        
                        info.AppVersion = string.Empty;
                    }

                }
                else
                {
                    // When the Application folder has no executable, the version of the running
                    // host is reported instead.
                    info.AppVersion = ALVENEX.Core.Settings.ALVENEXHost.AppVersion.ToString();
                }
                info.IsAppUpdate = true;
            }
            else
            {
                info.IsAppUpdate = false;
            }

            // A null hardware version sends the code to the first-file branch below, even when
            // compare is true.
            iVersion controllerHWVersion = Controller.Entity.HWVersion;

            string controllerPath = string.Format(@"{0}\Controller\", servicePath);

            if (Directory.Exists(controllerPath))
            {
                string[] files = Directory.GetFiles(controllerPath);

                if (files.Length > 0)
                {
                    if (controllerHWVersion != null && compare)
                    {
                        // These fields are cleared up front, so when no file qualifies they end up
                        // empty rather than null while IsControllerUpdate stays false.
                        info.ControllerFWVersion = string.Empty;
                        info.ControllerHWVersion = string.Empty;
                        info.ControllerFilePath = string.Empty;

                        // The search starts from the firmware currently running, so only a
                        // strictly newer file can win. For example, with 1.2 running and files at
                        // 1.2 and 1.3 for the same hardware, 1.3 is picked. If only 1.2 is
                        // present, nothing is picked.
                        iVersion tempFWVersion = Controller.Entity.SWVersion.Clone();
                        string tempFilePath = string.Empty;

                        for (int i = 0; i < files.Length; i++)
                        {
                            iVersion version_hw = Controller.GetLocalHardwareVersion(files[i]);
                            // Only files whose stored hardware version equals the device's are
                            // looked at. Files for other hardware are skipped without reading
                            // their firmware version.
                            if (version_hw == controllerHWVersion)
                            {
                                iVersion version_fw = Controller.GetLocalFirmwareVersion(files[i]);
                                if (version_fw > tempFWVersion)
                                {
                                    tempFWVersion = version_fw;
                                    tempFilePath = files[i];
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(tempFilePath))
                        {
                            info.ControllerFWVersion = tempFWVersion.Text;
                            info.ControllerHWVersion = controllerHWVersion.ToString();
                            info.ControllerFilePath = tempFilePath;

                            info.IsControllerUpdate = true;
                        }
                    }
                    else
                    {
                        // Without comparing, the first entry returned by Directory.GetFiles is
                        // used, with no hardware or version check.
                        info.ControllerFWVersion = Controller.GetLocalFirmwareVersion(files[0]).Text;
                        info.ControllerHWVersion = Controller.GetLocalHardwareVersion(files[0]).Text;
                        info.ControllerFilePath = files[0];

                        info.IsControllerUpdate = true;
                    }

                    // This line is logged whenever the folder holds files, so the logged path is
                    // empty when the strict search found nothing.
                    LogHelper.WriteInfo(typeof(UpdateHelper), "ControllerFilePath: " + info.ControllerFilePath);
                }
            }

            iVersion electricityHWVersion = Electricity.Entity.HWVersion;
            string electricityPath = string.Format(@"{0}\Electricity\", servicePath);

            if (Directory.Exists(electricityPath))
            {
                string[] files = Directory.GetFiles(electricityPath);

                if (files.Length > 0)
                {
                    // Works the same way as the controller block above, but uses the electricity
                    // module's hardware and software versions and the Electricity subfolder.
                    if (electricityHWVersion != null && compare)
                    {
                        info.ElectricityFWVersion = string.Empty;
                        info.ElectricityHWVersion = string.Empty;
                        info.ElectricityFilePath = string.Empty;

                        iVersion tempFWVersion = Electricity.Entity.SWVersion.Clone();
                        string tempFilePath = string.Empty;

                        for (int i = 0; i < files.Length; i++)
                        {
                            iVersion version_hw = Electricity.GetLocalHardwareVersion(files[i]);
                            if (version_hw == electricityHWVersion)
                            {
                                iVersion version_fw = Electricity.GetLocalFirmwareVersion(files[i]);
                                if (version_fw > tempFWVersion)
                                {
                                    tempFWVersion = version_fw;
                                    tempFilePath = files[i];
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(tempFilePath))
                        {
                            info.ElectricityFWVersion = tempFWVersion.Text;
                            info.ElectricityHWVersion = electricityHWVersion.ToString();
                            info.ElectricityFilePath = tempFilePath;

                            info.IsElectricityUpdate = true;
                        }
                    }
                    else
                    {
                        info.ElectricityFWVersion = Electricity.GetLocalFirmwareVersion(files[0]).Text;
                        info.ElectricityHWVersion = Electricity.GetLocalHardwareVersion(files[0]).Text;
                        info.ElectricityFilePath = files[0];

                        info.IsElectricityUpdate = true;
                    }

                    LogHelper.WriteInfo(typeof(UpdateHelper), "ElectricityFilePath: " + info.ElectricityFilePath);
                }
            }

            return info;
        }

        public static ServiceVersionInfo GetVersions(string servicePath)
        {
            // The flag is read from an Update.ini file at the root of the same service pack
            // folder.
            iProfile profile = new iProfile(string.Format(@"{0}\Update.ini", servicePath));

            // "False" is given as the fallback. bool.Parse accepts only true or false in any
            // letter case and throws on anything else. For example, Enable=True makes compare
            // false, so the first firmware file in each folder is taken.
            bool forceUpdate = bool.Parse(profile.GetValue("ForceUpdate", "Enable", "False"));

            return GetVersions(servicePath, !forceUpdate);
        }
    }
}
