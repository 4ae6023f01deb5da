namespace ALVENEX.UI.Setup.Service
{
    /// <summary>
    /// What a controller calibration process calibrates.
    /// </summary>
    public enum CalItem
    {
        Resistance,
        mV,
        AC_V,
    }
}
