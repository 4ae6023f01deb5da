/*
 * Contract for controls that expose a buffered Bitmap frame with invalidation and parent-rendering
 * flags, plus a two-axis speed value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ALVENEX.Windows.XForms
{
    public interface IXBufferedAble
    {
        Bitmap Frame { get; }
        Boolean FrameInvalidated { get; set; }
        Boolean IsRenderToParent { get; set; }
        bool IsNotifyParent { get; set; }
    }

    public struct XSlideSpeed
    {
        public float Vertical;
        public float Horizontal;
    }
}
