/*
 * Link states in the order ClientWrapper moves through them.
 */
namespace ALVENEX.CloudClient.LinkToServer
{
    public enum DevState
    {
        DisConnect,
        Connecting,
        ConnectedNotOnline,
        ConnectedAndOnline
    }
}
