using System;
using ProtoBufEx = ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// A user RTD: a built-in RTD curve (BaseSensorName, its official name) scaled to this
    /// sensor's own R0.
    /// </summary>
    [ProtoBufEx::ProtoContract]
    public class RTDSensor : TemperatureSensorInfo
    {
        public RTDSensor()
        {
        }

        [ProtoBufEx::ProtoMember(1)]
        public string BaseSensorName { get; set; }

        [ProtoBufEx::ProtoMember(2)]
        public double R0 { get; set; }
    }
}
