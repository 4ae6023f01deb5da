/*
 * Abstract base for standard thermocouple sensors, holding the base thermocouple name and a
 * numeric parameter table. ProtoInclude registers four concrete subclasses under tags 250–253, so
 * protobuf-net records and restores which one was written. This class sits in
 * TemperatureSensorInfo's slot 210.
 */
using System;
using System.Collections.Generic;
using SelreFen.SensorLib.Enums;
using ProtoBufEx = ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    [ProtoBufEx::ProtoContract]
    [ProtoBufEx::ProtoInclude(250, typeof( SelreFen.SensorLib.Sensors.TCBStandardSensor))]
    [ProtoBufEx::ProtoInclude(251, typeof( SelreFen.SensorLib.Sensors.TCSStandardSensor))]
    [ProtoBufEx::ProtoInclude(252, typeof( TCPolynomStandardSensor))]
    [ProtoBufEx::ProtoInclude(253, typeof( TCRStandardSensor))]
    public abstract class TCStandardSensor : TemperatureSensorInfo
    {
        private string _baseTCName;
        /// <summary>
        /// Starts empty rather than null. Subclasses that never assign it still serialize an empty
        /// table.
        /// </summary>
        private Dictionary<double, double> _sensorParameter = new Dictionary<double, double>();

        protected TCStandardSensor() 
        { 
        }

        /// <summary>
        /// Protected, so only subclasses construct it. Each subclass passes its own SensorType
        /// through to the base constructor.
        /// </summary>
        protected TCStandardSensor(Guid id, string name, SensorType type, int electricalUnitId, int temperatureUnitId, double tmin, double tmax,
                 DateTime calibrateDate, int indateDays, string sn, string note)
            : base(id, name, type, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
        }

        [ProtoBufEx::ProtoMember(1)]
        public string BaseTCName
        {
            get
            {
                return _baseTCName;
            }

            set
            {
                _baseTCName = value;
            }
        }

        [ProtoBufEx::ProtoMember(2)]
        public Dictionary<double, double> SensorParameter
        {
            get
            {
                return _sensorParameter;
            }

            set
            {
                _sensorParameter = value;
            }
        }
    }
}
