/*
 * Holds a single temperature switch's data beyond TInstrument's: the switch type and category, a
 * set point with lower and upper bounds, a set point error and the dead band limits. It is built
 * from DIInstrumentSwitch, with the base constructor setting the shared fields first, and it is
 * saved through ConverToDIInstrument.
 */
using ALVENEX.Documenting.Serialization.DIInstruments;
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric.Enums;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A temperature switch: its set point with the limits it must switch within, and its dead band.
    /// </summary>
    public class SwitchInstrument : TInstrument
    {
        private SwitchType _switchType;
        private double _setPoint;
        /// <summary>
        /// The dead band limits are stored as given; this class does not check whether the minimum
        /// lies below the maximum.
        /// </summary>
        private double _deadBandMax;
        private double _deadBandMin;
        private double _setpointLower;
        private double _setpointUpper;
        private SwitchCategory _switchCatgory;
        /// <summary>
        /// This set point error is a value of its own, kept apart from the inherited ErrorInfo.
        /// </summary>
        private double _setpointError;

        public SwitchType SwitchType { get { return _switchType; } set { _switchType = value; } }
        public double SetPoint { get { return _setPoint; } set { _setPoint = value; } }
        public double DeadBandMax { get { return _deadBandMax; } set { _deadBandMax = value; } }
        public double DeadBandMin { get { return _deadBandMin; } set { _deadBandMin = value; } }
        public double SetpointLower { get { return _setpointLower; } set { _setpointLower = value; } }
        public double SetpointUpper { get { return _setpointUpper; } set { _setpointUpper = value; } }
        public SwitchCategory SwitchCatgory { get { return _switchCatgory; } set { _switchCatgory = value; } }
        public double SetpointError { get { return _setpointError; } set { _setpointError = value; } }

        /// <summary>
        /// Each field is copied on its own from the stored form, and no field depends on another,
        /// so the order of these assignments has no effect.
        /// </summary>
        internal SwitchInstrument(DIInstrumentSwitch diInstrument)
            : base(diInstrument)
        {
            SwitchType = diInstrument.SwitchType;
            SetPoint = diInstrument.SetPoint;
            DeadBandMax = diInstrument.DeadBandMax;
            DeadBandMin = diInstrument.DeadBandMin;
            SetpointLower = diInstrument.SetpointLower;
            SetpointUpper = diInstrument.SetpointUpper;
            SwitchCatgory = diInstrument.SwitchCatgory;
            SetpointError = diInstrument.SetpointError;
        }

        /// <summary>
        /// A field added here round-trips only if DIInstrumentSwitch takes it from this instance
        /// and the constructor reads it back.
        /// </summary>
        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentSwitch(this);
        }
    }
}
