using SelreFen.Application.Core;

namespace ALVENEX.Core.Settings
{
    /// <summary>
    /// How a sensor is shown in the sensor lists: by its name or by its serial number. Stored in
    /// SystemSettings as the int value.
    /// </summary>
    public enum SensorDisplay
    {
        [EnumDescription("ATC_Name")]
        Name = 0,
        [EnumDescription("ATC_SN")]
        SN = 1
    }
}
