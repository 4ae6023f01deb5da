/*
 * Adds the transmitter type, the HART process type and a HART process item to TInstrument's data;
 * they are read from DIInstrumentTransmitter on load and written back through
 * ConverToDIInstrument.
 */
using ALVENEX.Documenting.Types;
using ALVENEX.Module.Electric;
using ALVENEX.Module.Electric.Enums;
using ALVENEX.Documenting.Serialization.DIInstruments;
using ALVENEX.Documenting.Types;

namespace ALVENEX.Documenting.Instruments
{
    /// <summary>
    /// A temperature transmitter: analog or HART, and what of it a HART test checks.
    /// </summary>
    public class TransmitterInstrument : TInstrument
    {
        /// <summary>
        /// The process item has no default here and comes from the stored form or the setter.
        /// </summary>
        private HartProcessItem _procesItem;
        public HartProcessItem ProcesItem { get { return _procesItem; } set { _procesItem = value; } }

        /// <summary>
        /// The defaults are Analog and AO, and the constructor replaces both with the stored
        /// values.
        /// </summary>
        private TransmitterType _transmitterType = TransmitterType.Analog;
        private HartProcessType _hartProcessType = HartProcessType.AO;

        public TransmitterType TransmitterType
        {
            get { return _transmitterType; }
            set { _transmitterType = value; }
        }

        public HartProcessType HartProcessType
        {
            get { return _hartProcessType; }
            set { _hartProcessType = value; }
        }

        internal TransmitterInstrument(DIInstrumentTransmitter diInstrument)
            : base(diInstrument)
        {
            ProcesItem = diInstrument.ProcesItem;
            TransmitterType = diInstrument.TransmitterType;
            HartProcessType = diInstrument.HartProcessType;
        }

        protected override DIInstrument ConverToDIInstrument()
        {
            return new DIInstrumentTransmitter(this);
        }
    }
}
