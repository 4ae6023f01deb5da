namespace ALVENEX.Wlan.WIFI.Lrd
{
    /// <summary>
    /// The 802.11 bands the radio uses (WLANSettingProfile.RadioMode), by the SDK's RADIOMODE numbers.
    /// </summary>
    public enum WifiRadioMode
    {
        B = 0,
        BG = 1,
        G = 2,
        ABG = 5,
        GN = 8,
        AN = 9,
        ABGN = 10,
        BGAN = 11,
        BGN = 12
    }
}
