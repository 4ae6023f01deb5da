using SelreFen.IO.Profile;
using ALVENEX.Core;

namespace ALVENEX.CloudClient.LinkToServer
{
    /// <summary>
    /// Settings of the cloud link, kept in section Link of the INI file Profiles\LinkProfile.ini:
    /// whether the link is on, the broker (server, port, user, password), the MQTT timing and
    /// the organization the device is bound to. Every read goes to the file.
    /// </summary>
    public static class LinkProfile
    {
        private const string LinkSection = "Link";

        private static readonly iProfile Profile = new iProfile(string.Format(@"{0}\LinkProfile.ini", FilePath.Profiles));

        private static string GetText(string key, string defaultValue)
        {
            return Profile.GetValue(LinkSection, key, defaultValue).Trim();
        }

        private static bool GetBool(string key, bool defaultValue)
        {
            bool value;
            return bool.TryParse(GetText(key, defaultValue.ToString()), out value) ? value : defaultValue;
        }

        private static int GetInt(string key, int defaultValue)
        {
            int value;
            return int.TryParse(GetText(key, string.Empty), out value) ? value : defaultValue;
        }

        public static bool LinkedToServer
        {
            get { return GetBool("LinkedToServer", false); }
            set { Profile.SetValue(LinkSection, "LinkedToServer", value); }
        }

        /// <summary>
        /// Organization (tenant) the device is bound to; empty while unbound.
        /// </summary>
        public static string CompanyName
        {
            get { return GetText("CompanyName", string.Empty); }
            set { Profile.SetValue(LinkSection, "CompanyName", value); }
        }

        /// <summary>
        /// Host name or address of the MQTT broker.
        /// </summary>
        public static string ServerIP
        {
            get { return GetText("ServerIP", "127.0.0.1"); }
            set { Profile.SetValue(LinkSection, "ServerIP", value); }
        }

        public static int ServerPort
        {
            get { return GetInt("ServerPort", 8870); }
            set { Profile.SetValue(LinkSection, "ServerPort", value); }
        }

        public static string UserName
        {
            get { return GetText("UserName", string.Empty); }
        }

        public static string Password
        {
            get { return GetText("Password", string.Empty); }
        }

        /// <summary>
        /// MQTT keep-alive period in seconds.
        /// </summary>
        public static int KeepAlivePeriod
        {
            get { return GetInt("KeepAlivePeriod", 60); }
        }

        /// <summary>
        /// Time to wait for the answer to a request, in seconds.
        /// </summary>
        public static int TimeoutOnRequesting
        {
            get { return GetInt("TimeoutOnRequesting", 10); }
        }

        /// <summary>
        /// Seconds between two uploads of the live data.
        /// </summary>
        public static int UpdateInterval
        {
            get { return GetInt("UpdateInterval", 10); }
        }

        public static bool LogEnable
        {
            get { return GetBool("LogEnable", false); }
        }

        /// <summary>
        /// Set when the server has removed the binding of this device.
        /// </summary>
        public static bool IsResetRelation
        {
            get { return GetBool("IsResetRelation", false); }
            set { Profile.SetValue(LinkSection, "IsResetRelation", value); }
        }
    }
}
