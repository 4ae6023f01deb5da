/*
 * Wraps one address as text, reached through IP_ADDR_STRING.IpAddress.
 */
namespace SelreFen.OS
{
    public struct IP_ADDRESS_STRING
    {
        public string Address;
    }
}
