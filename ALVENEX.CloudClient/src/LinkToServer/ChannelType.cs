/*
 * Lists the kinds of measurement channel, with None as zero.
 */
namespace ALVENEX.CloudClient.LinkToServer
{
    public enum ChannelType
    {
        None = 0,
        RTD = 1,
        TC = 2,
        mA = 3,
        V = 4,
        Switch = 5,
        Hart = 6
    } 
}
