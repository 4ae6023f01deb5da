/*
 * Adds the RTD sensor description and the wiring to TInstrument's data; both are taken from
 * DIInstrumentRTD on load and written back through ConverToDIInstrument.
 */
using ALVENEX.Documenting.Serialization.DIInstruments;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A resistance thermometer: its sensor and how it is wired.
    /// </summary>
    public class RTDInstrument : TInstrument
    {
        private DIRTDSensorInfo _sensorInfo;
        /// <summary>
        /// Two-wire is the default, and the constructor replaces it with the stored wiring.
        /// </summary>
        private Wire _rtdWiredType = Wire.Two;

        public DIRTDSensorInfo SensorInfo
        {
            get { return _sensorInfo; }
            set { _sensorInfo = value; }
        }

        public Wire RTDWiredType
        {
            get { return _rtdWiredType; }
            set { _rtdWiredType = value; }
        }

        internal RTDInstrument(DIInstrumentRTD diInstrument)
            : base(diInstrument)
        {
            SensorInfo = diInstrument.SensorInfo;
            RTDWiredType = diInstrument.RTDWiredType;
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentRTD(this);
        }
    }
}
