namespace ALVENEX.UI.Components.DLoggerChart
{
	/// <summary>
	/// Plain holder of four pixel margins. Nothing is checked, so negative values are kept as
	/// given.
	/// </summary>
	public class Margin
	{
		#region 成员属性
		private int bottom;

		/// <summary>
		/// 下边距 单位：像素
		/// </summary>
		public int Bottom
		{
			get { return bottom; }
			set { bottom = value; }
		}
		private int top;

		/// <summary>
		/// 上边距 单位：像素
		/// </summary>
		public int Top
		{
			get { return top; }
			set { top = value; }
		}
		private int left;

		/// <summary>
		/// 左边距 单位：像素
		/// </summary>
		public int Left
		{
			get { return left; }
			set { left = value; }
		}
		private int right;

		/// <summary>
		/// 右边距 单位：像素
		/// </summary>
		public int Right
		{
			get { return right; }
			set { right = value; }
		}
		#endregion

		#region 构造函数
		/// <summary>
		/// 边距构造函数
		/// </summary>
		/// <param name="left">左边距 单位：像素</param>
		/// <param name="top">上边距 单位：像素</param>
		/// <param name="right">右边距 单位：像素</param>
		/// <param name="bottom">下边距 单位：像素</param>
		public Margin(int left, int top, int right, int bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}
		#endregion
	}
}
