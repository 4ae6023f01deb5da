/*
 * Keeps the authorization-expiry settings both in memory and in one profile file. A process-wide
 * instance is created on first use from a fixed path, and the constructor loads every key once.
 * Each setter updates memory and writes the matching keys at once, so reads never touch the file.
 * The five slots are kept in three parallel arrays indexed 0 to 4.
 */
using System;
using System.Globalization;
using SelreFen.IO.Profile;
using SelreFen.OS;
using ALVENEX.Core;

namespace ALVENEX.Marketing.Authoriaztion
{
    /// <summary>
    /// The stored state of the authorization expiry: whether the check is enabled and, for each of
    /// the five expiry dates, its current date, the date it replaced and whether it is authorized.
    /// An unset date is DateTime.MinValue.
    /// </summary>
    public class AuthorizationExpirationSettingConfig
    {
        public const int DateCount = 5;
        private const string Section = "AuthorizationExpiration";
        private const string DateFormat = "yyyy-MM-dd";

        private static AuthorizationExpirationSettingConfig entity = null;
        public static AuthorizationExpirationSettingConfig Entity
        {
            get
            {
                if (entity == null)
                {
                    // Created lazily on first access; the path is fixed, so every caller of Entity
                    // shares this one instance.
                    entity = new AuthorizationExpirationSettingConfig(string.Format("{0}\\AuthorizationExpiration.Config", FilePath.Profiles_Config));
                }
                return entity;
            }
        }

        private readonly iProfile profile;
        private bool enable = false;
        private readonly DateTime[] dates = new DateTime[DateCount];
        private readonly DateTime[] oldDates = new DateTime[DateCount];
        private readonly bool[] authorized = new bool[DateCount];

        public AuthorizationExpirationSettingConfig(string fileName)
        {
            this.profile = new iProfile(fileName);
            // At design time nothing is read, leaving Enable false, every date at
            // DateTime.MinValue (the default of DateTime) and every slot unauthorized.
            if (Utility.IsDesignTime) return;
            // bool.Parse accepts True or False in any case and throws on other text.
            this.enable = bool.Parse(this.profile.GetValue(Section, "Enable", "False"));
            for (int i = 0; i < DateCount; i++)
            {
                this.dates[i] = ReadDate("Date" + i);
                this.oldDates[i] = ReadDate("OldDate" + i);
                this.authorized[i] = bool.Parse(this.profile.GetValue(Section, "Authorized" + i, "False"));
            }
        }

        public bool Enable
        {
            get { return this.enable; }
            set
            {
                this.enable = value;
                this.profile.SetValue(Section, "Enable", value);
            }
        }

        public DateTime GetDate(int number)
        {
            return this.dates[number];
        }

        public DateTime GetOldDate(int number)
        {
            return this.oldDates[number];
        }

        public bool GetAuthorized(int number)
        {
            return this.authorized[number];
        }

        public void SetDate(int number, DateTime date, DateTime oldDate, bool isAuthorized)
        {
            // An index outside 0 to 4 throws here, before any key is written.
            this.dates[number] = date;
            this.oldDates[number] = oldDate;
            this.authorized[number] = isAuthorized;
            // Dates are stored in the invariant culture in the format ReadDate expects, so any
            // time of day is lost.
            this.profile.SetValue(Section, "Date" + number, date.ToString(DateFormat, CultureInfo.InvariantCulture));
            this.profile.SetValue(Section, "OldDate" + number, oldDate.ToString(DateFormat, CultureInfo.InvariantCulture));
            this.profile.SetValue(Section, "Authorized" + number, isAuthorized);
        }

        private DateTime ReadDate(string key)
        {
            DateTime date;
            // An absent or unreadable value counts as an unset date.
            if (!DateTime.TryParseExact(this.profile.GetValue(Section, key, string.Empty), DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                date = DateTime.MinValue;
            }
            return date;
        }
    }
}
