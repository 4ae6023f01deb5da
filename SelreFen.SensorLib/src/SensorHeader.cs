using System;
using SelreFen.SensorLib.Enums;
using ProtoBufEx = ProtoBuf;

namespace SelreFen.SensorLib
{
    /// <summary>
    /// The searchable columns of one stored sensor (what TableUUTSensor lists without decoding the
    /// sensor data), sent to a PC host as a protobuf list.
    /// </summary>
    [ProtoBufEx::ProtoContract]
    public class SensorHeader
    {
        [ProtoBufEx::ProtoMember(1)]
        public Guid Id { get; set; }

        [ProtoBufEx::ProtoMember(2)]
        public string Name { get; set; }

        [ProtoBufEx::ProtoMember(3, IsRequired = true)]
        public SensorType Type { get; set; }

        [ProtoBufEx::ProtoMember(4)]
        public string SN { get; set; }

        [ProtoBufEx::ProtoMember(5)]
        public double TMin { get; set; }

        [ProtoBufEx::ProtoMember(6)]
        public double TMax { get; set; }

        [ProtoBufEx::ProtoMember(7)]
        public DateTime CalibrateDate { get; set; }

        [ProtoBufEx::ProtoMember(8)]
        public int IndateDays { get; set; }

        [ProtoBufEx::ProtoMember(9)]
        public DateTime NextCalDate { get; set; }

        [ProtoBufEx::ProtoMember(10)]
        public string Note { get; set; }

        [ProtoBufEx::ProtoMember(11)]
        public bool IsReadOnly { get; set; }
    }
}
