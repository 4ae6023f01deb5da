/*
 * Holds the seven tolerance values of an instrument plus one shared decimals count in
 * protobuf-serializable form. The converting constructor copies plain values out of a
 * TErrorTolerances, and ConvertToTErrorTolerances hands this object back to TErrorTolerances to
 * rebuild one.
 */
using ProtoBuf;
using ALVENEX.Documenting.Errors;

namespace ALVENEX.Documenting.DIErrors
{
    /// <summary>
    /// The stored tolerances of an instrument, all with the same decimals.
    /// </summary>
    [ProtoContract]
    public class DITErrorTolerances
    {
        private double _maxIndicationTolerance;
        private double _hysteresisTolerance;
        private double _repeatabilityTolerance;
        private double _setpointTolerance;
        private double _deadbandToleranceLow;
        private double _deadbandToleranceHigh;
        private double _deadbandRepeatabilityTolerance;
        private int _toleranceDecimals;

        /// <summary>
        /// Field numbers 1 to 8 are the stored layout; changing them makes previously stored
        /// tolerances read into the wrong members or not at all.
        /// </summary>
        [ProtoMember(1)]
        public double MaxIndicationTolerance { get { return _maxIndicationTolerance; } set { _maxIndicationTolerance = value; } }
        [ProtoMember(2)]
        public double HysteresisTolerance { get { return _hysteresisTolerance; } set { _hysteresisTolerance = value; } }
        [ProtoMember(3)]
        public double RepeatabilityTolerance { get { return _repeatabilityTolerance; } set { _repeatabilityTolerance = value; } }
        [ProtoMember(4)]
        public double SetpointTolerance { get { return _setpointTolerance; } set { _setpointTolerance = value; } }
        [ProtoMember(5)]
        public double DeadbandToleranceLow { get { return _deadbandToleranceLow; } set { _deadbandToleranceLow = value; } }
        [ProtoMember(6)]
        public double DeadbandToleranceHigh { get { return _deadbandToleranceHigh; } set { _deadbandToleranceHigh = value; } }
        [ProtoMember(7)]
        public double DeadbandRepeatabilityTolerance { get { return _deadbandRepeatabilityTolerance; } set { _deadbandRepeatabilityTolerance = value; } }
        [ProtoMember(8)]
        public int ToleranceDecimals { get { return _toleranceDecimals; } set { _toleranceDecimals = value; } }

        /// <summary>
        /// Parameterless constructor for protobuf-net, which creates the object and then fills the
        /// properties.
        /// </summary>
        public DITErrorTolerances()
        {
        }

        public DITErrorTolerances(TErrorTolerances tolerances)
        {
            MaxIndicationTolerance = tolerances.MaxIndicationTolerance.Value;
            HysteresisTolerance = tolerances.HysteresisTolerance.Value;
            RepeatabilityTolerance = tolerances.RepeatabilityTolerance.Value;
            SetpointTolerance = tolerances.SetpointTolerance.Value;
            DeadbandToleranceLow = tolerances.DeadbandToleranceLow.Value;
            DeadbandToleranceHigh = tolerances.DeadbandToleranceHigh.Value;
            DeadbandRepeatabilityTolerance = tolerances.DeadbandRepeatabilityTolerance.Value;
            // Only the decimals of MaxIndicationTolerance are kept; the decimals of the other six
            // tolerances are not stored. A null argument throws NullReferenceException at the
            // first line.
            ToleranceDecimals = tolerances.MaxIndicationTolerance.Decimals;
        }

        public TErrorTolerances ConvertToTErrorTolerances()
        {
            // Builds the TErrorTolerances from this object's stored values.
            return new TErrorTolerances(this);
        }
    }
}
