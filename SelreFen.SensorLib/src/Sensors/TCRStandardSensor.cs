using System;
using ProtoBufEx = ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// A standard type R thermocouple (BaseTCName "R") with its calibration points.
    /// </summary>
    [ProtoBufEx::ProtoContract]
    public class TCRStandardSensor : TCStandardSensor
    {
        public TCRStandardSensor()
        {
        }
    }
}
