using System;

namespace SelreFen.SensorLib.Enums
{
    /// <summary>
    /// The sensor families the sensor screens list.
    /// </summary>
    public enum SensorsCheck
    {
        None,
        RTDs,
        SPRTs,
        CVDs,
        NTCs,
        Smart,
        StandardTCs
    }
}
