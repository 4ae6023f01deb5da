using System;
using SelreFen.IO.Profile;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// The time zone the program's clock shows local time in (SystemClock keeps UTC). The choice is
    /// kept in the profile given to Initialize.
    /// </summary>
    public static class TimeZoneEx
    {
        private const string Section = "TimeZone";
        private const string Key = "Id";

        private static iProfile profile = null;
        private static iTimeZoneInfo systemTimeZone = null;

        /// <summary>
        /// Takes the profile the zone is saved in; with restore the zone saved there, if any, is
        /// made the system zone.
        /// </summary>
        public static void Initialize(iProfile timeZoneProfile, bool restore)
        {
            profile = timeZoneProfile;
            if (restore && profile != null)
            {
                iTimeZoneInfo saved = Find(profile.GetValue(Section, Key, string.Empty));
                if (saved != null)
                    SystemTimeZone = saved;
            }
        }

        /// <summary>
        /// The zone of local time; at first this machine's zone.
        /// </summary>
        public static iTimeZoneInfo SystemTimeZone
        {
            get
            {
                if (systemTimeZone == null)
                {
                    systemTimeZone = Find(TimeZoneInfo.Local.Id);
                    if (systemTimeZone == null)
                    {
                        // A zone that keeps this machine's offsets in winter and in summer.
                        DateTime winter = new DateTime(DateTime.UtcNow.Year, 1, 1, 0, 0, 0, DateTimeKind.Utc), summer = winter.AddMonths(6);
                        systemTimeZone = iTimeZoneInfo.TimeZoneInfoList.Find(x => x.TimeZone.GetUtcOffset(winter) == TimeZoneInfo.Local.GetUtcOffset(winter)
                            && x.TimeZone.GetUtcOffset(summer) == TimeZoneInfo.Local.GetUtcOffset(summer));
                    }
                }
                return systemTimeZone;
            }
            set
            {
                if (value != null && value != systemTimeZone)
                {
                    systemTimeZone = value;
                    SelreFen.OS.Native.SetTimeZoneInformation(value.TimeZone);
                }
            }
        }

        public static bool SaveProfile()
        {
            return profile != null && profile.SetValue(Section, Key, SystemTimeZone.Id);
        }

        internal static DateTime ToLocal(DateTime utc)
        {
            iTimeZoneInfo zone = SystemTimeZone;
            return zone == null ? utc.ToLocalTime() : TimeZoneInfo.ConvertTimeFromUtc(utc, zone.TimeZone);
        }

        internal static DateTime ToUtc(DateTime local)
        {
            iTimeZoneInfo zone = SystemTimeZone;
            local = DateTime.SpecifyKind(local, DateTimeKind.Unspecified);
            if (zone == null)
                return TimeZoneInfo.ConvertTimeToUtc(local, TimeZoneInfo.Local);
            // A local time that the change to summer time skips is taken as the hour after it.
            if (zone.TimeZone.IsInvalidTime(local))
                local = local.AddHours(1);
            return TimeZoneInfo.ConvertTimeToUtc(local, zone.TimeZone);
        }

        private static iTimeZoneInfo Find(string id)
        {
            if (string.IsNullOrEmpty(id))
                return null;
            return iTimeZoneInfo.TimeZoneInfoList.Find(x => x.Id == id);
        }
    }
}
