/*
 * Adds the scale interval to TInstrument's data; it is read from DIInstrumentSurface and written
 * back by ConverToDIInstrument.
 */
using ALVENEX.Documenting.Serialization.DIInstruments;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A surface thermometer, read on a scale with ScaleInterval between marks.
    /// </summary>
    public class SurfaceInstrument : TInstrument
    {
        /// <summary>
        /// The interval is 1 by default until the constructor copies the stored one.
        /// </summary>
        private double _scaleInterval = 1;

        public double ScaleInterval
        {
            get { return _scaleInterval; }
            set { _scaleInterval = value; }
        }

        internal SurfaceInstrument(DIInstrumentSurface diInstrument)
            : base(diInstrument)
        {
            ScaleInterval = diInstrument.ScaleInterval;
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentSurface(this);
        }
    }
}
