/*
 * Adds only a scale interval to TInstrument's data; it is read from DIInstrumentGauge on load and
 * written back by ConverToDIInstrument.
 */
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Documenting.Serialization.DIInstruments;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A liquid-in-glass thermometer (gauge).
    /// </summary>
    public class GaugeInstrument : TInstrument
    {
        /// <summary>
        /// The default of 1 applies only until the constructor copies the stored value.
        /// </summary>
        private double _scaleInterval = 1;
        public double ScaleInterval { get { return _scaleInterval; } set { _scaleInterval = value; } }

        internal GaugeInstrument(DIInstrumentGauge diInstrument)
            : base(diInstrument)
        {
            ScaleInterval = diInstrument.ScaleInterval;
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentGauge(this);
        }
    }
}
