using System.Net;
using System.Net.Sockets;

namespace SelreFen.OS.Net
{
    /// <summary>
    /// An IPv4 address read from its dotted text; Address is null when the text is none.
    /// </summary>
    public class IpAddress4
    {
        public IpAddress4(string text)
        {
            IPAddress address;
            if (text != null && IPAddress.TryParse(text.Trim(), out address) && address.AddressFamily == AddressFamily.InterNetwork)
                Address = address.GetAddressBytes();
        }

        public byte[] Address { get; private set; }

        public override string ToString()
        {
            return Address == null ? string.Empty : new IPAddress(Address).ToString();
        }
    }
}
