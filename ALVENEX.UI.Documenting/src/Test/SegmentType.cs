/*
 * Three segment kinds with the fixed values 0, 1 and 2.
 */
namespace ALVENEX.UI.Documenting.Test
{
    public enum SegmentType
    {
        Switch = 0,
        Continue = 1,
        Error = 2,
    }
}
