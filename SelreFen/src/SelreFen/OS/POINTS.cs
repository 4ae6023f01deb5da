/*
 * A pair of 16-bit coordinates laid out in field order for native interop.
 */
using System.Runtime.InteropServices;

namespace SelreFen.OS
{
    [StructLayout(LayoutKind.Sequential)]
    public struct POINTS
    {
        public short X;
        public short Y;
    }
}
