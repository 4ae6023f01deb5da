using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using ALVENEX.Resources;
using ALVENEX.Resources.Themes;
using ALVENEX.Windows.Forms;
using Xunit;

namespace ALVENEX.Tests
{
    public class ToolkitTests
    {
        private static readonly object displayLock = new object();

        /// <summary>
        /// Windows Forms needs an X display: without DISPLAY an Xvfb is started for this test run
        /// and ended when the run ends.
        /// </summary>
        internal static void EnsureDisplay()
        {
            lock (displayLock)
            {
                if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
                {
                    return;
                }
                int n = 90 + Process.GetCurrentProcess().Id % 100;
                string script = string.Format("Xvfb :{0} -screen 0 640x480x24 -nolisten tcp & x=$!; while kill -0 {1} 2>/dev/null; do sleep 1; done; kill $x", n, Process.GetCurrentProcess().Id);
                Process.Start(new ProcessStartInfo("sh", "-c \"" + script + "\"") { UseShellExecute = false });
                for (int i = 0; i < 100 && !File.Exists("/tmp/.X11-unix/X" + n); i++)
                {
                    Thread.Sleep(50);
                }
                Environment.SetEnvironmentVariable("DISPLAY", ":" + n);
            }
        }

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

        [Fact]
        public void TextBoxInputKeepsLengthLimitAndOneDecimalPoint()
        {
            EnsureDisplay();
            using (ucTextBox box = new ucTextBox())
            {
                box.BoxStyle = BoxStyle.NumericBox;
                box.Style = TextStyle.Double;
                box.MaxLength = 5;
                box.Text = "0";
                foreach (string key in new string[] { "1", ".", "5", ".", "2", "3", "4" })
                {
                    box.InputChar(key);
                }
                Assert.Equal("1.523", box.Text);
                box.InputChar("Back");
                box.InputChar("+/-");
                Assert.Equal("-1.52", box.Text);
            }
        }
    }
}
