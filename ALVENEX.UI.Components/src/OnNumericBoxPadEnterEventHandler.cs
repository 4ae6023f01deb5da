using ALVENEX.Windows.Forms;

namespace ALVENEX.UI.Components
{
	/// <summary>
	/// 键盘Enter键时的处理
	/// </summary>
	/// <param name="value"></param>
	public delegate void OnNumericBoxPadEnterEventHandler(double value);
}
