/*
 * Sequential layout fixes the field order for marshalling, so adding, removing or reordering a
 * field changes what native code reads.
 */
using System;
using System.Runtime.InteropServices;

namespace SelreFen.OS
{
    [StructLayout(LayoutKind.Sequential)]
    public struct GESTUREINFO
    {
        public int cbSize;
        public int dwFlags;
        public int dwID;
        public IntPtr hwndTarget;
        public POINTS ptsLocation;
        public int dwInstanceID;
        public int dwSequenceID;
        public ulong ullArguments;
        public int cbExtraArguments;
    }
}
