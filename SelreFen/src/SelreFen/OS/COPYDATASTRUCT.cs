/*
 * Sequential layout keeps the fields in declared order for native calls.
 */
using System;
using System.Runtime.InteropServices;

namespace SelreFen.OS
{
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public int dwData;
        public int cbData;
        public IntPtr lpData;
    }
}
