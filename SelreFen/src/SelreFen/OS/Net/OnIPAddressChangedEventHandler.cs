/*
 * A parameterless callback type used by EthernetClass.OnIPAddressChanged for system address
 * changes.
 */
namespace SelreFen.OS.Net
{
    public delegate void OnIPAddressChangedEventHandler();
}
