using System.Collections.Generic;
using System.Text;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Ascii
{
    /// <summary>
    /// A response line, see <see cref="AsciiCommand"/> for the format.
    /// </summary>
    public class AsciiResponse : ITelegram
    {
        public const char NORMAL_MARK = '!';
        public const char ERROR_MARK = '?';

        /// <param name="response">The line without its terminator.</param>
        public AsciiResponse(string response)
        {
            Response = response;
        }

        /// <summary>
        /// The whole response line without its terminator.
        /// </summary>
        public string Response { get; private set; }

        public bool IsNormal
        {
            get { return Response.Length >= 3 && Response[0] == NORMAL_MARK; }
        }

        /// <summary>
        /// The address the line comes from, or -1 when the line has none.
        /// </summary>
        public int Address
        {
            get
            {
                int address;
                if (Response.Length >= 3 && int.TryParse(Response.Substring(1, 2), System.Globalization.NumberStyles.HexNumber, null, out address))
                    return address;
                return -1;
            }
        }

        /// <summary>
        /// The text after mark and address.
        /// </summary>
        public string Data
        {
            get { return Response.Length >= 3 ? Response.Substring(3) : string.Empty; }
        }

        public byte[] Telegram
        {
            get { return Encoding.ASCII.GetBytes(Response + AsciiCommand.TERMINATOR); }
        }

        public static bool IsNullOrNotNormalResponse(AsciiResponse response)
        {
            return response == null || !response.IsNormal;
        }

        /// <summary>
        /// <see cref="FrameReader{T}"/> for response lines.
        /// </summary>
        public static int Read(IList<byte> data, int start, int end, out ITelegram telegram)
        {
            telegram = null;
            if (data[start] != NORMAL_MARK && data[start] != ERROR_MARK)
                return -1;
            for (int i = start; i < end; i++)
            {
                if (data[i] == AsciiCommand.TERMINATOR)
                {
                    byte[] line = new byte[i - start];
                    for (int j = 0; j < line.Length; j++)
                        line[j] = data[start + j];
                    telegram = new AsciiResponse(Encoding.ASCII.GetString(line, 0, line.Length));
                    return i - start + 1;
                }
            }
            return 0;
        }
    }
}
