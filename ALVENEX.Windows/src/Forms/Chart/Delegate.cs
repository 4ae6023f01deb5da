/*
 * Declares the callback signature that receives a split line's value as a double.
 */
using System.Drawing.Drawing2D;

namespace ALVENEX.Windows.Forms.Chart
{
    public delegate void OnSplitLineCreatedEventHandler(double value);
}
