/*
 * Describes a platinum RTD sensor record stored with protobuf-net. It adds the Callendar-Van Dusen
 * coefficients and a resistance range to the fields kept by TemperatureSensorInfo, and the full
 * constructor fixes the sensor type to SensorType.RTDCVDSensor.
 */
using System;
using SelreFen.SensorLib.Enums;
using ProtoBufEx = ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    /// <summary>
    /// A platinum RTD given by its Callendar-Van Dusen R0, A, B and C, with the resistance range
    /// (ohm) it is used over.
    /// </summary>
    [ProtoBufEx::ProtoContract]
    public class RTDCVDSensor : TemperatureSensorInfo
    {
        /// <summary>
        /// Leaves R0, RMin, RMax, A, B and C at zero until they are set.
        /// </summary>
        public RTDCVDSensor()
        {
        }

        public RTDCVDSensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax,
                DateTime calibrateDate, int indateDays, string sn, string note, double r0, double rMin, double rMax,
                double a, double b, double c, bool isReadOnly)
            : base(id, name, SensorType.RTDCVDSensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note, isReadOnly)
        {
            this.R0 = r0;
            this.RMin = rMin;
            this.RMax = rMax;
            this.A = a;
            this.B = b;
            this.C = c;
        }

        /// <summary>
        /// The ProtoMember numbers are the field tags written to the wire; changing one makes
        /// stored data read into the wrong property.
        /// </summary>
        [ProtoBufEx::ProtoMember(1)]
        public double R0 { get; set; }

        [ProtoBufEx::ProtoMember(2)]
        public double RMin { get; set; }

        [ProtoBufEx::ProtoMember(3)]
        public double RMax { get; set; }

        [ProtoBufEx::ProtoMember(4)]
        public double A { get; set; }

        [ProtoBufEx::ProtoMember(5)]
        public double B { get; set; }

        [ProtoBufEx::ProtoMember(6)]
        public double C { get; set; }
    }
}
