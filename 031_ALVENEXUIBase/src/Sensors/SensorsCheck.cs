namespace ALVENEX.UI.Base.Sensors
{
    /// <summary>
    /// The kind of sensors the sensor library shows.
    /// </summary>
    public enum SensorsCheck
    {
        None,
        RTDs,
        SPRTs,
        CVDs,
        NTCs,
        Smart,
        StandardTCs
    }
}
