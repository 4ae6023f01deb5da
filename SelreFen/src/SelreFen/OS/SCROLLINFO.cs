/*
 * Builds the native scroll-bar record with cbSize set to its marshalled size and fMask naming the
 * valid fields. The range and page are always valid, and the position is also valid when the
 * four-argument constructor is used.
 */
using System.Runtime.InteropServices;

namespace SelreFen.OS
{
    [StructLayout(LayoutKind.Sequential)]
    public struct SCROLLINFO
    {
        private const int SIF_RANGE = 0x1;
        private const int SIF_PAGE = 0x2;
        private const int SIF_POS = 0x4;

        public int cbSize;
        public int fMask;
        public int nMin;
        public int nMax;
        public int nPage;
        public int nPos;
        public int nTrackPos;

        public SCROLLINFO(int page, int min, int max)
            : this()
        {
            cbSize = Marshal.SizeOf(typeof(SCROLLINFO));
            fMask = SIF_RANGE | SIF_PAGE;
            nPage = page;
            nMin = min;
            nMax = max;
        }

        public SCROLLINFO(int pos, int page, int min, int max)
            : this(page, min, max)
        {
            // Adds SIF_POS to the mask set by the chained constructor, so 0x3 becomes 0x7. The
            // track position is given the same value as pos.
            fMask |= SIF_POS;
            nPos = pos;
            nTrackPos = pos;
        }
    }
}
