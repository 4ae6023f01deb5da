/*
 * Builds a ServiceVersionInfo that says which parts of an update are available and which file to
 * use for each: the application executable, the controller firmware and the electricity firmware.
 * One overload reads versions straight from three given paths. The other scans a service
 * directory's Application, Controller and Electricity subfolders. It compares candidate files
 * against the hardware and firmware versions that Controller and Electricity report. When several
 * files exist and no version check applies, it asks the user to choose through FirmwareSelect. In
 * the first overload any exception is logged and the partly filled result is still returned.
 */
using ALVENEX.Resources;
using ALVENEX.Windows.Forms;
using SelreFen.IO.Profile;
using SelreFen.OS;
using System.IO;
using System.Windows.Forms;
using SelreFen.Application.Core;

namespace App.Updater
{
    public class VersionHelper
    {   
        /// <summary>
        /// 获取服务包或更新文件版本信息
        /// </summary>
        /// <param name="Paths">部件更新数据包列表数组</param>
        /// <param name="appName">应用程序名称</param>
        public static ServiceVersionInfo GetVersions(string[] Paths, string appName)
        {
            // This object is returned even if reading fails partway. Fields set before the
            // exception keep their values and the rest stay at their defaults.
            ServiceVersionInfo versionInfo = new ServiceVersionInfo();
            try
            {
                // Paths is positional: index 0 is the application executable, 1 the controller
                // firmware file and 2 the electricity firmware file. A null or empty entry skips
                // that part. An array shorter than three throws at the missing index, lands in the
                // catch, and leaves the later parts unset.
                if (!string.IsNullOrEmpty(Paths[0]))
                {
                    var ver = Native.GetProductVersionCe(Paths[0]);
                    versionInfo.AppVersion = ver.ToString();
                    versionInfo.IsAppUpdate = true;
                    Log.WriteLine("AppVersion", versionInfo.AppVersion);
                }
                else
                {
                    // Only the application part is marked "N/A" when absent. The controller and
                    // electricity fields stay at their defaults.
                    versionInfo.AppVersion = "N/A";
                }

                if (!string.IsNullOrEmpty(Paths[1]))
                {
                    // The controller lookups take appName, while the electricity lookups below
                    // take only the path.
                    versionInfo.ControllerFWVersion = Controller.GetLocalFirmwareVersion(Paths[1], appName).Text;
                    versionInfo.ControllerHWVersion = Controller.GetLocalHardwareVersion(Paths[1], appName).Text;
                    versionInfo.IsControllerUpdate = true;
                    versionInfo.ControllerFilePath = Paths[1];

                    Log.WriteLine("ControllerFWVersion", versionInfo.ControllerFWVersion);
                }

                if (!string.IsNullOrEmpty(Paths[2]))
                {
                    versionInfo.ElectricityFWVersion = Electricity.GetLocalFirmwareVersion(Paths[2]).Text;
                    versionInfo.ElectricityHWVersion = Electricity.GetLocalHardwareVersion(Paths[2]).Text;
                    versionInfo.IsElectricityUpdate = true;
                    versionInfo.ElectricityFilePath = Paths[2];

                    Log.WriteLine("MultimeterFWVersion", versionInfo.ElectricityFWVersion);
                }
            }
            catch (System.Exception ex)
            {
                // Only the message is logged, and the caller gets no sign that the result is
                // incomplete.
                Log.WriteLine("VersionInfo Exception", ex.Message);
            }

            return versionInfo;
        }

