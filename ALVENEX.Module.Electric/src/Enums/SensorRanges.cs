namespace ALVENEX.Module.Electric.Enums
{
    /// <summary>The resistance range a resistance sensor is read in: 400 Ω or 4 kΩ.</summary>
    public enum SensorRanges
    {
        R400Range = 0,
        R4kRange = 1
    }
}
