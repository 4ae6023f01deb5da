/*
 * Declares callbacks for a selection change and for a frame's new location as a Point.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ALVENEX.Windows.XForms
{
    public delegate void OnSelectedChanged(object sender, EventArgs e);
    public delegate void FrameLocationChangedHandler(Point pt);
}
