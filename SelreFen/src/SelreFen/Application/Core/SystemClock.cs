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
    /// The system clock (Native.SetSystemTime), set from the hardware clock at InitializeSystemTime,
    /// shown as local time in TimeZoneEx.SystemTimeZone. Once initialized it tells the
    /// OnDateTimeChanged listeners the time every second, and at once when the time is set.
    /// </summary>
    public static class SystemClock
    {
        private static readonly object syncObject = new object();
        private static SetSystemTimeHandler setHardwareTime = null;
        private static Timer ticker = null;

        public static event OnDateTimeChangedHandler OnDateTimeChanged;

        internal static DateTime Now
        {
            get { return TimeZoneEx.ToLocal(DateTime.UtcNow); }
        }

        /// <summary>
        /// Sets the system clock from the hardware clock (kept as it is when that cannot be read or
        /// holds no valid date), keeps setTime for SetSystemTime and starts the ticking.
        /// </summary>
        public static void InitializeSystemTime(GetSystemTimeHandler getTime, SetSystemTimeHandler setTime)
        {
            SYSTEMTIME st;
            if (getTime != null && getTime(out st))
            {
                try
                {
                    // The hardware clock keeps whole seconds: a system clock that agrees with it to
                    // that stays as it is.
                    DateTime utc = new DateTime(st.wYear, st.wMonth, st.wDay, st.wHour, st.wMinute, st.wSecond, DateTimeKind.Utc);
                    if (Math.Abs((utc - DateTime.UtcNow).TotalSeconds) >= 2)
                        Native.SetSystemTime(ref st);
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
        /// Sets the system clock to dt, a local time, then the hardware clock when there is one, and
        /// tells the OnDateTimeChanged listeners. False when either clock refuses it.
        /// </summary>
        public static bool SetSystemTime(DateTimeEx dt)
        {
            if (dt == null)
                return false;
            DateTime utc = TimeZoneEx.ToUtc(dt.DateTime);
            SYSTEMTIME st = new SYSTEMTIME(utc);
            SetSystemTimeHandler setTime = setHardwareTime;
            if (!Native.SetSystemTime(ref st) || (setTime != null && !setTime(st)))
                return false;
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
