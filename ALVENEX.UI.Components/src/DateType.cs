using System;
using System.ComponentModel;

namespace ALVENEX.UI.Components
{
	/// <summary>
	/// 日期类型
	/// </summary>
	public enum DateType
	{
		/// <summary>
		/// 年月日
		/// </summary>
		[Description("DT_YMD")]
		YearMonthDay = 1,

		/// <summary>
		/// 时分秒
		/// </summary>
		[Description("DT_HMS")]
		HourMinuteSecond = 2,

		/// <summary>
		/// 时间段
		/// </summary>
		[Description("DT_Times")]
		TimeSpan = 10,
	}

	/// <summary>
	/// 控件弹出方向
	/// </summary>
	public enum MenuPopupDirection
	{
        /// <summary>
        /// 下
        /// </summary>
		Bottom,

		/// <summary>
		/// 上
		/// </summary>
		Top,
		/// <summary>
		/// 右
		/// </summary>
		Right
	}
}
