/*
 * Stores a transmitter instrument's HART process item, transmitter category and HART check mode as
 * protobuf tags 1 to 3, in addition to what the DIInstrument base holds. The converting
 * constructor copies these three values out of a TransmitterInstrument, and ConvertToTInstrument
 * hands this object back to a TransmitterInstrument constructor, so the two form the round trip
 * between the live instrument and its serialized form. A new member must therefore be copied in
 * both directions and given an unused ProtoMember tag.
 */
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Documenting.Instruments;
using System.Xml.Serialization;
using ProtoBuf;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    /// <summary>
    ///     变送器仪器实体类序列话对像
    /// </summary>
    [ProtoContract]
    public class DIInstrumentTransmitter : DIInstrument
    {
        private HartProcessItem _procesItem;
        [ProtoMember(3)]
        public HartProcessItem ProcesItem { get { return _procesItem; } set { _procesItem = value; } }

        /// <summary>
        /// Analog is the starting value after parameterless construction; because the member is
        /// IsRequired, protobuf-net writes it even when it equals this value.
        /// </summary>
        private TransmitterType _transmitterType = TransmitterType.Analog;

        /// <summary>
        ///     变送器类别
        /// </summary>
        [ProtoMember(1,
            IsRequired = true)]
        public TransmitterType TransmitterType
        {
            get { return _transmitterType; }
            set { _transmitterType = value; }
        }

        private HartProcessType _hartProcessType = HartProcessType.AO;

        /// <summary>
        ///     变送器HART检定方式
        /// </summary>
        [ProtoMember(2,
            IsRequired = true)]
        public HartProcessType HartProcessType
        {
            get { return _hartProcessType; }
            set { _hartProcessType = value; }
        }


        /// <summary>
        ///     空参数构造函数
        /// </summary>
        public DIInstrumentTransmitter()
        {
        }

        /// <summary>
        ///     变送器对像转换
        /// </summary>
        /// <param name="instrument">变送器实例</param>
        public DIInstrumentTransmitter(TransmitterInstrument instrument)
            : base(instrument)
        {
            ProcesItem = instrument.ProcesItem;
            TransmitterType = instrument.TransmitterType;
            HartProcessType = instrument.HartProcessType;
        }

        /// <summary>
        ///     变送器实例转换
        /// </summary>
        /// <returns>变送器实例</returns>
        public override TInstrument ConvertToTInstrument()
        {
            return new TransmitterInstrument(this);
        }
    }
}
