namespace ALVENEX.Module.Electric
{
    /// <summary>
    /// The type codes of ElectricCalibrationData.Type: factory, user original input, user calibration.
    /// </summary>
    public enum ElectricCalibrationDataType : byte
    {
        F = (byte)'F',
        O = (byte)'O',
        U = (byte)'U'
    }
}
