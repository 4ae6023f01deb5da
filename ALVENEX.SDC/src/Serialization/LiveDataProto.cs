/*
 * Protobuf contract for one sample of the controller board's live data, mapped by protobuf-net
 * from tag numbers 1 to 41. The tags, not the property names, fix the wire layout, so adding a
 * value means adding a new tag. Status takes its serialized form from the controller module's
 * ControlStatus type. Tag 41 nests the diagnosis values as a sub-message.
 */
using ProtoBuf;
using ALVENEX.Module.Controller;

namespace ALVENEX.SDC.Serialization
{
    /// <summary>
    /// The controller board's live data as SCPI DIAGnostic:LiveDataPB? sends it and DIAGnostic:SimulateData
    /// takes it (protobuf, Base64 on the link); DiagnosisData holds the board's diagnosis values.
    /// </summary>
    [ProtoContract]
    public class LiveDataProto
    {
        /// <summary>
        /// Under protobuf-net's default settings, zero, false and null values are not written, and
        /// they read back as their defaults. A zero tick count therefore cannot be told apart from
        /// a missing one.
        /// </summary>
        [ProtoMember(1)]
        public uint TickCounter { get; set; }

        [ProtoMember(2)]
        public byte DataType { get; set; }

        [ProtoMember(3)]
        public byte MeasureConfig { get; set; }

        /// <summary>
        /// ControlStatus is defined in the controller module, so any change to that type also
        /// changes what tag 4 carries.
        /// </summary>
        [ProtoMember(4)]
        public ControlStatus Status { get; set; }

        [ProtoMember(5)]
        public float TargetTemperature { get; set; }

        [ProtoMember(6)]
        public float CurrentTemperatureRaw { get; set; }

        [ProtoMember(7)]
        public float CurrentTemperatureCalibrated { get; set; }

        [ProtoMember(8)]
        public float IntRefTemperature { get; set; }

        [ProtoMember(9)]
        public float ExtRefTemperature { get; set; }

        [ProtoMember(10)]
        public float TargetSlewRate { get; set; }

        [ProtoMember(11)]
        public float CurrentSlewRate { get; set; }

        [ProtoMember(12)]
        public float BoardTargetTemperature { get; set; }

        [ProtoMember(13)]
        public float BoardCurrentTemperatureRaw { get; set; }

        [ProtoMember(14)]
        public float EnvironmentTemperature { get; set; }

        [ProtoMember(15)]
        public float KcoupleTemperature { get; set; }

        [ProtoMember(16)]
        public float BlenderTargetSpeed { get; set; }

        [ProtoMember(17)]
        public float BlenderCurrentSpeed { get; set; }

        [ProtoMember(18)]
        public float BlenderCoolingFanSpeed { get; set; }

        [ProtoMember(19)]
        public float BlenderCurrent { get; set; }

        [ProtoMember(20)]
        public float BlenderValveValue { get; set; }

        [ProtoMember(21)]
        public float ExtHeatingPwm { get; set; }

        [ProtoMember(22)]
        public float IntHeatingPwm { get; set; }

        [ProtoMember(23)]
        public float CompressorTargetFrequency { get; set; }

        [ProtoMember(24)]
        public float CompressorCurrentFrequency { get; set; }

        [ProtoMember(25)]
        public float CompressorOutTemperature { get; set; }

        [ProtoMember(26)]
        public float CompressorInTemperature { get; set; }

        [ProtoMember(27)]
        public float CompressorBodyTemperature { get; set; }

        [ProtoMember(28)]
        public float CompressorCurrent { get; set; }

        [ProtoMember(29)]
        public byte CompressorErrorstate { get; set; }

        [ProtoMember(30)]
        public float MainFanTargetSpeed { get; set; }

        [ProtoMember(31)]
        public float MainFanSpeed { get; set; }

        [ProtoMember(32)]
        public float BlowerRargetSpeedPwm { get; set; }

        [ProtoMember(33)]
        public float BlowerSpeed { get; set; }

        [ProtoMember(34)]
        public float AcVoltage { get; set; }

        [ProtoMember(35)]
        public float AcFrequency { get; set; }

        [ProtoMember(36)]
        public float AcCurrent { get; set; }

        [ProtoMember(37)]
        public float DcVoltage { get; set; }

        [ProtoMember(38)]
        public float DcCurrent { get; set; }

        [ProtoMember(39)]
        public float NetPower { get; set; }

        /// <summary>
        /// Written as a varint 0 or 1. Because false is the default, it is left out of the data,
        /// and a reader sees false whether the sender sent false or nothing.
        /// </summary>
        [ProtoMember(40)]
        public bool IsCompressorAvailable { get; set; }

        /// <summary>
        /// When this is null the field is not written, and after deserialization it stays null.
        /// Code reading the diagnosis values must handle a sample that has none.
        /// </summary>
        [ProtoMember(41)]
        public DiagnosisLiveDataProto DiagnosisData { get; set; }
    }
}
