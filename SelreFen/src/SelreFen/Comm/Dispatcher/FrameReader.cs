using System.Collections.Generic;

namespace SelreFen.Comm.Dispatcher
{
    /// <summary>
    /// Reads one frame that starts at data[start] (data ends before end). Returns its length when
    /// a valid frame starts there, 0 when more bytes are needed to tell, -1 when no valid frame
    /// starts there.
    /// </summary>
    public delegate int FrameReader<T>(IList<byte> data, int start, int end, out T telegram);

    /// <summary>
    /// Finds the frames of one protocol in a byte stream.
    /// </summary>
    public static class FrameScanner
    {
        /// <summary>
        /// Collects every valid frame in data[offset .. offset + count). Bytes that start no valid
        /// frame are skipped one at a time. next is the index after the last frame or skipped
        /// byte: an incomplete frame at the end starts there.
        /// </summary>
        public static List<T> Scan<T>(IList<byte> data, int offset, int count, FrameReader<T> reader, out int next)
        {
            List<T> found = new List<T>();
            int end = offset + count;
            int pos = offset;
            while (pos < end)
            {
                T telegram;
                int length = reader(data, pos, end, out telegram);
                if (length == 0)
                    break;
                if (length < 0)
                {
                    pos++;
                    continue;
                }
                found.Add(telegram);
                pos += length;
            }
            next = pos;
            return found;
        }

        /// <summary>
        /// Big-endian 16-bit value at data[index].
        /// </summary>
        public static int ReadUInt16(IList<byte> data, int index)
        {
            return data[index] << 8 | data[index + 1];
        }
    }
}
