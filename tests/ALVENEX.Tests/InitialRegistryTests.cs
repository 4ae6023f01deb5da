using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace ALVENEX.Tests
{
    // Tests that start child processes run one at a time.
    [Collection("Child processes")]
    public class InitialRegistryTests
    {
        /// <summary>
        /// App.InitialRegistry "InitialRegistry=FALSE" run as a program on a registry of its own:
        /// explorer.exe is the shell again, Launch40 blank, the Explorer shown.
        /// </summary>
        [Fact]
        public void FalseRestoresTheShell()
        {
            string store = Path.Combine(Path.GetTempPath(), "InitialRegistryTests." + Path.GetRandomFileName());
            Directory.CreateDirectory(Path.Combine(store, "LocalMachine", "init"));
            Directory.CreateDirectory(Path.Combine(store, "LocalMachine", "explorer"));
            string exe = typeof(App.InitialRegistry.RegistryHelper).Assembly.Location;
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\" InitialRegistry=false") { UseShellExecute = false };
            start.EnvironmentVariables["MONO_REGISTRY_PATH"] = store;
            // Mono saves each written key at exit and now and then loses the race with its own timer
            // thread there (about one run in ten); the restore is idempotent, so a lost save is retried.
            for (int attempt = 0; attempt < 3 && !File.Exists(Path.Combine(store, "LocalMachine", "init", "values.xml")); attempt++)
            {
                using (Process p = Process.Start(start))
                {
                    p.WaitForExit();
                }
            }
            Assert.Equal("explorer.exe", Value(store, "init", "Launch50"));
            Assert.Equal("", Value(store, "init", "Launch40"));
            Assert.Equal("1", Value(store, "explorer", "Show"));
            Directory.Delete(store, true);
        }

        static string Value(string store, string key, string name)
        {
            XDocument values = XDocument.Load(Path.Combine(store, "LocalMachine", key, "values.xml"));
            return values.Root.Elements("value").Single(v => (string)v.Attribute("name") == name).Value;
        }
    }
}
