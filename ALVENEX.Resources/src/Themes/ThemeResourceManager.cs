namespace ALVENEX.Resources.Themes
{
    /// <summary>
    /// Holds the current theme of the program; ThemesManager reads the same one.
    /// </summary>
    public static class ThemeResourceManager
    {
        private static readonly string[] themeNames = new string[] { "Light", "Dark" };

        private static ThemeResource theme = new DarkTheme();

        public static ThemeResource Theme
        {
            get { return theme; }
            set { theme = value; }
        }

        /// <summary>
        /// Selecting a name builds that theme; an unknown name leaves the current theme.
        /// </summary>
        public static string CurrentThemeName
        {
            get { return ThemeResource.IsNullOrEmpty(theme) ? string.Empty : theme.Name; }
            set
            {
                if (string.Equals(value, "Light", System.StringComparison.OrdinalIgnoreCase))
                {
                    theme = new LightTheme();
                }
                else if (string.Equals(value, "Dark", System.StringComparison.OrdinalIgnoreCase))
                {
                    theme = new DarkTheme();
                }
            }
        }

        public static string[] GetThemeNames()
        {
            return (string[])themeNames.Clone();
        }
    }
}
