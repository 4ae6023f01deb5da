/*
 * Protobuf contract form of a TContactTestSettings, holding its slew rate and lower and upper
 * setpoints as floats. The copying constructor fills it from a TContactTestSettings, and the
 * parameterless one lets protobuf-net create instances while reading.
 */
using ALVENEX.Documenting.Tasks;
using ProtoBuf;

namespace ALVENEX.Documenting.Serialization.DITasks
{
    /// <summary>
    /// 触点测试设置的序列化信息
    /// </summary>
    [ProtoContract]
    public class DIContactTestSettings
    {
        private float _SlewRate;
        /// <summary>
        /// Tags 1 to 3 identify the fields in serialized bytes, so renumbering them would misread
        /// data written earlier.
        /// </summary>
        [ProtoMember(1)]
        public float SlewRate
        {
            get { return _SlewRate; }
            set { _SlewRate = value; }
        }

        private float _SetpointLower;
        [ProtoMember(2)]
        public float SetpointLower
        {
            get { return _SetpointLower; }
            set { _SetpointLower = value; }
        }

        private float _SetpointUpper;
        [ProtoMember(3)]
        public float SetpointUpper
        {
            get { return _SetpointUpper; }
            set { _SetpointUpper = value; }
        }

        public DIContactTestSettings() { }

        /// <summary>
        /// testInfo must not be null; its three values are copied unchanged.
        /// </summary>
        public DIContactTestSettings(TContactTestSettings testInfo)
        {
            SlewRate = testInfo.SlewRate;
            SetpointLower = testInfo.SetpointLower;
            SetpointUpper = testInfo.SetpointUpper;
        }
    }
}
