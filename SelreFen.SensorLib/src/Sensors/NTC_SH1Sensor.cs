/*
 * Stores the eight coefficients A0–A3 and B0–B3 of an NTC_SH1 sensor, with no arithmetic. The
 * constructor fixes the type to NTC_SH1Sensor and forwards the common fields to the base class.
 * The coefficients travel as protobuf tags 1–8 within the base class's subtype slot 202.
 */
using System;
using SelreFen.SensorLib.Enums;
using ProtoBufEx = ProtoBuf;

namespace SelreFen.SensorLib.Sensors
{
    [ProtoBufEx::ProtoContract]
    public class NTC_SH1Sensor : TemperatureSensorInfo
    {
        private double _a0;
        private double _a1;
        /// <summary>
        /// The explicit 0 matches the default of every other coefficient. Zero-valued coefficients
        /// are not written by protobuf-net, and because this constructor leaves them zero, they
        /// still come back as zero on read.
        /// </summary>
        private double _a2 = 0;
        private double _a3;
        private double _b0;
        private double _b1;
        private double _b2;
        private double _b3;

        /// <summary>
        /// Used by protobuf-net before it restores members. All coefficients remain zero until
        /// then.
        /// </summary>
        public NTC_SH1Sensor()
        {

        }

        /// <summary>
        /// Each coefficient is copied through its property in argument order a0..a3, b0..b3. Mixing
        /// up the order silently swaps coefficients, since all eight are doubles.
        /// </summary>
        public NTC_SH1Sensor(Guid id, string name, int electricalUnitId, int temperatureUnitId, double tmin, double tmax,
                DateTime calibrateDate, int indateDays, string sn, string note,
                double a0, double a1, double a2, double a3, double b0, double b1, double b2, double b3)
            : base(id, name, SensorType.NTC_SH1Sensor, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            this.A0 = a0;
            this.A1 = a1;
            this.A2 = a2;
            this.A3 = a3;
            this.B0 = b0;
            this.B1 = b1;
            this.B2 = b2;
            this.B3 = b3;
        }
        [ProtoBufEx::ProtoMember(1)]
        public double A0
        {
            get
            {
                return _a0;
            }

            set
            {
                _a0 = value;
            }
        }

        [ProtoBufEx::ProtoMember(2)]
        public double A1
        {
            get
            {
                return _a1;
            }

            set
            {
                _a1 = value;
            }
        }

        [ProtoBufEx::ProtoMember(3)]
        public double A2
        {
            get
            {
                return _a2;
            }

            set
            {
                _a2 = value;
            }
        }

        [ProtoBufEx::ProtoMember(4)]
        public double A3
        {
            get
            {
                return _a3;
            }

            set
            {
                _a3 = value;
            }
        }

        [ProtoBufEx::ProtoMember(5)]
        public double B0
        {
            get
            {
                return _b0;
            }

            set
            {
                _b0 = value;
            }
        }

        [ProtoBufEx::ProtoMember(6)]
        public double B1
        {
            get
            {
                return _b1;
            }

            set
            {
                _b1 = value;
            }
        }

        [ProtoBufEx::ProtoMember(7)]
        public double B2
        {
            get
            {
                return _b2;
            }

            set
            {
                _b2 = value;
            }
        }

        [ProtoBufEx::ProtoMember(8)]
        public double B3
        {
            get
            {
                return _b3;
            }

            set
            {
                _b3 = value;
            }
        }
    }
}
