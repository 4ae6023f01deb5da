using SelreFen.IO.Profile;

namespace ALVENEX.Core.Settings
{
    /// <summary>
    /// Settings of the update over the air, kept in section Update of Profiles\UpdateProfile.ini:
    /// the OTA server the newest service pack is asked from (empty: none set).
    /// </summary>
    public static class UpdateProfile
    {
        private const string UpdateSection = "Update";

        private static readonly iProfile Profile = new iProfile(string.Format(@"{0}\UpdateProfile.ini", FilePath.Profiles));

        public static string ServerUrl
        {
            get { return Profile.GetValue(UpdateSection, "ServerUrl", string.Empty).Trim(); }
            set { Profile.SetValue(UpdateSection, "ServerUrl", value); }
        }
    }
}
