namespace ALVENEX.UI.Components
{
	/// <summary>
	/// 工具栏按钮名称
	/// </summary>
	public enum TitleButtons
	{
		/// <summary>
		/// 后退
		/// </summary>
		Back,
		/// <summary>
		/// 取消，返回
		/// </summary>
		Cancel,
		/// <summary>
		/// 取消，否
		/// </summary>
		CancelOk,
		/// <summary>
		/// 后退，确定，否
		/// </summary>
		BackOk,
		/// <summary>
		/// 左后退按钮，右自定义按钮
		/// </summary>
		LeftBackRightCustom,
		/// <summary>
		/// 左取消按钮，右自定义按钮
		/// </summary>
		LeftCancelRightCustom,
		/// <summary>
		/// 左自定义按钮，右自定义按钮
		/// </summary>
		LeftCustomRightCustom,
	}
}
