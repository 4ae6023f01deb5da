/*
 * Holds a single address entry; IP_ADAPTER_INFO.IpAddressList carries only one.
 */
namespace SelreFen.OS
{
    public struct IP_ADDR_STRING
    {
        public IP_ADDRESS_STRING IpAddress;
    }
}
