using System;
using System.Threading;
using SelreFen.OS;

namespace SelreFen.Application.Core
{
    public delegate void OnDateTimeChangedHandler(object sender, DateTimeEx dt);

    /// <summary>
    /// Reads the hardware clock, which keeps UTC.
    /// </summary>
    public delegate bool GetSystemTimeHandler(out SYSTEMTIME utc);

    /// <summary>
    /// Writes the hardware clock, which keeps UTC.
    /// </summary>
    public delegate bool SetSystemTimeHandler(SYSTEMTIME utc);

    /// <summary>
    /// The program's clock: UTC taken from the hardware clock at InitializeSystemTime (the host's
    /// UTC until then), shown as local time in TimeZoneEx.SystemTimeZone. Once initialized it tells
    /// the OnDateTimeChanged listeners the time every second, and at once when the time is set.
    /// </summary>
    public static class SystemClock
    {
        private static readonly object syncObject = new object();
        private static TimeSpan offset = TimeSpan.Zero;
        private static SetSystemTimeHandler setHardwareTime = null;
        private static Timer ticker = null;

        public static event OnDateTimeChangedHandler OnDateTimeChanged;

        internal static DateTime Now
        {
            get { return TimeZoneEx.ToLocal(DateTime.UtcNow + offset); }
        }

        /// <summary>
        /// Sets the clock from the hardware clock (kept as it is when that cannot be read or holds
        /// no valid date), keeps setTime for SetSystemTime and starts the ticking.
        /// </summary>
        public static void InitializeSystemTime(GetSystemTimeHandler getTime, SetSystemTimeHandler setTime)
        {
            SYSTEMTIME st;
            if (getTime != null && getTime(out st))
            {
                try
                {
                    DateTime utc = new DateTime(st.wYear, st.wMonth, st.wDay, st.wHour, st.wMinute, st.wSecond, DateTimeKind.Utc);
                    offset = utc - DateTime.UtcNow;
                }
                catch (ArgumentOutOfRangeException)
                {
                }
            }
            lock (syncObject)
            {
                setHardwareTime = setTime;
                if (ticker == null)
                    ticker = new Timer(Tick, null, 1000, 1000);
            }
        }

        /// <summary>
        /// Ends the ticking.
        /// </summary>
        public static void Stop()
        {
            lock (syncObject)
            {
                if (ticker != null)
                {
                    ticker.Dispose();
                    ticker = null;
                }
            }
        }

        /// <summary>
        /// Sets the clock to dt, a local time, writing it to the hardware clock when there is one,
        /// and tells the OnDateTimeChanged listeners. False when the hardware clock refuses it.
        /// </summary>
        public static bool SetSystemTime(DateTimeEx dt)
        {
            if (dt == null)
                return false;
            DateTime utc = TimeZoneEx.ToUtc(dt.DateTime);
            SetSystemTimeHandler setTime = setHardwareTime;
            if (setTime != null && !setTime(new SYSTEMTIME(utc)))
                return false;
            offset = utc - DateTime.UtcNow;
            Notify();
            return true;
        }

        private static void Tick(object state)
        {
            Notify();
        }

        private static void Notify()
        {
            OnDateTimeChangedHandler handler = OnDateTimeChanged;
            if (handler != null)
                handler(null, DateTimeEx.Now);
        }
    }
}
