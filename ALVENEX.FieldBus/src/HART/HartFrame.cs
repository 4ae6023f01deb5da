using System;
using System.Collections.Generic;

namespace ALVENEX.FieldBus.HART
{
    /// <summary>
    /// One HART frame: preambles (0xFF), delimiter, short (1 byte) or long (5 bytes) address,
    /// command, byte count, data and the XOR checksum of every byte from the delimiter on. In a
    /// slave's reply the first two data bytes are the response code and the device status.
    /// </summary>
    public class HartFrame
    {
        public const byte Preamble = 0xFF;
        public const byte DelimiterSTX = 0x02;
        public const byte DelimiterACK = 0x06;
        public const byte LongAddressFlag = 0x80;
        public const byte PrimaryMasterFlag = 0x80;

        public byte Delimiter { get; private set; }
        public byte[] Address { get; private set; }
        public byte Command { get; private set; }
        public byte[] Data { get; private set; }

        public bool IsLongAddress
        {
            get { return (Delimiter & LongAddressFlag) != 0; }
        }

        public bool IsResponse
        {
            get { return (Delimiter & 0x07) == DelimiterACK; }
        }

        public byte ResponseCode
        {
            get { return IsResponse && Data.Length > 0 ? Data[0] : (byte)0; }
        }

        public byte DeviceStatus
        {
            get { return IsResponse && Data.Length > 1 ? Data[1] : (byte)0; }
        }

        /// <summary>The data after the response code and status of a reply; all data of a request.</summary>
        public byte[] Payload
        {
            get
            {
                if (!IsResponse) return Data;
                if (Data.Length <= 2) return new byte[0];
                byte[] payload = new byte[Data.Length - 2];
                Array.Copy(Data, 2, payload, 0, payload.Length);
                return payload;
            }
        }

        public HartFrame(byte delimiter, byte[] address, byte command, byte[] data)
        {
            Delimiter = delimiter;
            Address = address;
            Command = command;
            Data = data ?? new byte[0];
        }

        /// <summary>A primary master's request to a polling address (short frame).</summary>
        public static HartFrame Request(byte pollingAddress, byte command, byte[] data)
        {
            return new HartFrame(DelimiterSTX, new byte[] { (byte)(PrimaryMasterFlag | (pollingAddress & 0x3F)) }, command, data);
        }

        /// <summary>A primary master's request to a unique (long) address.</summary>
        public static HartFrame Request(byte[] longAddress, byte command, byte[] data)
        {
            byte[] address = (byte[])longAddress.Clone();
            address[0] |= PrimaryMasterFlag;
            return new HartFrame((byte)(DelimiterSTX | LongAddressFlag), address, command, data);
        }

        /// <summary>A slave's reply to the given request.</summary>
        public static HartFrame Response(HartFrame request, byte responseCode, byte deviceStatus, byte[] payload)
        {
            List<byte> data = new List<byte>();
            data.Add(responseCode);
            data.Add(deviceStatus);
            if (payload != null) data.AddRange(payload);
            return new HartFrame((byte)((request.Delimiter & LongAddressFlag) | DelimiterACK), request.Address, request.Command, data.ToArray());
        }

        public static byte Checksum(byte[] bytes, int offset, int count)
        {
            byte sum = 0;
            for (int i = offset; i < offset + count; i++)
                sum ^= bytes[i];
            return sum;
        }

        public byte[] ToBytes(int preambles)
        {
            List<byte> bytes = new List<byte>();
            for (int i = 0; i < preambles; i++)
                bytes.Add(Preamble);
            int start = bytes.Count;
            bytes.Add(Delimiter);
            bytes.AddRange(Address);
            bytes.Add(Command);
            bytes.Add((byte)Data.Length);
            bytes.AddRange(Data);
            byte[] frame = bytes.ToArray();
            bytes.Add(Checksum(frame, start, frame.Length - start));
            return bytes.ToArray();
        }

        /// <summary>
        /// Finds a frame in the buffer after at least two preambles. Returns the number of bytes the
        /// frame took (preambles included) and sets frame; 0 when the buffer holds no complete frame
        /// yet; -1 when the bytes are no valid frame (checksum or delimiter wrong).
        /// </summary>
        public static int TryParse(byte[] buffer, int count, out HartFrame frame)
        {
            frame = null;
            int i = 0;
            while (i < count && buffer[i] == Preamble)
                i++;
            if (i == count) return 0;
            if (i < 2) return -1;
            byte delimiter = buffer[i];
            byte type = (byte)(delimiter & 0x07);
            if (type != DelimiterSTX && type != DelimiterACK) return -1;
            int addressLength = (delimiter & LongAddressFlag) != 0 ? 5 : 1;
            int header = i + 1 + addressLength + 2;
            if (count < header) return 0;
            int byteCount = buffer[header - 1];
            if (count < header + byteCount + 1) return 0;
            if (Checksum(buffer, i, header + byteCount - i) != buffer[header + byteCount]) return -1;
            byte[] address = new byte[addressLength];
            Array.Copy(buffer, i + 1, address, 0, addressLength);
            byte[] data = new byte[byteCount];
            Array.Copy(buffer, header, data, 0, byteCount);
            frame = new HartFrame(delimiter, address, buffer[header - 2], data);
            return header + byteCount + 1;
        }

        #region Data helpers

        /// <summary>HART floats are IEEE 754 single precision, most significant byte first.</summary>
        public static float ToSingle(byte[] data, int offset)
        {
            byte[] b = new byte[] { data[offset + 3], data[offset + 2], data[offset + 1], data[offset] };
            return BitConverter.ToSingle(b, 0);
        }

        public static byte[] GetBytes(float value)
        {
            byte[] b = BitConverter.GetBytes(value);
            Array.Reverse(b);
            return b;
        }

        /// <summary>Packed ASCII: four 6-bit characters in three bytes.</summary>
        public static string UnpackAscii(byte[] data, int offset, int count)
        {
            char[] text = new char[count / 3 * 4];
            for (int i = 0, j = 0; i + 2 < count; i += 3)
            {
                int v = data[offset + i] << 16 | data[offset + i + 1] << 8 | data[offset + i + 2];
                for (int k = 3; k >= 0; k--)
                {
                    int c = (v >> (6 * k)) & 0x3F;
                    text[j++] = (char)(c < 0x20 ? c + 0x40 : c);
                }
            }
            return new string(text).TrimEnd(' ');
        }

        public static byte[] PackAscii(string text, int count)
        {
            byte[] data = new byte[count];
            string padded = (text ?? string.Empty).ToUpperInvariant().PadRight(count / 3 * 4);
            for (int i = 0, j = 0; i + 2 < count; i += 3)
            {
                int v = 0;
                for (int k = 0; k < 4; k++)
                    v = v << 6 | (padded[j++] & 0x3F);
                data[i] = (byte)(v >> 16);
                data[i + 1] = (byte)(v >> 8);
                data[i + 2] = (byte)v;
            }
            return data;
        }

        #endregion
    }
}
