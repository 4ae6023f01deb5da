/*
 * Keeps a task's stability and reference settings for the controller and the device under test as
 * a protobuf-net contract, with no logic of its own. No member is marked IsRequired, so zero and
 * false values are left out when written and read back as the same zeros.
 */
using ProtoBuf;

namespace ALVENEX.Documenting.Serialization.DITasks
{
    /// <summary>
    /// The stored form of TStandardSettings.
    /// </summary>
    [ProtoContract]
    public class DIStandardSettings
    {
        private byte _controllerRefType;
        private double _controllerTargetDeviation;
        private double _controllerStabilityTolerance;
        private int _controllerStabilityTimeSeconds;
        private bool _isDUTCh;
        private double _dutStatbilityTolerance;
        private int _dutStabilityTimeSeconds;

        [ProtoMember(1)]
        public byte ControllerRefType { get { return _controllerRefType; } set { _controllerRefType = value; } }
        [ProtoMember(2)]
        public double ControllerTargetDeviation { get { return _controllerTargetDeviation; } set { _controllerTargetDeviation = value; } }
        [ProtoMember(3)]
        public double ControllerStabilityTolerance { get { return _controllerStabilityTolerance; } set { _controllerStabilityTolerance = value; } }
        [ProtoMember(4)]
        public int ControllerStabilityTimeSeconds { get { return _controllerStabilityTimeSeconds; } set { _controllerStabilityTimeSeconds = value; } }
        [ProtoMember(5)]
        public bool IsDUTCh { get { return _isDUTCh; } set { _isDUTCh = value; } }
        [ProtoMember(6)]
        public double DUTStatbilityTolerance { get { return _dutStatbilityTolerance; } set { _dutStatbilityTolerance = value; } }
        [ProtoMember(7)]
        public int DUTStabilityTimeSeconds { get { return _dutStabilityTimeSeconds; } set { _dutStabilityTimeSeconds = value; } }
        /// <summary>
        /// Unlike the others, this auto-property has no backing field, but it serializes the same
        /// way. A stream without tag 8 reads back as 0.
        /// </summary>
        [ProtoMember(8)]
        public double ControllerSlewRateCelsius { get; set; }
    }
}