        /// <summary>
        /// 获取当前机的版本信息
        /// </summary>
        /// <param name="servicePath">当前应用程序中服务包所在路径，用于和控制器、电表中实际升级文件进行版本匹配</param>
        /// <param name="matchFirmware">匹配固件；true：控制器或电表的固件版本大于当前版本时升级，false：固件版本不限制</param>
        /// <param name="matchHardware">匹配硬件；true：匹配机器硬件版本，false：硬件版本不限制</param>
        /// <param name="appName">应用程序名称</param>
        public static ServiceVersionInfo GetVersions(string servicePath, bool matchFirmware, bool matchHardware, string appName)
        {
            ServiceVersionInfo versionInfo = new ServiceVersionInfo();
            versionInfo.ServicePath = servicePath;

            // checkVersion is computed from the caller's original flags. When both flags are
            // false, each folder below skips version comparison: it takes a lone file as is or
            // asks the user to choose.
            bool checkVersion = (matchFirmware || matchHardware);
            if (matchHardware == false && matchFirmware == true) matchHardware = true;

            // Subfolders are found by appending a fixed name to servicePath, e.g. "SvcRoot" gives
            // "SvcRoot\Application\", and the executable is looked up there under appName.
            string path = string.Format("{0}\\Application\\", servicePath);
            if (Directory.Exists(path))
            {
                string executeableName = string.Format("{0}\\{1}.exe", path, appName);
                if (File.Exists(executeableName))
                {
                    // An unreadable version becomes an empty string, which tells it apart from a
                    // missing executable ("N/A").
                    try
                    {
                        var ver = Native.GetProductVersionCe(executeableName);
                        versionInfo.AppVersion = ver.ToString();
                    }
                    catch { versionInfo.AppVersion = string.Empty; }
                }
                else { versionInfo.AppVersion = "N/A"; }
               
                // The application counts as an update whenever the Application folder exists, even
                // if the executable is missing or its version could not be read.
                versionInfo.IsAppUpdate = true;
            }
            else
            {
                versionInfo.IsAppUpdate = false;
            }
            
            // The installed hardware version is read once. When it is null, the controller branch
            // cannot match files and falls back to the single-file or user-choice path.
            var hwVer = Controller.HWVersion;
            path = string.Format("{0}\\Controller\\", servicePath);
            if (Directory.Exists(path))
            {
                #region Controller
                // Only .bin files are candidates for the controller, whereas the electricity
                // folder below accepts every file.
                var ctlFiles = Directory.GetFiles(path, "*.bin");
                if (ctlFiles.Length > 0)
                {
                    if (hwVer != null && checkVersion)
                    {
                        // The fields are reset to empty strings first, so if no file matches they
                        // read as empty and IsControllerUpdate is left unset.
                        versionInfo.ControllerFWVersion = string.Empty;
                        versionInfo.ControllerHWVersion = string.Empty;
                        versionInfo.ControllerFilePath = string.Empty;

                        // The search starts from the controller's current firmware version. With
                        // matchFirmware true, only a strictly newer file can win. For example,
                        // with installed 1.2 and matching files 1.1, 1.3 and 1.4, the loop keeps
                        // 1.4.
                        iVersion prevVer = Controller.FWVersion.Clone();
                        string prevFile = string.Empty;
                        for (int i = 0; i < ctlFiles.Length; i++)
                        {
                            iVersion currHwVer = Controller.GetLocalHardwareVersion(ctlFiles[i], appName);
                            // Only files whose hardware version equals the installed one are
                            // considered. The firmware version of the others is never read.
                            if (currHwVer == hwVer)
                            {
                                iVersion currFwVer = Controller.GetLocalFirmwareVersion(ctlFiles[i], appName);
                                if (matchFirmware == false || currFwVer > prevVer)
                                {
                                    prevVer = currFwVer;
                                    prevFile = ctlFiles[i];
                                }

                                // Without firmware matching, the first file with the right
                                // hardware is taken whatever its version. With firmware matching,
                                // the loop visits every file so it can keep the highest version.
                                if (matchFirmware == false)
                                {
                                    break;
                                }
                            }
                        }

                        // An empty prevFile means no file qualified, so the controller is not
                        // flagged for update.
                        if (!string.IsNullOrEmpty(prevFile))
                        {
                            versionInfo.ControllerFWVersion = prevVer.Text;
                            // The hardware text comes from the installed version, which equals the
                            // chosen file's hardware version at this point.
                            versionInfo.ControllerHWVersion = hwVer.ToString();
                            versionInfo.ControllerFilePath = prevFile;
                            versionInfo.IsControllerUpdate = true;
                        }
                    }
                    else
                    {
                        // This branch runs when no version check was requested or the hardware
                        // version is unknown. A single file is used directly, and several files
                        // are offered in a modal FirmwareSelect dialog.
                        if (ctlFiles.Length == 1)
                        {
                            versionInfo.ControllerFWVersion = Controller.GetLocalFirmwareVersion(ctlFiles[0], appName).Text;
                            versionInfo.ControllerHWVersion = Controller.GetLocalHardwareVersion(ctlFiles[0], appName).Text;
                            versionInfo.ControllerFilePath = ctlFiles[0];
                            versionInfo.IsControllerUpdate = true;
                        }
                        else
                        {
                            using (FirmwareSelect selectFW = new FirmwareSelect(ctlFiles))
                            {
                                // TopMost is set before ShowDialog so the chooser opens above
                                // other windows.
                                selectFW.TopMost = true;
                                selectFW.ShowDialog();
                                // If the dialog closes without a selection, SelectedItem stays
                                // null and the controller part is left unset.
                                if (!string.IsNullOrEmpty(selectFW.SelectedItem))
                                {
                                    versionInfo.ControllerFWVersion = Controller.GetLocalFirmwareVersion(selectFW.SelectedItem, appName).Text;
                                    versionInfo.ControllerHWVersion = Controller.GetLocalHardwareVersion(selectFW.SelectedItem, appName).Text;
                                    versionInfo.ControllerFilePath = selectFW.SelectedItem;
                                    versionInfo.IsControllerUpdate = true;
                                }
                            }
                        }
                    }

                    // The path is logged whenever .bin files exist, including the empty path when
                    // nothing matched.
                    Log.WriteLine("UpdateHelper", "ControllerFilePath: " + versionInfo.ControllerFilePath);
                }
                #endregion
            }

            // The electricity folder follows the same selection rules as the controller. Its
            // version lookups take no appName.
            var elecHwVer = Electricity.HWVersion;
            path = string.Format("{0}\\Electricity\\", servicePath);
            if (Directory.Exists(path))
            {
                #region Electricity
                // No search pattern is given, so every file in the Electricity folder is a
                // candidate.
                var multiFiles = Directory.GetFiles(path);
                if (multiFiles.Length > 0)
                {
                    if (elecHwVer != null && checkVersion)
                    {
                        versionInfo.ElectricityFWVersion = string.Empty;
                        versionInfo.ElectricityHWVersion = string.Empty;
                        versionInfo.ElectricityFilePath = string.Empty;

                        iVersion prevVer = Electricity.FWVersion.Clone();
                        string prevFile = string.Empty;
                        for (int i = 0; i < multiFiles.Length; i++)
                        {
                            iVersion currHwVer = Electricity.GetLocalHardwareVersion(multiFiles[i]);
                            if (currHwVer == elecHwVer)
                            {
                                iVersion currFwVer = Electricity.GetLocalFirmwareVersion(multiFiles[i]);
                                if (matchFirmware == false || currFwVer > prevVer)
                                {
                                    prevVer = currFwVer;
                                    prevFile = multiFiles[i];
                                }

                                if (matchFirmware == false)
                                {
                                    break;
                                }
                            }
                        }

                        if (!string.IsNullOrEmpty(prevFile))
                        {
                            versionInfo.ElectricityFWVersion = prevVer.Text;
                            versionInfo.ElectricityHWVersion = elecHwVer.ToString();
                            versionInfo.ElectricityFilePath = prevFile;
                            versionInfo.IsElectricityUpdate = true;
                        }
                    }
                    else
                    {
                        if (multiFiles.Length == 1)
                        {
                            versionInfo.ElectricityFWVersion = Electricity.GetLocalFirmwareVersion(multiFiles[0]).Text;
                            versionInfo.ElectricityHWVersion = Electricity.GetLocalHardwareVersion(multiFiles[0]).Text;
                            versionInfo.ElectricityFilePath = multiFiles[0];
                            versionInfo.IsElectricityUpdate = true;
                        }
                        else
                        {
                            using (FirmwareSelect selectFW = new FirmwareSelect(multiFiles))
                            {
                                selectFW.TopMost = true;                             
                                selectFW.ShowDialog();
                                if (!string.IsNullOrEmpty(selectFW.SelectedItem))
                                {
                                    versionInfo.ElectricityFWVersion = Electricity.GetLocalFirmwareVersion(selectFW.SelectedItem).Text;
                                    versionInfo.ElectricityHWVersion = Electricity.GetLocalHardwareVersion(selectFW.SelectedItem).Text;
                                    versionInfo.ElectricityFilePath = selectFW.SelectedItem;
                                    versionInfo.IsElectricityUpdate = true;
                                }
                            }
                        }
                    }

                    Log.WriteLine("UpdateHelper", "ElectricityFilePath: " + versionInfo.ElectricityFilePath);
                }
                #endregion
            }

            return versionInfo;
        }


    }
}
