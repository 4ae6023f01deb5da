using System;

namespace ALVENEX.Windows.Forms
{
    /// <summary>
    /// Where a tap landed, in client coordinates of the control.
    /// </summary>
    public class GestureEventArgs : EventArgs
    {
        public GestureEventArgs(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
    }
}
