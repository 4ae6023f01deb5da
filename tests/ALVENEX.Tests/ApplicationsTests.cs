using System;
using System.IO;
using System.Linq;
using ALVENEX.Apps.AppBase;
using Xunit;

namespace ALVENEX.Tests
{
    public class ApplicationsTests : IDisposable
    {
        public void Dispose()
        {
            if (Directory.Exists(Applications.APPLICATIONS_ROOTPATH))
                Directory.Delete(Applications.APPLICATIONS_ROOTPATH, true);
        }

        [Fact]
        public void LoadsOnlyTheAppDllsApplicationsSettingMakesVisible()
        {
            // The app DLLs as the build puts them beside the program.
            string built = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../012_ALVENEX/bin/Debug/Applications"));
            Directory.CreateDirectory(Applications.APPLICATIONS_ROOTPATH);
            File.Copy(Path.Combine(built, "ALVENEX.Apps.Dehumidification.dll"), Path.Combine(Applications.APPLICATIONS_ROOTPATH, "ALVENEX.Apps.Dehumidification.dll"));
            string setting = Applications.APPLICATIONS_ROOTPATH + "\\Applications.setting";

            File.WriteAllText(setting, "[ALVENEX.Apps.Dehumidification]\nVisible=true\nIndex=5\n");
            IApplication app = Applications.LoadApps().Single();
            Assert.Equal("ALVENEX.Apps.Dehumidification", app.GetType().Assembly.GetName().Name);
            Assert.Equal(5, app.Index);

            File.WriteAllText(setting, "[ALVENEX.Apps.Dehumidification]\nVisible=false\n");
            Assert.Empty(Applications.LoadApps());
        }
    }
}
