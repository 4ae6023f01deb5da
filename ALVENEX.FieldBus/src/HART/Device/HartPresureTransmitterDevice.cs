using System.Collections.Generic;
using ALVENEX.FieldBus.HARTDD;

namespace ALVENEX.FieldBus.HART.Device
{
    /// <summary>
    /// A pressure transmitter: the sensor trim of the primary variable through the common
    /// practice commands 82 (write trim point) and 83 (reset trim). Device classes register the
    /// parsers of their own trim commands in SensorTrimCommandParsers.
    /// </summary>
    public class HartPresureTransmitterDevice : HartDDDevice
    {
        protected readonly Dictionary<byte, CommandParserHandler> SensorTrimCommandParsers = new Dictionary<byte, CommandParserHandler>();

        public HartPresureTransmitterDevice(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
        }

        protected override CommandParserHandler FindCommandParser(byte command)
        {
            CommandParserHandler parser;
            return SensorTrimCommandParsers.TryGetValue(command, out parser) ? parser : null;
        }

        /// <summary>The unit code the trim points are written in.</summary>
        public byte TrimUnit { get; set; }

        private void WriteTrimPoint(byte trimPoint, float value)
        {
            List<byte> data = new List<byte>();
            data.Add(0);
            data.Add(trimPoint);
            data.Add(TrimUnit);
            data.AddRange(HartFrame.GetBytes(value));
            HartError err = SendCommand(82, data.ToArray());
            if (!HartError.IsNullOrNoError(err))
                throw new HartException(err);
        }

        public virtual float LowTrimPoint
        {
            set { WriteTrimPoint(1, value); }
        }

        public virtual float HighTrimPoint
        {
            set { WriteTrimPoint(2, value); }
        }

        /// <summary>Write only: resets the trim of the given device variable.</summary>
        public virtual byte TrimRestore
        {
            set
            {
                HartError err = SendCommand(83, new byte[] { value });
                if (!HartError.IsNullOrNoError(err))
                    throw new HartException(err);
            }
        }
    }
}
