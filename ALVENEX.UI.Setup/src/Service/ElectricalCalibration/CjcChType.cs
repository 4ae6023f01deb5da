namespace ALVENEX.UI.Setup.Service.ElectricalCalibration
{
    /// <summary>
    /// The cold-junction sensor being calibrated: that of thermocouple channel group A or B.
    /// </summary>
    public enum CjcChType
    {
        CHA,
        CHB
    }
}
