using System;
using System.Collections.Generic;
using ProtoBufEx = ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// A standard thermocouple as stored before database version 1: the thermocouple type it is
    /// based on and its calibration points. TableUUTSensor.UpdateStandardTCSensors turns it into the
    /// TCStandardSensor of its type.
    /// </summary>
    [ProtoBufEx::ProtoContract]
    public class StandardTCSensor : TemperatureSensorInfo
    {
        public StandardTCSensor()
        {
        }

        [ProtoBufEx::ProtoMember(1)]
        public string BaseTCName { get; set; }

        [ProtoBufEx::ProtoMember(2)]
        public Dictionary<double, double> SensorParameter { get; set; } = new Dictionary<double, double>();
    }
}
