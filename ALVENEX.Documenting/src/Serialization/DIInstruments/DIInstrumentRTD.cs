/*
 * Carries an RTD instrument's sensor info and wiring type in a protobuf-serializable form: the
 * RTDInstrument constructor copies these out of an entity, and ConvertToTInstrument hands this
 * object to RTDInstrument to build an entity back.
 */
using ALVENEX.Documenting.Types;
using ProtoBuf;
using ALVENEX.Documenting.Instruments;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    [ProtoContract]
    public class DIInstrumentRTD : DIInstrument
    {
        #region SensorInfo property
        private DIRTDSensorInfo _sensorInfo;
        /// <summary>
        /// Tag 1 is part of the stored format; renumbering it stops earlier serialized data from
        /// loading into this property.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public DIRTDSensorInfo SensorInfo { get { return _sensorInfo; } set { _sensorInfo = value; } }
        #endregion

        #region RTDWiredType enum
        /// <summary>
        /// 2线 3线 4线制 默认2线制
        /// </summary>
        private Wire _rTDWiredType = Wire.Two;
        [ProtoMember(2, IsRequired = true)]
        public Wire RTDWiredType { get { return _rTDWiredType; } set { _rTDWiredType = value; } }
        #endregion


        /// <summary>
        /// protobuf-net uses this when deserializing and fills the members in afterward.
        /// </summary>
        public DIInstrumentRTD() { }
        public DIInstrumentRTD(RTDInstrument instrument) : base((TInstrument)instrument)
        {
            SensorInfo = (DIRTDSensorInfo)instrument.SensorInfo;
            RTDWiredType = instrument.RTDWiredType;
        }

        /// <summary>
        /// 获取RTDInstrument实体
        /// </summary>
        public override TInstrument ConvertToTInstrument()
        {
            return new RTDInstrument(this);
        }
    }
}
