/*
 * Tests the application loader. The first test copies a built app DLL into the applications folder
 * and checks that the settings file decides whether LoadApps returns the app and with which index.
 * The second test clears the controller's finished flag so that the loader has to wait on
 * Controller.OnControllerInitialized, then raises that event once with true and later with false.
 * Both tests change static state and put it back in finally blocks or in Dispose.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ALVENEX.Apps.AppBase;
using ALVENEX.Module.Controller;
using Xunit;

namespace ALVENEX.Tests
{
    public class ApplicationsTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test and calls Dispose after it, so the applications
        /// folder and the files copied into it are deleted even when an assertion failed.
        /// </summary>
        public void Dispose()
        {
            if (Directory.Exists(Applications.APPLICATIONS_ROOTPATH))
                Directory.Delete(Applications.APPLICATIONS_ROOTPATH, true);
        }

        [Fact]
        public void LoadsOnlyTheAppDllsApplicationsSettingMakesVisible()
        {
            // The app DLLs as the build puts them beside the program.
            string built = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../ALVENEX/bin/Debug/Applications"));
            Directory.CreateDirectory(Applications.APPLICATIONS_ROOTPATH);
            File.Copy(Path.Combine(built, "ALVENEX.Apps.Dehumidification.dll"), Path.Combine(Applications.APPLICATIONS_ROOTPATH, "ALVENEX.Apps.Dehumidification.dll"));
            string setting = Applications.APPLICATIONS_ROOTPATH + "\\Applications.setting";

            // The setting file is written twice in this test. The second write, with
            // Visible=false, must make LoadApps return nothing, so this test only passes if every
            // call to LoadApps reads the file again.
            File.WriteAllText(setting, "[ALVENEX.Apps.Dehumidification]\nVisible=true\nIndex=5\n");
            // Single throws unless LoadApps returns exactly one app.
            IApplication app = Applications.LoadApps().Single();
            Assert.Equal("ALVENEX.Apps.Dehumidification", app.GetType().Assembly.GetName().Name);
            Assert.Equal(5, app.Index);

            File.WriteAllText(setting, "[ALVENEX.Apps.Dehumidification]\nVisible=false\n");
            Assert.Empty(Applications.LoadApps());
        }

        [Fact]
        public void LoaderThatWaitedForTheControllerLetsItReportAgainLater()
        {
            // The controller finishes after the loader's delay, and later reports again as when its board is lost.
            bool finished = Controller.IsControllerInitializeFinished;
            // The old value is saved so that the finally block can restore it. It is set to false
            // so that StartInitializer cannot load at once and has to subscribe to the
            // controller's event.
            Controller.IsControllerInitializeFinished = false;
            using (ManualResetEvent loaded = new ManualResetEvent(false))
            {
                Applications.OnApplicationsLoadFinished = apps => loaded.Set();
                try
                {
                    Applications.StartInitializer(0);
                    // The test goes on only after a handler declared in Applications has
                    // subscribed, waiting up to 5000 ms. Without that wait, raising the event
                    // below might not reach the loader.
                    Assert.True(ControllerTests.WaitFor(() => Controller.OnControllerInitialized != null
                        && Controller.OnControllerInitialized.GetInvocationList().Any(d => d.Method.DeclaringType == typeof(Applications)), 5000));
                    Controller.IsControllerInitializeFinished = true;
                    Controller.OnControllerInitialized(true);
                    Assert.True(loaded.WaitOne(5000));
                    // The pause gives the loader time to finish after its callback. The later call
                    // with false must then run without throwing. The null check is there because
                    // the handler may already have unsubscribed.
                    Thread.Sleep(500);
                    if (Controller.OnControllerInitialized != null)
                        Controller.OnControllerInitialized(false);
                }
                finally
                {
                    Applications.OnApplicationsLoadFinished = null;
                    Controller.IsControllerInitializeFinished = finished;
                }
            }
        }
    }
}
