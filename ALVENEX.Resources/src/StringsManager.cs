namespace ALVENEX.Resources
{
	using System;
	using System.IO;
	using SelreFen.Resources.Strings;
	using System.Reflection;

	public class StringsManager
	{
		/// <summary>
		/// CodeBase is a URI string, so it is turned into a local path first; the path is built
		/// once at type load and every lookup goes through the "lang" folder beside the program.
		/// </summary>
		public static readonly string LangRootPath = Path.Combine(Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath), "lang");
		private static readonly StringResourceManager StrResMgr = new StringResourceManager(LangRootPath);

		public static string GetString(string name)
		{
			return StrResMgr.GetString(name);
		}

		public static bool IsSimplifiedChinese
		{
			get
			{
				// Without a loaded language this reports false instead of throwing; the "zh-CN"
				// match ignores case.
				return StrResMgr.CurrentStringResource == null ? false : string.Equals("zh-CN", StrResMgr.CurrentStringResource.LangName, StringComparison.OrdinalIgnoreCase);
			}
		}

		public static void SetCurrentLanguage(string langName)
		{
			StrResMgr.SetCurrentLanguage(langName);
		}

		public static string GetCurrentLanguage()
		{
			// Returns an empty string, not null, when no language is loaded.
			return StrResMgr.CurrentStringResource != null ? StrResMgr.CurrentStringResource.LangName : String.Empty;
		}

		public static StringResource GetCurrentStringResource()
		{
			return StrResMgr.CurrentStringResource;
		}

		public static StringResource LoadStringResourceInfo(string langName)
		{
			return StrResMgr.LoadStringResourceInfo(langName);
		}
	}
}
