/*
 * Holds four integer pixel insets that ucLogChart subtracts from its size to get the grid area,
 * and uses as the offsets where that grid is drawn and axis labels go.
 */
namespace ALVENEX.UI.Base.DLoggerChart
{
	public class Margin
	{
		private int bottom;

		private int top;

		private int left;

		private int right;

		public int Bottom
		{
			get
			{
				return this.bottom;
			}
			set
			{
				this.bottom = value;
			}
		}

		public int Top
		{
			get
			{
				return this.top;
			}
			set
			{
				this.top = value;
			}
		}

		public int Left
		{
			get
			{
				return this.left;
			}
			set
			{
				this.left = value;
			}
		}

		public int Right
		{
			get
			{
				return this.right;
			}
			set
			{
				this.right = value;
			}
		}

		/// <summary>
		/// Arguments are in left, top, right, bottom order, not the order the fields are declared.
		/// </summary>
		public Margin(int left, int top, int right, int bottom)
		{
			this.left = left;
			this.top = top;
			this.right = right;
			this.bottom = bottom;
		}
	}
}
