/*
 * The common record for every temperature sensor: id, name, type, unit ids, temperature range,
 * calibration date with its validity in days, serial number, note and read-only flag. The next
 * calibration date is computed from the calibration date and validity rather than stored. Twelve
 * ProtoInclude entries, tagged 201–212, let a base reference be written and read back as its
 * concrete subclass. The static helpers turn a sensor into bytes with Base64 text and a checksum,
 * and rebuild one from a class name and bytes.
 */
using System;
using System.Linq;
using System.IO;
using SelreFen.SensorLib.Enums;
using SelreFen.Formulae.Temperature;
using ProtoBufEx = ProtoBuf;

namespace SelreFen.SensorLib
{
    /// <summary>
    /// Subtype tags 201–212 must stay distinct from the member tags 1–30 below. Changing any of
    /// them breaks previously stored bytes.
    /// </summary>
    [ProtoBufEx::ProtoContract]
    [ProtoBufEx::ProtoInclude(201, typeof(Sensors.NTCSensor))]
    [ProtoBufEx::ProtoInclude(202, typeof(Sensors.NTC_SH1Sensor))]
    [ProtoBufEx::ProtoInclude(203, typeof(Sensors.NTC_SH2Sensor))]
    [ProtoBufEx::ProtoInclude(204, typeof(Sensors.PTCSensor))]
    [ProtoBufEx::ProtoInclude(205, typeof(Sensors.RTDCVDSensor))]
    [ProtoBufEx::ProtoInclude(206, typeof(Sensors.SPRTSensor))]
    [ProtoBufEx::ProtoInclude(207, typeof(Sensors.ITS_SR5Sensor))]
    [ProtoBufEx::ProtoInclude(208, typeof(Sensors.RTDSensor))]
    [ProtoBufEx::ProtoInclude(209, typeof(Sensors.StandardTCSensor))]
    [ProtoBufEx::ProtoInclude(210, typeof(SelreFen.SensorLib.Sensors.TCStandardSensor))]
    [ProtoBufEx::ProtoInclude(211, typeof(Sensors.NTC_SH3Sensor))]
    [ProtoBufEx::ProtoInclude(212, typeof(Sensors.CustomTCSensor))]
    public class TemperatureSensorInfo
    {
        private Guid _Id;
        private string _name = string.Empty;
        private SensorType _SensorType = SensorType.Unkown;
        private int _ElectricalUnitId;
        /// <summary>
        /// This default holds only until a parameter constructor overwrites it, or for instances
        /// built without one.
        /// </summary>
        private int _TemperatureUnitId = 1001;
        private double _TMin;
        private double _TMax;
        private DateTime _CalibrateDate;
        private int _indateDays;
        private DateTime _nextCalDate;
        private string _sn = string.Empty;
        private string _note = string.Empty;
        private bool _isReadOnly = false;

        /// <summary>
        /// Internal, so outside this assembly a base instance can only come from subclass
        /// constructors or deserialization.
        /// </summary>
        internal TemperatureSensorInfo()
        {
        }

        /// <summary>
        /// Same as the full constructor, with IsReadOnly false.
        /// </summary>
        internal TemperatureSensorInfo(Guid id, string name, SensorType type, int electricalUnitId, int temperatureUnitId, double tmin, double tmax,
            DateTime calibrateDate, int indateDays, string sn, string note)
            : this(id, name, type, electricalUnitId, temperatureUnitId, tmin, tmax, calibrateDate, indateDays, sn, note, false)
        {
        }

        internal TemperatureSensorInfo(Guid id, string name, SensorType type, int electricalUnitId, int temperatureUnitId, double tmin, double tmax,
            DateTime calibrateDate, int indateDays, string sn, string note, bool isReadOnly)
        {
            this.Id = id;
            this.Name = name;
            this.Type = type;
            this.ElectricalUnitId = electricalUnitId;
            this.TemperatureUnitId = temperatureUnitId;
            this.TMin = tmin;
            this.TMax = tmax;
            this.CalibrateDate = calibrateDate;
            this.IndateDays = indateDays;
            this.SN = sn;
            this.Note = note;
            this.IsReadOnly = isReadOnly;
        }

        [ProtoBufEx::ProtoMember(1)]
        public Guid Id
        {
            get
            {
                return _Id;
            }

            set
            {
                _Id = value;
            }
        }

