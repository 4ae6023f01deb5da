using System;

namespace SelreFen.Application.Core
{
    public delegate void OnDateTimeChangedHandler(object sender, DateTimeEx dt);

    /// <summary>
    /// The program's clock: the host time plus the offset that SetSystemTime sets.
    /// </summary>
    public static class SystemClock
    {
        private static TimeSpan offset = TimeSpan.Zero;

        public static event OnDateTimeChangedHandler OnDateTimeChanged;

        internal static DateTime Now
        {
            get { return DateTime.Now + offset; }
        }

        /// <summary>
        /// Sets the clock to dt and tells the OnDateTimeChanged listeners.
        /// </summary>
        public static bool SetSystemTime(DateTimeEx dt)
        {
            if (dt == null)
                return false;
            offset = dt.DateTime - DateTime.Now;
            OnDateTimeChangedHandler handler = OnDateTimeChanged;
            if (handler != null)
                handler(null, dt);
            return true;
        }
    }
}
