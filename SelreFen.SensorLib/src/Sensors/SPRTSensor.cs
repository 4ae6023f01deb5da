/*
 * Holds the calibration record of an SPRT temperature sensor and serializes it with protobuf-net:
 * a resistance value Rtp, the coefficients W660_323, a, b, c, d, a4 and b4, a CRC value, two range
 * type codes and optional calibration data. The four value-taking constructors chain into one
 * another. The basic one fixes the sensor type and copies the coefficients, the isReadonly
 * overload adds the read-only flag, and the caliInfo overloads attach calibration data last.
 */
using System;
using ProtoBuf;
using SelreFen.SensorLib.Enums;

namespace SelreFen.SensorLib.Sensors
{
	/// <summary>
	/// SPRT工程ITS90传感器数据
	/// </summary>
	[ProtoContract]
    public class SPRTSensor : TemperatureSensorInfo
    {
        private double _Rtp;
        private ulong crcValue;
        private byte _LRType;
        private byte _HRType;

        /// <summary>
        /// Protobuf tags 1 to 11 and 50 identify the members on the wire, so changing a number
        /// breaks reading data written earlier.
        /// </summary>
        [ProtoMember(1)]
        public double Rtp { get { return _Rtp; } set { _Rtp = value; } }

        [ProtoMember(2)]
        public double W660_323 { get; set; }= 0d;

        [ProtoMember(3)]
        public double a { get; set; }= 0d;

        [ProtoMember(4)]
        public double b { get; set; }= 0d;

        [ProtoMember(5)]
        public double c { get; set; }= 0d;

        [ProtoMember(6)]
        public double d { get; set; }= 0d;

        [ProtoMember(7)]
        public double a4 { get; set; }= 0d;

        [ProtoMember(8)]
        public double b4 { get; set; }= 0d;

        /// <summary>
        /// No constructor sets this, so it stays 0 unless a caller or deserialization assigns it.
        /// </summary>
        [ProtoMember(9)]
        public ulong CRCValue { get { return crcValue; } set { crcValue = value; } }

        /// <summary>
        /// 低温区补偿类型
        /// </summary>
        [ProtoMember(10)]
        public byte LRType { get { return _LRType; } set { _LRType = value; } }

        /// <summary>
        /// 高温区补偿类型
        /// </summary>
        [ProtoMember(11)]
        public byte HRType { get { return _HRType; } set { _HRType = value; } }

        /// <summary>
        /// The setter ignores null, so once a value is stored it cannot be cleared through this
        /// property. Tag 50 leaves room for more numbered members.
        /// </summary>
        [ProtoMember(50)]
        public SensorCalibrateDataInfo SensorCalibrateInfo { get { return _sensorCalibrateInfo; } set { if (value != null) { _sensorCalibrateInfo = value; } } }
        private SensorCalibrateDataInfo _sensorCalibrateInfo = null;

        /// <summary>
        /// Leaves every coefficient at 0, both type codes at 0 and the calibration info null, for
        /// code that fills members after construction.
        /// </summary>
        public SPRTSensor()
        {
        }

        /// <summary>
        /// The sensor type passed to the base is always SensorType.SPRTSensor, whatever the caller
        /// intends.
        /// </summary>
        public SPRTSensor(Guid id, String name, Int32 electricalUnitId,
            Int32 temperatureUnitId, Double tmin, Double tmax, DateTime calibrateDate, Int32 indateDays,String sn, String note,
            Double rtp, Double w660_323, Double a, Double b, Double c, Double d, Double a4, Double b4, Byte lrType, Byte hrType
        )
            : base(id, name, SensorType.SPRTSensor, electricalUnitId, temperatureUnitId,  tmin, tmax, calibrateDate, indateDays, sn, note)
        {
            this.Rtp = rtp;
            this.W660_323 = w660_323;
            this.a = a;
            this.b = b;
            this.c = c;
            this.d = d;
            this.a4 = a4;
            this.b4 = b4;
            this.LRType = lrType;
            this.HRType = hrType;
        }

        public SPRTSensor(Guid id, String name, Int32 electricalUnitId,
            Int32 temperatureUnitId, Double tmin, Double tmax, DateTime calibrateDate, Int32 indateDays, String sn, String note,
            Double rtp, Double w660_323, Double a, Double b, Double c, Double d, Double a4, Double b4, Boolean isReadonly, Byte lrType, Byte hrType
        )
            :
this(id, name, electricalUnitId, temperatureUnitId,tmin, tmax, calibrateDate, indateDays, sn, note, rtp, w660_323, a, b, c, d, a4, b4,lrType,hrType)
        {
            // Runs after the chained constructor has copied all coefficients, so only the
            // read-only flag is added here.
            this.IsReadOnly = isReadonly;
        }

        public SPRTSensor(Guid id, String name, Int32 electricalUnitId,
            Int32 temperatureUnitId, Double tmin, Double tmax, DateTime calibrateDate, Int32 indateDays, String sn, String note,
            Double rtp, Double w660_323, Double a, Double b, Double c, Double d, Double a4, Double b4, Boolean isReadonly, byte lrType, byte hrType, SensorCalibrateDataInfo caliInfo)
            :
            this(id, name, electricalUnitId, temperatureUnitId,tmin, tmax, calibrateDate, indateDays, sn, note, rtp, w660_323, a, b, c, d, a4, b4, isReadonly, lrType, hrType)
        {
            // Writes the field directly, skipping the property's null check, so a null caliInfo
            // leaves it null. That matches the default.
            this._sensorCalibrateInfo = caliInfo;
        }

        public SPRTSensor(Guid id, String name, Int32 electricalUnitId,
            Int32 temperatureUnitId, Double tmin, Double tmax, DateTime calibrateDate, Int32 indateDays, String sn, String note,
            Double rtp, Double w660_323, Double a, Double b, Double c, Double d, Double a4, Double b4, byte lrType, byte hrType, SensorCalibrateDataInfo caliInfo)
            :
			this(id, name, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note, rtp, w660_323, a, b, c, d, a4, b4, lrType, hrType)
        {
            // Same as the read-only overload, but IsReadOnly keeps whatever value the base
            // constructor gives it.
            this._sensorCalibrateInfo = caliInfo;
        }
    }
}
