/*
 * Direction values for ucLogChart.MovingYAxis; None leaves the axis unchanged.
 */
namespace ALVENEX.UI.Base.DLoggerChart
{
	public enum MovingDirection
	{
		None,
		up,
		Down
	}
}
