using System;
using ProtoBuf;

namespace ALVENEX.Core.ControllerCalibration
{
    /// <summary>
    /// One stored controller calibration: the header fields and the indication data (the
    /// controller's calibration datagram), kept by TempCalibrationDataMgr as a protobuf blob.
    /// </summary>
    [ProtoContract]
    public class CalibrationDataInfo
    {
        /// <summary>
        /// Row id under which the factory calibration is kept in the other-calibration table.
        /// </summary>
        public static readonly Guid FactoryGuid = new Guid("6F1C2D3E-0001-4A5B-8C7D-000000000001");

        /// <summary>
        /// Row id under which the user calibration is kept in the other-calibration table.
        /// </summary>
        public static readonly Guid UserGuid = new Guid("6F1C2D3E-0002-4A5B-8C7D-000000000002");

        public CalibrationDataInfo()
        {
        }

        public CalibrationDataInfo(Guid id, DataType dataType, string name, string operatorName, string note, byte[] indicationData, DateTime calibrateDate)
        {
            Id = id;
            DataType = dataType;
            Name = name;
            Operator = operatorName;
            Note = note;
            IndicationData = indicationData;
            CalibrateDate = calibrateDate;
        }

        [ProtoMember(1)]
        public Guid Id { get; set; }

        [ProtoMember(2)]
        public DataType DataType { get; set; }

        [ProtoMember(3)]
        public string Name { get; set; } = string.Empty;

        [ProtoMember(4)]
        public string Operator { get; set; } = string.Empty;

        [ProtoMember(5)]
        public string Note { get; set; } = string.Empty;

        [ProtoMember(6)]
        public byte[] IndicationData { get; set; } = new byte[0];

        [ProtoMember(7)]
        public DateTime CalibrateDate { get; set; }

        [ProtoMember(8)]
        public string IndicationExtSensorName { get; set; } = string.Empty;

        [ProtoMember(9)]
        public string IndicationExtSensorSN { get; set; } = string.Empty;
    }
}
