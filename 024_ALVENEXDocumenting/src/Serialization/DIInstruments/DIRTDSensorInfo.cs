using ProtoBuf;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    /// The sensor of an RTD instrument: its name and its resistance at 0 °C.
    /// </summary>
    [ProtoContract]
    public class DIRTDSensorInfo
    {
        private string _name;
        private double _r0 = 100;

        [ProtoMember(1)]
        public string Name { get { return _name; } set { _name = value; } }
        [ProtoMember(2, IsRequired = true)]
        public double R0 { get { return _r0; } set { _r0 = value; } }
    }
}
