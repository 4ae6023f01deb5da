/*
 * Describes an NTC thermistor sensor by three parameters, Rn, Tn and B. They are stored as
 * protobuf tags 1–3 inside the subtype slot that the base class registers under 201. No conversion
 * is computed here.
 */
using System;
using SelreFen.SensorLib.Enums;
using ProtoBufEx = ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    [ProtoBufEx::ProtoContract]
    public class NTCSensor : TemperatureSensorInfo
    {
        private double _Rn;
        private double _Tn;
        private double _B;

        /// <summary>
        /// Parameterless constructor for protobuf-net to create the instance before filling
        /// members.
        /// </summary>
        public NTCSensor()
        {

        }

        /// <summary>
        /// The sensor type is always fixed to NTCSensor here, so callers cannot pass a different
        /// SensorType.
        /// </summary>
        public NTCSensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax,
                DateTime calibrateDate, int indateDays, string sn, string note, double Rn, double Tn, double B)
            : base(id, name, SensorType.NTCSensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            this.Rn = Rn;
            this.Tn = Tn;
            this.B = B;

        }
        [ProtoBufEx::ProtoMember(1)]
        public double Rn
        {
            get
            {
                return _Rn;
            }

            set
            {
                _Rn = value;
            }
        }

        [ProtoBufEx::ProtoMember(2)]
        public double Tn
        {
            get
            {
                return _Tn;
            }

            set
            {
                _Tn = value;
            }
        }

        [ProtoBufEx::ProtoMember(3)]
        public double B
        {
            get
            {
                return _B;
            }

            set
            {
                _B = value;
            }
        }
    }
}
