using System.Text;
using SelreFen.Comm.Dispatcher;

namespace SelreFen.Protocols.Ascii
{
    /// <summary>
    /// A text command to a module on an addressed line.
    ///
    /// Request line:   '#' + address as two hex digits + command + CR, e.g. "#01R:OVER\r".
    /// Response lines: '!' + address + data + CR when carried out, e.g. "!0125.03:C\r";
    ///                 '?' + address + error text + CR when refused.
    /// </summary>
    public class AsciiCommand : ITelegram
    {
        public const char COMMAND_MARK = '#';
        public const char TERMINATOR = '\r';

        public AsciiCommand(byte address, string command)
        {
            Address = address;
            Command = command;
        }

        public byte Address { get; private set; }

        public string Command { get; private set; }

        public byte[] Telegram
        {
            get { return Encoding.ASCII.GetBytes(string.Format("{0}{1:X2}{2}{3}", COMMAND_MARK, Address, Command, TERMINATOR)); }
        }
    }
}
