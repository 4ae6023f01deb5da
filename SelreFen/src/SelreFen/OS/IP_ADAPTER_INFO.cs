/*
 * Record that GetAdapterInfo fills: the requested adapter name and one address.
 */
namespace SelreFen.OS
{
    public struct IP_ADAPTER_INFO
    {
        public string AdapterName;
        public IP_ADDR_STRING IpAddressList;
    }
}
