using System;
using ProtoBufEx = ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// A stored sensor kind bound to its ProtoInclude tag in TemperatureSensorInfo; it carries only
    /// the common sensor data.
    /// </summary>
    [ProtoBufEx::ProtoContract]
    public class PTCSensor : TemperatureSensorInfo
    {
        public PTCSensor()
        {
        }
    }
}
