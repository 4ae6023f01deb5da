namespace ALVENEX.UI.Base.Sensors
{
    /// <summary>
    /// The kinds of sensors the sensor library shows; flags, so that a caller can offer several
    /// (ExternalSensorSelectForm offers SPRTs | CVDs).
    /// </summary>
    [System.Flags]
    public enum SensorsCheck
    {
        None = 0,
        RTDs = 1,
        SPRTs = 2,
        CVDs = 4,
        NTCs = 8,
        Smart = 16,
        StandardTCs = 32
    }
}
