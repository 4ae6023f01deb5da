namespace ALVENEX.Module.Controller
{
    /// <summary>
    /// The type codes of ControllerCalibrationData.Type: factory, original, user calibration.
    /// </summary>
    public enum ControllerCalibrationDataType : byte
    {
        F = (byte)'F',
        O = (byte)'O',
        U = (byte)'U'
    }
}
