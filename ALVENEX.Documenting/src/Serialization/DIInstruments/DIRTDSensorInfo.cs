using ProtoBuf;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// The sensor of an RTD instrument: its name, its curve, its resistance at 0 °C and, for
    /// its own curve (RTDSensorType.CVD), the Callendar-Van Dusen coefficients.
    /// </summary>
    [ProtoContract]
    public class DIRTDSensorInfo
    {
        private string _name;
        private double _r0 = 100;
        private RTDSensorType _sensorType;
        private double _a;
        private double _b;
        private double _c;

        [ProtoMember(1)]
        public string Name { get { return _name; } set { _name = value; } }
        [ProtoMember(2, IsRequired = true)]
        public double R0 { get { return _r0; } set { _r0 = value; } }
        [ProtoMember(3, IsRequired = true)]
        public RTDSensorType SensorType { get { return _sensorType; } set { _sensorType = value; } }
        [ProtoMember(4)]
        public double A { get { return _a; } set { _a = value; } }
        [ProtoMember(5)]
        public double B { get { return _b; } set { _b = value; } }
        [ProtoMember(6)]
        public double C { get { return _c; } set { _c = value; } }
    }
}
