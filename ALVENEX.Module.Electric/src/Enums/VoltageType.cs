namespace ALVENEX.Module.Electric.Enums
{
    /// <summary>The range of a voltage channel: ±12 V or ±30 V.</summary>
    public enum VoltageType
    {
        Voltage12 = 0,
        Voltage30 = 1
    }
}
