/*
 * Holds update information for one service: a path, an update flag and version strings each for
 * the app, controller and electricity parts, plus file paths for the latter two. LocalAppVersion
 * is static, so one value is shared by all instances.
 */
using SelreFen.Conversion;
using SelreFen.IO.Profile;

namespace App.Updater
{
    public class ServiceVersionInfo
    {
        public string ServicePath;

        public bool IsAppUpdate;
        public string AppVersion;

        public bool IsControllerUpdate;
        public string ControllerFWVersion;
        public string ControllerHWVersion;
        public string ControllerFilePath;
 
        public bool IsElectricityUpdate;
        public string ElectricityFWVersion;
        public string ElectricityHWVersion;
        public string ElectricityFilePath;

        public static string LocalAppVersion;
    }

}
