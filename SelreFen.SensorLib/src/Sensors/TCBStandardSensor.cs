using System;
using ProtoBufEx = ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// A standard type B thermocouple (BaseTCName "B") with its calibration points.
    /// </summary>
    [ProtoBufEx::ProtoContract]
    public class TCBStandardSensor : TCStandardSensor
    {
        public TCBStandardSensor()
        {
        }
    }
}
