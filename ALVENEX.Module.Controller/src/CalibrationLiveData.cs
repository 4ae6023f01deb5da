/*
 * Holds one snapshot of calibration readings decoded from a device byte block. Every value starts
 * as NaN (ADId as 0) until Parse fills it, and the private setters mean only Parse changes it
 * afterwards. The internal constructor keeps creation inside this assembly, and callers pass the
 * instance to Parse to refresh it in place.
 */
using SelreFen.Conversion;

namespace ALVENEX.Module.Controller
{
    public class CalibrationLiveData
    {
        public const int ExtendSize = 25;

        float _resistance = float.NaN;

        public float Resistance
        {
            get { return _resistance; }
            private set { _resistance = value; }
        }
        float _milliVoltage = float.NaN;

        public float MilliVoltage
        {
            get { return _milliVoltage; }
            private set { _milliVoltage = value; }
        }
        float _resistanceRaw = float.NaN;

        public float ResistanceRaw
        {
            get { return _resistanceRaw; }
            private set { _resistanceRaw = value; }
        }
        float _milliVoltageRaw = float.NaN;

        public float MilliVoltageRaw
        {
            get { return _milliVoltageRaw; }
            private set { _milliVoltageRaw = value; }
        }
        float _acVoltRaw = float.NaN;

        public float ACVoltRaw
        {
            get { return _acVoltRaw; }
            private set { _acVoltRaw = value; }
        }
        byte _ADId = 0;

        public byte ADId
        {
            get { return _ADId; }
            private set { _ADId = value; }
        }

        float _current = float.NaN;

        public float Current
        {
            get { return _current; }
            private set { _current = value; }
        }
        //RTD偏移OhmZero
        float _RTDOffset = float.NaN;

        public float RTDOffset
        {
            get { return _RTDOffset; }
            private set { _RTDOffset = value; }
        }

        internal CalibrationLiveData()
        {
        }


        /// <summary>
        /// Reads fixed offsets from startIndex: five floats at 0, 4, 8, 12 and 16, a single byte at
        /// 20, then floats at 21 and 25, so the record spans 29 bytes and block must hold at least
        /// startIndex + 29 bytes. For example, with startIndex 10, ADId comes from block[30] and
        /// RTDOffset from bytes 35 to 38. A null calLiveData leaves everything untouched.
        /// </summary>
        public static void Parse(CalibrationLiveData calLiveData, byte[] block, int startIndex)
        {
            if (calLiveData != null)
            {
                calLiveData.Resistance = IBitConverter.ToSingle(block, startIndex, false);
                calLiveData.MilliVoltage = IBitConverter.ToSingle(block, startIndex + 4, false);
                calLiveData.ResistanceRaw = IBitConverter.ToSingle(block, startIndex + 8, false);
                calLiveData.MilliVoltageRaw = IBitConverter.ToSingle(block, startIndex + 12, false);
                calLiveData.ACVoltRaw = IBitConverter.ToSingle(block, startIndex + 16, false);
                calLiveData.ADId = block[startIndex + 20];
                // Current starts right after the one-byte ADId, so it and RTDOffset sit at offsets
                // that are not multiples of four.
                calLiveData.Current = IBitConverter.ToSingle(block, startIndex + 21, false);
                calLiveData.RTDOffset = IBitConverter.ToSingle(block, startIndex + 25, false);
            }
        }
    }
}
