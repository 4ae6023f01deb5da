/*
 * Status values for a reading, numbered from 1, without a zero member.
 */
namespace ALVENEX.CloudClient.LinkToServer
{
    public enum ValueStatus
    {
        Normal = 1,
        OverRange = 2,
        OverAndNaN = 3
    }
}
