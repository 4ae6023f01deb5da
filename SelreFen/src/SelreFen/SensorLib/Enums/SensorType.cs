using System;

namespace SelreFen.SensorLib.Enums
{
    /// <summary>
    /// The kind of a stored sensor, stored in Sensors.db as its number. A member names the sensor
    /// class that holds it, so Type.ToString() is the class name DeserializeTemperatureSensorInfo
    /// takes (the SCPI sensor commands rely on this).
    /// </summary>
    public enum SensorType
    {
        Unkown = 0,
        NTCSensor = 1,
        NTC_SH1Sensor = 2,
        NTC_SH2Sensor = 3,
        RTDCVDSensor = 5,
        SPRTSensor = 6,
        RTDSensor = 8,
        /// <summary>A standard thermocouple as stored before database version 1.</summary>
        StandardTCSensor = 9,
        /// <summary>The standard thermocouples of types B, S and R (TCB/TCS/TCRStandardSensor).</summary>
        TCStandardSensor = 10,
        TCPolynomStandardSensor = 12,
        CustomTCSensor = 13,
        Custom_RTD = 14,
        TC = 15,
    }
}
