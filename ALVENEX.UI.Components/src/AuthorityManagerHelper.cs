/*
 * Asks for a password in a NumericBox dialog titled with the caller's text or a localized default,
 * and reports whether the dialog closed with OK. The comparison is left to
 * AuthorityManager.ComparePassword, given the stored hash and the alternative passwords.
 * CheckDataSecurityPassword uses DataPassword with FacturerAdminPassword as the only alternative.
 */
using System.Text;
using System.Windows.Forms;

using ALVENEX.Resources;

namespace ALVENEX.UI.Components
{
	public static class AuthorityManagerHelper
	{
		/// <summary>
		/// 检验是数据密码
		/// </summary>
		/// <param name="title">标题</param>
		/// <returns>是否是数据密码</returns>
		public static bool CheckPassword(string passwordInMD5, string[] passwords, string title)
		{
			using (NumericBox numericBox = new NumericBox(
				new PasswordCompareHandle(ALVENEX.Core.AuthorityManager.ComparePassword),passwordInMD5, passwords))
			{
				//设置对话框标题
				if (string.IsNullOrEmpty(title))
				{
					numericBox.Title = StringsManager.GetString("ATC_Setup_DataSafetyMsg");
				}
				else
				{
					numericBox.Title = title;
				}

				return numericBox.ShowDialog() == DialogResult.OK;
			}
		}

		/// <summary>
		/// 验证数据密码
		/// </summary>
		/// <param name="title"></param>
		/// <returns></returns>
		public static bool CheckDataSecurityPassword(string title)
		{
			return CheckPassword(ALVENEX.Core.AuthorityManager.DataPassword, new string[] { ALVENEX.Core.AuthorityManager.FacturerAdminPassword }, title);
		}

	}

}
