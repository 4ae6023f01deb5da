namespace ALVENEX.FieldBus.HARTDD.Parser.FDI.Device
{
    /// <summary>The sensor trim being made: the low or high point, or a single point, of sensor 1 or sensor 2.</summary>
    public enum TrimType
    {
        Low_Trim = 0,
        High_Trim = 1,
        SinglePoint_Sensor01 = 2,
        Low_Sensor02Trim = 3,
        High_Sensor02Trim = 4,
        SinglePoint_Sensor02 = 5
    }
}
