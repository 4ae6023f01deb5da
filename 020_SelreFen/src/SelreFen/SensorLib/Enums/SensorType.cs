using System;

namespace SelreFen.SensorLib.Enums
{
    /// <summary>
    /// The kind of a stored sensor, one per sensor class; stored in Sensors.db as its number.
    /// </summary>
    public enum SensorType
    {
        Unkown = 0,
        NTCSensor = 1,
        NTC_SH1Sensor = 2,
        NTC_SH2Sensor = 3,
        RTDCVDSensor = 5,
        SPRTSensor = 6,
        TCPolynomStandardSensor = 12,
    }
}
