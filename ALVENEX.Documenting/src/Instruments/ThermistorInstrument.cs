/*
 * Adds the thermistor type, the wiring and three numeric parameters to TInstrument's data; they
 * are taken from DIInstrumentThermistor on load and written back through ConverToDIInstrument.
 */
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Documenting.Serialization.DIInstruments;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A thermistor.
    /// </summary>
    public class ThermistorInstrument : TInstrument
    {
        private ThermistorType _thermistorType;
        /// <summary>
        /// Three-wire is the default here, while RTDInstrument defaults to two-wire. The
        /// constructor replaces the default with the stored value in any case.
        /// </summary>
        private Wire _wiredType = Wire.Three;
        /// <summary>
        /// Param1 to Param3 are copied as given, and this class puts no meaning or range on them.
        /// </summary>
        private double _param1;
        private double _param2;
        private double _param3;
        public ThermistorType ThermistorType { get { return _thermistorType; } set { _thermistorType = value; } }
        public Wire WiredType { get { return _wiredType; } set { _wiredType = value; } }
        public double Param1 { get { return _param1; } set { _param1 = value; } }
        public double Param2 { get { return _param2; } set { _param2 = value; } }
        public double Param3 { get { return _param3; } set { _param3 = value; } }

        internal ThermistorInstrument(DIInstrumentThermistor diInstrument)
            : base(diInstrument)
        {
            ThermistorType = diInstrument.ThermistorType;
            WiredType = diInstrument.WiredType;
            Param1 = diInstrument.Param1;
            Param2 = diInstrument.Param2;
            Param3 = diInstrument.Param3;
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentThermistor(this);
        }
    }
}
