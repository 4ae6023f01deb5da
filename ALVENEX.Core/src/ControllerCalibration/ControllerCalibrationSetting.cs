/*
 * Stores which calibration row is in use and whether the user has calibrated. Each value lives in
 * a static field that is mirrored to the calibration section of a profile file under the profiles
 * folder, opened on first use. The static constructor reads both values once, and the property
 * setters write back only when a value changes. UserDataSave and UserDataLoad pair the row id with
 * calibration data that TempCalibrationDataMgr keeps under the user guid.
 */
using SelreFen.IO.Profile;

namespace ALVENEX.Core.ControllerCalibration
{
    public static class ControllerCalibrationSetting
    {
        static iProfile _profile = null;
        /// <summary>
        /// The profile is created on first access, which is the static constructor's read, so later
        /// reads and writes share one iProfile instance.
        /// </summary>
        static iProfile Profile
        {
            get
            {
                if (_profile == null)
                {
                    _profile = new iProfile(string.Format("{0}\\ControllerCalibration\\CalibrationSetting.config", FilePath.Profiles));
                }
                return _profile;
            }
        }

        private static readonly string settingSection = "calibration";
        private static readonly string rowidKey = "rowid";
        private static readonly string userCaledKey = "userCaled";
        private static readonly string userRowidKey = "usrRowId";

        private static long usedCalibrationRowid = 0;
        private static bool userCalibrated = false;

        static string UserCalibrationPath = string.Format("{0}\\ControllerCalibration", FilePath.Profiles);
        
        public static long UsedCalibrationRowid
        {
            get
            {
                return usedCalibrationRowid;
            }
            set
            {
                // Skipping an unchanged value avoids a profile write: setting 42 twice writes only
                // once.
                if (usedCalibrationRowid != value)
                {
                    usedCalibrationRowid = value;
                    Profile.SetValue(settingSection, rowidKey, value);
                }
            }
        }

        public static bool UserCalibrated
        {
            get
            {
                return userCalibrated;
            }
            set
            {
                if (userCalibrated != value)
                {
                    userCalibrated = value;
                    // Stored as 1 or 0, which matches the "1" comparison used when the constructor
                    // reads it back.
                    Profile.SetValue(settingSection, userCaledKey, value ? 1 : 0);
                }
            }
        }

        static ControllerCalibrationSetting()
        {
            try
            {
                // If the stored row id is not a valid long, Parse throws and the empty catch
                // leaves both fields at 0 and false, because the flag read below is then skipped.
                usedCalibrationRowid = long.Parse(Profile.GetValue(settingSection, rowidKey, "0"));
                userCalibrated = Profile.GetValue(settingSection, userCaledKey, "0") == "1";
            }
            catch { }
        }


        public static bool UserDataSave(CalibrationDataInfo info, long rowId)
        {
            // Sets the row id through the property setter, so a changed row id is persisted to the
            // profile.
            UsedCalibrationRowid = rowId;
            TempCalibrationDataMgr.UpdateOtherCalDataInfo(info, CalibrationDataInfo.UserGuid);
            return true;
        }

        public static bool UserDataLoad(out CalibrationDataInfo info, out long rowId)
        {
            info = new CalibrationDataInfo();
            // The row id comes from the in-memory field, not from a fresh profile read.
            rowId = usedCalibrationRowid;
            info=TempCalibrationDataMgr.GetOtherCalDataInfo(CalibrationDataInfo.UserGuid);
            // Returns false when no user calibration data is stored, although rowId is still
            // filled in.
            return !(info == null);
        }
    }
}
