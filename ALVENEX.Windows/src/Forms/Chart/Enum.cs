/*
 * Declares the chart's enums; each defaults to its first member, None or Numeric.
 */
using System;

namespace ALVENEX.Windows.Forms.Chart
{
    public enum LineStyle { None, Horizontal, Vertical }
    public enum MarkerStyle { None, Square, Round }
    public enum CoordinateFormat { Numeric, TimeSpan }
}