        [ProtoBufEx::ProtoMember(2)]
        public string Name
        {
            get
            {
                return _name;
            }

            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// IsRequired makes the type be written even when it equals its default.
        /// </summary>
        [ProtoBufEx::ProtoMember(3, IsRequired = true)]
        public SensorType Type
        {
            get
            {
                return _SensorType;
            }

            set
            {
                _SensorType = value;
            }
        }

        [ProtoBufEx::ProtoMember(4)]
        public int ElectricalUnitId
        {
            get
            {
                return _ElectricalUnitId;
            }

            set
            {
                _ElectricalUnitId = value;
            }
        }

        [ProtoBufEx::ProtoMember(5)]
        public int TemperatureUnitId
        {
            get
            {
                return _TemperatureUnitId;
            }

            set
            {
                _TemperatureUnitId = value;
            }
        }

        [ProtoBufEx::ProtoMember(6)]
        public double TMin
        {
            get
            {
                return _TMin;
            }

            set
            {
                _TMin = value;
            }
        }

        [ProtoBufEx::ProtoMember(7)]
        public double TMax
        {
            get
            {
                return _TMax;
            }

            set
            {
                _TMax = value;
            }
        }

        [ProtoBufEx::ProtoMember(10)]
        public DateTime CalibrateDate
        {
            get
            {
                return _CalibrateDate;
            }

            set
            {
                _CalibrateDate = value;
            }
        }

        [ProtoBufEx::ProtoMember(11)]
        public int IndateDays
        {
            get
            {
                return _indateDays;
            }

            set
            {
                _indateDays = value;
            }
        }

        /// <summary>
        /// Has no ProtoMember and is rebuilt on every read as CalibrateDate plus IndateDays. For
        /// example, IndateDays 365 gives 365 days after CalibrateDate. A value assigned through the
        /// setter is overwritten by the next read, and a result beyond the DateTime range throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public DateTime NextCalDate
        {
            get
            {
                _nextCalDate = _CalibrateDate.AddDays(this.IndateDays);
                return _nextCalDate;
            }

            internal set
            {
                _nextCalDate = value;
            }
        }

        [ProtoBufEx::ProtoMember(20)]
        public string SN
        {
            get
            {
                return _sn;
            }

            set
            {
                _sn = value;
            }
        }

        [ProtoBufEx::ProtoMember(21)]
        public string Note
        {
            get
            {
                return _note;
            }

            set
            {
                _note = value;
            }
        }

        [ProtoBufEx::ProtoMember(30)]
        public bool IsReadOnly
        {
            get
            {
                return _isReadOnly;
            }

            set
            {
                _isReadOnly = value;
            }
        }

        /// <summary>
        /// className is a bare type name in the Sensors namespace. For example, "NTCSensor"
        /// resolves to SelreFen.SensorLib.Sensors.NTCSensor. An unknown name, a type outside that
        /// namespace (including this base class), or any deserialization exception yields null.
        /// Null data throws before the try.
        /// </summary>
        public static TemperatureSensorInfo DeserializeTemperatureSensorInfo(string className, byte[] data)
        {
            TemperatureSensorInfo info = null;
            Stream stream = new MemoryStream(data);
            System.Type t = System.Type.GetType("SelreFen.SensorLib.Sensors." + className, false);
            if (t != null)
            {
                try
                {
                    // The as cast turns a resolved type that is not a TemperatureSensorInfo into
                    // null.
                    info = ProtoBufEx::Serializer.Deserialize(t, stream) as TemperatureSensorInfo;
                }
                catch (Exception ex)
                {
                }
            }
            stream.Close();
            stream.Dispose();

            return info;
        }

        /// <summary>
        /// Produces the same three outputs as SearchCondition's serializer: raw bytes, their Base64
        /// text and a checksum over those bytes. Because of the ProtoInclude entries, a subclass
        /// instance is written with its subtype recorded.
        /// </summary>
        public static byte[] SerializeTemperatureSensorInfo(TemperatureSensorInfo sensorInfo, out string dataStr, out ushort crc)
        {
            MemoryStream stream = new MemoryStream();
            ProtoBufEx::Serializer.Serialize(stream, sensorInfo);
            // Rewinding is required before copying. Otherwise Read returns no bytes and the array
            // stays all zeros.
            stream.Position = 0;
            byte[] data = new byte[(int)stream.Length];
            stream.Read(data, 0, data.Length);
            dataStr = Convert.ToBase64String(data);
            SelreFen.CRC.CRCEntity entity = new SelreFen.CRC.CRCEntity((SelreFen.CRC.CRCCoding)0);
            crc = (ushort)entity.Sum(data);
            stream.Close();
            stream.Dispose();
            return data;
        }
    }
}
