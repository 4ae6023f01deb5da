using System.Drawing;
using ALVENEX.Resources;
using ALVENEX.Resources.Themes;
using Xunit;

namespace ALVENEX.Tests
{
    public class ToolkitTests
    {
        [Fact]
        public void ThemeSwitchChangesTheColoursControlsRead()
        {
            string before = ThemeResourceManager.CurrentThemeName;
            try
            {
                ThemeResourceManager.CurrentThemeName = "Light";
                Assert.Equal(Color.FromArgb(232, 236, 232).ToArgb(), ThemesManager.Theme.ListItemBackClr.ToArgb());
                ThemeResourceManager.CurrentThemeName = "Dark";
                Assert.Equal("Dark", ThemesManager.Theme.Name);
                Assert.Equal(Color.Black.ToArgb(), ThemesManager.Theme.BackColor.ToArgb());
                ThemeResourceManager.CurrentThemeName = "Blue";
                Assert.Equal("Dark", ThemeResourceManager.CurrentThemeName);
            }
            finally
            {
                ThemeResourceManager.CurrentThemeName = before;
            }
        }

        [Fact]
        public void StringsManagerFindsKeyInLanguageFile()
        {
            StringsManager.SetCurrentLanguage("en-US");
            Assert.Equal("en-US", StringsManager.GetCurrentLanguage());
            Assert.Equal("Setpoint", StringsManager.GetString("ATC_Task_Setpoint"));
        }
    }
}
