/*
 * Blocks the calling thread for the given number of milliseconds through Thread.Sleep.
 */
using System.Threading;

namespace SelreFen.OS
{
    public static class OSThread
    {
        public static void Sleep(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }
    }
}
