namespace ALVENEX.Resources
{
    using ALVENEX.Resources.Themes;

    /// <summary>
    /// The controls' way to the current theme, the one ThemeResourceManager selects.
    /// </summary>
    public static class ThemesManager
    {
        public static ThemeResource Theme
        {
            get { return ThemeResourceManager.Theme; }
        }
    }
}
