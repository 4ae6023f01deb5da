namespace ALVENEX.Core.Module
{
    /// <summary>
    /// The probe type byte of a smart reference probe (SmartReferenceSensorInfo.SensorType).
    /// </summary>
    public enum SmartSensorType : byte
    {
        CVD = 0x01,
        SPRT = 0x02
    }
}
