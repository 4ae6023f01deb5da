namespace ALVENEX.Wlan.WIFI.Lrd
{
    /// <summary>
    /// The signal level of a received strength in dBm.
    /// </summary>
    public static class SignalConverter
    {
        public static SignalStrengths DBToStrength(int dBm)
        {
            if (dBm >= -55)
                return SignalStrengths.VeryStrong;
            if (dBm >= -66)
                return SignalStrengths.Strong;
            if (dBm >= -77)
                return SignalStrengths.Average;
            if (dBm >= -88)
                return SignalStrengths.Weak;
            return SignalStrengths.NoSignal;
        }
    }
}
