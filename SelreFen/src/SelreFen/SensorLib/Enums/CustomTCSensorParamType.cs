using System;

namespace SelreFen.SensorLib.Enums
{
    /// <summary>
    /// What a custom thermocouple's parameters hold; any other value means a plain offset.
    /// </summary>
    public enum CustomTCSensorParamType : byte
    {
        TemperatureEmfPair = 1
    }
}
