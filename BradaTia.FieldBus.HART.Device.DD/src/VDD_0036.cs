/*
 * Drives sensor-trim operations on a HART pressure transmitter by sending fixed command numbers
 * (131, 130, 192) with null data and turning any error result into a HartException. The
 * constructor registers a reply parser in the inherited trim parser table under the same number
 * that TrimRestore sends.
 */
using ALVENEX.FieldBus.HART;
using ALVENEX.FieldBus.HART.Device;

namespace BradaTia.FieldBus.HART.Device.DD
{
    public class VDD_0036 : HartPresureTransmitterDevice
    {
		#region Constructor
		public VDD_0036(Hart hart, UniqueIdentifier uniqIdentifier)
            : base(hart, uniqIdentifier)
        {
            // 0xc0 equals 192, the command number TrimRestore sends.
            SensorTrimCommandParsers[0xc0] = new CommandParserHandler( Command192_Parser );
        }
		#endregion

        #region Parsers
         /// <summary>Response parser for 0xc0, custom.</summary>
        public HartError Command192_Parser(HartFrame rcvFrame)
        {
            return HartError.NoError;
        }
        #endregion
        
        #region ISensorTrimmer Members

        public override float LowTrimPoint
        {
            set
            {
                HartError err = SendCommand(131, null);
                // IsNullOrNoError counts both a null result and NoError as success; any other
                // error is thrown.
                if (!HartError.IsNullOrNoError(err))
                    throw new HartException(err);
            }
        }
    
        public override float HighTrimPoint
        {
            set
            {
                // The high trim point uses command 130, while the low trim point uses command 131.
                HartError err = SendCommand(130, null);
                if (!HartError.IsNullOrNoError(err))
                    throw new HartException(err);
            }
        }

        /// <summary>
        /// Write only
        /// </summary>
        public override byte TrimRestore
        {
            set
            {
                HartError err = SendCommand(192, null);
                if (!HartError.IsNullOrNoError(err))
                    throw new HartException(err);
            }
        }
        #endregion
    }
}
