/*
 * Checks the language-file loader against a temporary folder written just for the test. Each test
 * gets its own object, so each run gets a fresh GUID-named folder, and Dispose deletes it with its
 * contents.
 */
using System;
using System.IO;
using SelreFen.Resources.Strings;
using Xunit;

namespace ALVENEX.Tests
{
    public class StringResourceTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "lang-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void ReadsTheCurrentLanguageFile()
        {
            Directory.CreateDirectory(folder);
            // The file holds a comment line, spaces around "=", escaped \n and \\ sequences, and
            // ATC_SetPoint twice; the later "Setpoint" is the one expected to win.
            File.WriteAllText(Path.Combine(folder, "en-US.txt"), "# English\nATC_SetPoint = Set point\nMsg=Line one\\nValue {0}\\\\x\nATC_SetPoint=Setpoint\n");
            // The manager is given the folder as a file URI, not as a plain path.
            StringResourceManager manager = new StringResourceManager(new Uri(folder).AbsoluteUri);
            // Before any language is set there is no current resource, and GetString falls back to
            // returning the key itself.
            Assert.Null(manager.CurrentStringResource);
            Assert.Equal("ATC_SetPoint", manager.GetString("ATC_SetPoint"));

            manager.SetCurrentLanguage("en-US");
            // An unknown language leaves the loaded en-US resource as the current one.
            manager.SetCurrentLanguage("xx-XX");
            Assert.Equal("en-US", manager.CurrentStringResource.LangName);
            Assert.Equal("Setpoint", manager.GetString("ATC_SetPoint"));
            Assert.Equal("Line one\nValue {0}\\x", manager.GetString("Msg"));
            Assert.Equal("Missing_Key", manager.GetString("Missing_Key"));
            Assert.Null(manager.LoadStringResourceInfo("zh-CN"));
        }
    }
}
