namespace Alvenex
{
	enum Modus
	{
		Plan, Bauteil
	}
	enum DrawMode
	{
		Board, Circuit
	}
	enum DrawingMode
	{
		/// <summary>
		/// Order matters: Alvenex casts tool numbers to these values.
		/// </summary>
		Line, Rect, FilledRect, Pin, Dot, Circle
	}
	public struct Constants
	{
		public const int thickness = 6;
	}
}
