/*
 * Rounds a point to the grid by adding half the spacing, dividing, then multiplying back.
 */
namespace Alvenex
{
	internal class Methods
	{
		public static CPoint ToRaster(CPoint p, int raster)
		{
			return ((p + (raster / 2)) / raster) * raster;
		}
	}
}
