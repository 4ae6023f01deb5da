/*
 * Keeps the current record name in a text profile under the startup folder, through an iProfile
 * object created on first use. Reads go to the profile each time, and writes store the value back
 * there.
 */
using SelreFen.IO.Profile;
using SelreFen.OS;
using ALVENEX.Core;

namespace ALVENEX.Apps.StepTest
{
    public class StepTestProfile
    {
        private static iProfile _profile = null;
        private static iProfile Profile
        {
            get
            {
                if (_profile == null) _profile = new iProfile(string.Format("{0}\\Applications\\Profiles\\StepTest\\StepTestProfile.txt", Utility.StartupPath));
                return _profile;
            }
        }
        private static string recordName;
        public static string RecordName
        {
            get
            {
                // The value is reread from the profile on every get (section "Record", key
                // "Name"), falling back to "Record-000". The field only mirrors the last value
                // read or set.
                recordName = Profile.GetValue("Record", "Name", "Record-000");
                return recordName;
            }
            set
            {
                recordName = value;
                Profile.SetValue("Record", "Name", recordName);
                recordName = value;
            }
        }
    }
}
