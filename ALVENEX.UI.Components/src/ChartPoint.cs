/*
 * Holds one chart coordinate, an integer X and a double Y, set through the two-argument
 * constructor or the properties; the parameterless constructor leaves both at zero.
 */
namespace ALVENEX.UI.Components
{
    public class ChartPoint
    {
        private int xValue;

        private double yVlaue;

        /// <summary>
        /// 设置坐标点。
        /// </summary>
        /// <param name="x">X值</param>
        /// <param name="y">Y值</param>
        public ChartPoint(int x, double y)
        {
            this.xValue = x;

            this.yVlaue = y;
        }

        public ChartPoint()
        {
        }

        public int X
        {
            get { return this.xValue; }
            set { this.xValue = value; }
        }

        public double Y
        {
            get { return this.yVlaue; }
            set { this.yVlaue = value; }
        }
    }
}
