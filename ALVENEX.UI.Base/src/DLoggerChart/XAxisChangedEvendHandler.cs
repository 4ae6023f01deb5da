/*
 * Signature for reporting the new lower and upper x-axis bounds.
 */
namespace ALVENEX.UI.Base.DLoggerChart
{
	public delegate void XAxisChangedEvendHandler(double Lower, double Upper);
}
