/*
 * Holds a switch instrument's type, set point, dead band, set point limits, category and error as
 * protobuf-serializable values on top of the shared DIInstrument data. The SwitchInstrument
 * constructor lets the base constructor copy the common part, then copies each of these values out
 * of the entity. ConvertToTInstrument passes this object to SwitchInstrument to rebuild an entity.
 */
using ALVENEX.Documenting.Types;
using ProtoBuf;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Documenting.Instruments;

namespace ALVENEX.Documenting.Serialization.DIInstruments
{
    [ProtoContract]
    public class DIInstrumentSwitch : DIInstrument
    {
        #region SwitchType enum
        private SwitchType _switchType;
        /// <summary>
        /// Only SwitchType is marked required, so it is written even at its enum default; the
        /// doubles below use optional tags.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public SwitchType SwitchType { get { return _switchType; } set { _switchType = value; } }
        #endregion

        #region SetPoint property
        private double _setPoint;

        /// <summary>
        /// protobuf-net normally leaves out an optional double equal to 0, so a zero SetPoint is
        /// not stored and reads back as the field's default of 0.
        /// </summary>
        [ProtoMember(2)]
        public double SetPoint
        {
            get { return _setPoint; }
            set { _setPoint = value; }
        }
        #endregion

        #region DeadBandMax property
        private double _deadBandMax;

        [ProtoMember(3)]
        public double DeadBandMax
        {
            get { return _deadBandMax; }
            set { _deadBandMax = value; }
        }
        #endregion

        #region DeadBandMin property
        private double _deadBandMin;

        [ProtoMember(4)]
        public double DeadBandMin
        {
            get { return _deadBandMin; }
            set { _deadBandMin = value; }
        }
        #endregion

        #region SetpointLower property
        private double _setpointLower;

        [ProtoMember(5)]
        public double SetpointLower
        {
            get { return _setpointLower; }
            set { _setpointLower = value; }
        }
        #endregion

        #region SetpointUpper property
        private double _setpointUpper;

        [ProtoMember(6)]
        public double SetpointUpper
        {
            get { return _setpointUpper; }
            set { _setpointUpper = value; }
        }

        #endregion

        #region SwitchCatgory enum
        private SwitchCategory _switchCatgory;
        [ProtoMember(7)]
        public SwitchCategory SwitchCatgory { get { return _switchCatgory; } set { _switchCatgory = value; } }
        #endregion

        #region SetpointError property
        private double _setpointError;
        [ProtoMember(8)]
        public double SetpointError { get { return _setpointError; } set { _setpointError = value; } }
        #endregion 

        /// <summary>
        /// protobuf-net uses this parameterless constructor to create the object, then assigns each
        /// tag present in the data.
        /// </summary>
        public DIInstrumentSwitch() { }
        /// <summary>
        /// The cast to TInstrument lets the base DIInstrument constructor copy the shared fields
        /// before the switch-specific ones below.
        /// </summary>
        public DIInstrumentSwitch(SwitchInstrument instrument)
            : base((TInstrument)instrument)
        {
            SwitchType = instrument.SwitchType;
            SetPoint = instrument.SetPoint;
            DeadBandMax = instrument.DeadBandMax;
            DeadBandMin = instrument.DeadBandMin;
            SetpointLower = instrument.SetpointLower;
            SetpointUpper = instrument.SetpointUpper;
            SwitchCatgory = instrument.SwitchCatgory;
            SetpointError = instrument.SetpointError;
        }

        /// <summary>
        /// 获取SwitchInstrument实体
        /// </summary>
        public override TInstrument ConvertToTInstrument()
        {
            // A member added to this class is carried over from an entity only if the constructor
            // above copies it.
            return new SwitchInstrument(this);
        }
    }
}
