namespace ALVENEX.FieldBus.HARTDD.Device
{
    /// <summary>What a temperature transmitter's sensor input is set to: a thermocouple, millivolts, an RTD or a resistance.</summary>
    public enum SensorClass
    {
        Undefine = 0,
        TC = 1,
        TC_COMMON = 2,
        RTD = 3,
        Ohm = 4
    }
}
