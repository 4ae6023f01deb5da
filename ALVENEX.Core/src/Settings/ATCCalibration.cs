/*
 * Keeps the calibration due date and its enable flag as static settings. Both are read once from
 * the General section of Calibration.config in the profiles folder and written back there when a
 * setter changes a value. Each setter compares first, so assigning the current value writes
 * nothing.
 */
using System;
using SelreFen.IO.Profile;

namespace ALVENEX.Core.Settings
{
    public class ATCCalibration
    {
        #region Fileds
        private static iProfile _profile;
        private static iProfile Profile
        {
            get
            {
                if (_profile == null)
                {
                    // The profile is created on first use, the first time a value is read or
                    // written.
                    _profile = new iProfile(string.Format("{0}\\Calibration.config", FilePath.Profiles));
                }
                return _profile;
            }
        }

        private static readonly string generalSection = "General";
        private static DateTime _calDueDate;
        private static bool _calDueDateEnable = false;
        #endregion
        #region Ctor
        static ATCCalibration()
        {
            try
            {
                // _calDueDate still holds DateTime's default here, so a missing key yields
                // 0001-01-01, in the same yyyy-MM-dd form the setter stores.
                _calDueDate = DateTime.Parse(Profile.GetValue(generalSection, "CalDueDate", _calDueDate.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo)));
                // If the date fails to parse, the empty catch also skips this line, leaving the
                // flag false.
                _calDueDateEnable = bool.Parse(Profile.GetValue(generalSection, "CalDueDateEnable", "false"));
            }
            catch
            {

            }

        }
        #endregion

        #region Properties
        public static DateTime CalDueDate
        {
            get 
            {
                return _calDueDate; 
            }
            set 
            {
                if (_calDueDate != value)
                {
                    _calDueDate = value;
                    Profile.SetValue(generalSection, "CalDueDate", _calDueDate.ToString("yyyy-MM-dd",System.Globalization.DateTimeFormatInfo.InvariantInfo));
                }

            }
        }

        public static bool CalDueDateEnable
        {
            get 
            {
                return _calDueDateEnable; 
            }
            set 
            {
                if (_calDueDateEnable != value)
                {
                    _calDueDateEnable = value;
                    Profile.SetValue(generalSection, "CalDueDateEnable", _calDueDateEnable);
                }

            }
        }
        #endregion
    }
}
