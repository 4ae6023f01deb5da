namespace ALVENEX.UI.Components
{
	/// <summary>
	/// 比较密码代理
	/// </summary>
	/// <param name="passwordInMD5">MD5密码</param>
	/// <returns></returns>
	public delegate bool PasswordCompareHandle(string inputText, string passwordInMD5, string[] passwords);
}
