/*
 * Turns a diagnosis reply payload into a record of six float readings and six valve flags.
 * Instances come only from Parse or the shared Empty field, since the constructor is private.
 * Every reading starts as NaN and stays NaN unless Parse receives at least 37 bytes.
 */
using SelreFen.Conversion;

namespace App.Updater
{
    public class DiagnosisData
    {
        #region Properties

        /// <summary>
        /// NaN means "not read". It stays NaN on Empty and on records parsed from null or short
        /// input.
        /// </summary>
        private float _SupplyPower = float.NaN;
        public float SupplyPower
        {
            get
            {
                return _SupplyPower;
            }
            private set
            {
                _SupplyPower = value;
            }
        }

        private float _Plus8_8V = float.NaN;
        public float Plus8_8V
        {
            get
            {
                return _Plus8_8V;
            }
            private set
            {
                _Plus8_8V = value;
            }
        }

        private float _Plus8V = float.NaN;
        public float Plus8V
        {
            get
            {
                return _Plus8V;
            }
            private set
            {
                _Plus8V = value;
            }
        }

        private float _Plus5V = float.NaN;
        public float Plus5V
        {
            get
            {
                return _Plus5V;
            }
            private set
            {
                _Plus5V = value;
            }
        }

        private float _Neg5V = float.NaN;
        public float Neg5V
        {
            get
            {
                return _Neg5V;
            }
            private set
            {
                _Neg5V = value;
            }
        }

        private float _NTC = float.NaN;
        public float NTC
        {
            get
            {
                return _NTC;
            }
            private set
            {
                _NTC = value;
            }
        }

        /// <summary>
        /// One flag per valve. The array length of six sets how many low bits of the status byte
        /// Parse unpacks.
        /// </summary>
        private bool[] controlValveStates = new bool[6];
        public bool[] ControlValvesStates
        {
            get
            {
                return controlValveStates;
            }
            set
            {
                controlValveStates = value;
            }
        }

        /// <summary>
        /// A single shared instance with all readings NaN and all valves false. GetDiagnosisData
        /// returns it when a request fails.
        /// </summary>
        public static readonly DiagnosisData Empty = new DiagnosisData();
        #endregion

        private DiagnosisData() { }

        #region Static Funtions
        /// <summary>
        /// Reads at offsets 0, 4, 8, 12, 16 and 32, so bytes 20 to 31 are skipped. Index 36 is the
        /// last byte read, hence the 37-byte minimum. Null or shorter input returns a fresh all-NaN
        /// record instead of throwing.
        /// </summary>
        public static DiagnosisData Parse(byte[] bigEndianBytes)
        {
            DiagnosisData data = new DiagnosisData();

            if (bigEndianBytes != null && bigEndianBytes.Length >= 37)
            {
                data.SupplyPower = IBitConverter.ToSingle(bigEndianBytes, 0, false);
                data.Plus8_8V = IBitConverter.ToSingle(bigEndianBytes, 4, false);
                data.Plus8V = IBitConverter.ToSingle(bigEndianBytes, 8, false);
                data.Plus5V = IBitConverter.ToSingle(bigEndianBytes, 12, false);
                data.Neg5V = IBitConverter.ToSingle(bigEndianBytes, 16, false);
                data.NTC = IBitConverter.ToSingle(bigEndianBytes, 32, false);

                // Bit i sets valve i for i from 0 to 5. For example, 0x05 (binary 101) sets valves
                // 0 and 2 and clears the rest; bits 6 and 7 are ignored.
                byte states = bigEndianBytes[36];
                for (int i = 0; i < data.controlValveStates.Length; i++)
                    data.controlValveStates[i] = ((states & (1 << i)) > 0 ? true : false);
            }

            return data;
        }
        #endregion
    }
}
