namespace ALVENEX.UI.Setup.Service.ControllerCal
{
    /// <summary>
    /// How corrected controller points are saved: as found (record only) or as calibration.
    /// </summary>
    public enum DataSaveAs
    {
        AsFound,
        AsCalibration,
    }
}
