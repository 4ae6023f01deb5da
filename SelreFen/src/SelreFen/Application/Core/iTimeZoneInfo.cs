using System;
using System.Collections.Generic;

namespace SelreFen.Application.Core
{
    /// <summary>
    /// A time zone the user can choose, from the zones this machine knows.
    /// </summary>
    public class iTimeZoneInfo
    {
        private static List<iTimeZoneInfo> timeZoneInfoList = null;

        private readonly TimeZoneInfo _TimeZone;

        private iTimeZoneInfo(TimeZoneInfo timeZone)
        {
            _TimeZone = timeZone;
        }

        /// <summary>
        /// All zones, ordered by their offset from UTC, then by name.
        /// </summary>
        public static List<iTimeZoneInfo> TimeZoneInfoList
        {
            get
            {
                if (timeZoneInfoList == null)
                {
                    List<iTimeZoneInfo> list = new List<iTimeZoneInfo>();
                    foreach (TimeZoneInfo zone in TimeZoneInfo.GetSystemTimeZones())
                        list.Add(new iTimeZoneInfo(zone));
                    list.Sort((a, b) => a._TimeZone.BaseUtcOffset != b._TimeZone.BaseUtcOffset
                        ? a._TimeZone.BaseUtcOffset.CompareTo(b._TimeZone.BaseUtcOffset)
                        : string.CompareOrdinal(a.DisplayName, b.DisplayName));
                    timeZoneInfoList = list;
                }
                return timeZoneInfoList;
            }
        }

        public string Id
        {
            get { return _TimeZone.Id; }
        }

        /// <summary>
        /// "(UTC+08:00) Asia/Shanghai": the offset, then the zone's own display name.
        /// </summary>
        public string DisplayName
        {
            get
            {
                if (_TimeZone.DisplayName.StartsWith("(UTC"))
                    return _TimeZone.DisplayName;
                TimeSpan offset = _TimeZone.BaseUtcOffset;
                return string.Format("(UTC{0}{1:hh\\:mm}) {2}", offset < TimeSpan.Zero ? "-" : "+", offset, _TimeZone.DisplayName);
            }
        }

        internal TimeZoneInfo TimeZone
        {
            get { return _TimeZone; }
        }

        public override string ToString()
        {
            return DisplayName;
        }
    }
}
