using ALVENEX.Windows.Forms;
using SelreFen.Application.Core;

namespace ALVENEX.UI.Components
{
	/// <summary>
	/// 范围选择器的单位更改委托
	/// </summary>
	/// <param name="rangeBox"></param>
	/// <param name="btnUnit"></param>
	/// <param name="unit"></param>
	public delegate void NumericRangeBoxUnitHandler(NumericRangeBox rangeBox, ucButton btnUnit, Unit unit);
}
