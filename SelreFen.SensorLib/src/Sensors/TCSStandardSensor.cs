using System;
using ProtoBufEx = ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// A standard type S thermocouple (BaseTCName "S") with its calibration points.
    /// </summary>
    [ProtoBufEx::ProtoContract]
    public class TCSStandardSensor : TCStandardSensor
    {
        public TCSStandardSensor()
        {
        }
    }
}
