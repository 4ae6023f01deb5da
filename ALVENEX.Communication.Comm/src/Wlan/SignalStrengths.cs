namespace ALVENEX.Wlan.WIFI.Lrd
{
    /// <summary>
    /// Signal of an access point, as the signal indicator shows it.
    /// </summary>
    public enum SignalStrengths
    {
        NoSignal,
        Weak,
        Average,
        Strong,
        VeryStrong
    }
}
