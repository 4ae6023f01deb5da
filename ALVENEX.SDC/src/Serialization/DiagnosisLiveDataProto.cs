/*
 * Protobuf contract for the controller board's diagnosis values, carried as a sub-message of
 * LiveDataProto and read and written by protobuf-net through its attributes. protobuf-net matches
 * each property by its tag number, not its name, so tags 1 to 22 are the wire layout. A property
 * can be renamed without effect, but changing or reusing a tag breaks data exchanged with the
 * other side.
 */
using ProtoBuf;

namespace ALVENEX.SDC.Serialization
{
    /// <summary>
    /// The controller board's diagnosis values within LiveDataProto.
    /// </summary>
    [ProtoContract]
    public class DiagnosisLiveDataProto
    {
        /// <summary>
        /// A new value needs a new, unused tag. With protobuf-net's default settings, a zero value
        /// is not written and reads back as zero.
        /// </summary>
        [ProtoMember(1)]
        public float VoltageFor12V { get; set; }

        [ProtoMember(2)]
        public float VoltageFor5V { get; set; }

        [ProtoMember(3)]
        public float VoltageForOvertemp { get; set; }

        [ProtoMember(4)]
        public float NtcBoardTemperature { get; set; }

        [ProtoMember(5)]
        public float VoltageFord33 { get; set; }

        [ProtoMember(6)]
        public float McuTemperature { get; set; }

        [ProtoMember(7)]
        public float SmokeFanPwm { get; set; }

        [ProtoMember(8)]
        public float SmokeFanRate { get; set; }

        [ProtoMember(9)]
        public float TopFanPwm { get; set; }

        /// <summary>
        /// Although declared as byte, protobuf-net puts this on the wire as a varint, as it does
        /// for the other byte properties.
        /// </summary>
        [ProtoMember(10)]
        public byte CompressorStatus { get; set; }

        [ProtoMember(11)]
        public float RitioResistanceValue { get; set; }

        /// <summary>
        /// Each byte-array status is written as a length-delimited field of any length. A null
        /// array is not written, and it reads back as null, so readers must check for null before
        /// indexing.
        /// </summary>
        [ProtoMember(12)]
        public byte[] AcHeatingErrorStatus { get; set; }

        [ProtoMember(13)]
        public byte[] BlederDriverErrorStatus { get; set; }

        [ProtoMember(14)]
        public byte[] BlederControllerErrorStatus { get; set; }

        [ProtoMember(15)]
        public byte[] CompressorDcCurrentErrorsStatus { get; set; }

        [ProtoMember(16)]
        public byte Ad7193CommunacationErrorStatus { get; set; }

        [ProtoMember(17)]
        public byte FocCommunacationErrorStatus { get; set; }

        [ProtoMember(18)]
        public byte StorageCommunacationErrorStatus { get; set; }

        [ProtoMember(19)]
        public byte DriverSeriousError { get; set; }

        [ProtoMember(20)]
        public float CompressorInPressure { get; set; }

        [ProtoMember(21)]
        public float CompressorOutPressure { get; set; }

        [ProtoMember(22)]
        public float ConstantCurrent { get; set; }
    }
}
