/*
 * Runs the device's start-up sequence and then the main user interface. It hides the cursor, task
 * bar and IM panel, starts logging, restores backed-up data, records the Ethernet adapter's MAC
 * and writes a new backup. It then applies the saved theme and language and shows a splash screen
 * on a second thread while the system initialises. Optional boot-password and authorization-expiry
 * dialogs follow, then application initialisation, a wait for the controller, one-time
 * first-start-up work and a calibration-due check. Last, it creates the main form and runs its
 * message loop on this thread.
 */
using System;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using ALVENEX.Communication;
using ALVENEX.Core;
using ALVENEX.Core.Settings;
using ALVENEX.Marketing.Authoriaztion;
using ALVENEX.Module.Controller;
using ALVENEX.Resources;
using ALVENEX.Resources.Themes;
using ALVENEX.UI;
using ALVENEX.UI.Components;
using ALVENEX.Windows.Forms;
using SelreFen.OS;
using ALVENEX.UI.Setup;
using SelreFen.OS.Net;
using SelreFen.IO;
using SelreFen.IO.Log;

namespace ALVENEX
{
    static class Program
    {
        public const int NOTIFICATION_EVENT_RS232_DETECTED = 9;

        [DllImport("coredll.dll", SetLastError = true)]
        static extern bool CeRunAppAtEvent(string pwszAppName, int lWhichEvent);

        /// <summary>
        /// Stays null until just before the main message loop starts, so the MainForm property
        /// returns null during all of start-up.
        /// </summary>
        static ALVENEX.UI.MainForm mainForm = null;
        public static ALVENEX.UI.MainForm MainForm
        {
            get
            {
                return Program.mainForm;
            }
        }

        [MTAThread]
        static void Main(string[] args)
        {
            CursorEx.Hide();

            Native.HideTaskBar();
            Native.HideIMPanel();

            LogHelper.Start();

            LogHelper.WriteInfo(typeof(Program), String.Format("ALVENEX {0} Program Start!", ALVENEXHost.AppVersion.ToString()));

            ALVENEX.Core.Backup.DataRestore();

            {
                // The cast requires the adapter's entity to be an EthernetClass, or an exception
                // is thrown here, before the theme and language are set.
                PhysicalAddress mac = ((EthernetClass)ALVENEX.Communication.Comm.EthernetAdapter.Entity).PhysicalAddress;
                ALVENEX.Core.Backup.MAC = mac.ToString();
                ALVENEX.Core.Backup.DataBackup();
            }

            ThemeResourceManager.CurrentThemeName = SystemSettings.SelectedThemeName;
            StringsManager.SetCurrentLanguage(Helper.GetCurrentLanguageName());
          

            // The splash runs on its own foreground thread so it stays responsive while
            // initialisation runs here; being non-background, it also keeps the process alive
            // until it closes. It is not modal, so the forms shown here meanwhile take taps; this
            // thread goes on once it is shown (the X11 calls of two threads must not overlap).
            ManualResetEvent startingupShown = new ManualResetEvent(false);
            Thread startingupThread = new Thread(
            delegate()
            {
                StartingUpForm.Entity.Shown += delegate { startingupShown.Set(); };
                System.Windows.Forms.Application.Run(StartingUpForm.Entity);
                // Runs only after the splash's message loop ends, clearing the variable captured
                // from Main.
                startingupThread = null;
            }
            );
            startingupThread.IsBackground = false;
            startingupThread.Start();
            // Waits at most 10 seconds; the result is ignored, so start-up goes on even if the
            // splash never signals.
            startingupShown.WaitOne(10000, false);
            ApplicationEx.InitializeFonts();

            ALVENEXApplication.InitializeSystem();

            // TopMost keeps the password dialog above the splash; ShowDialog blocks until it
            // closes.
            if (ALVENEXHost.BootUpPasswordProtectionEnable)
            {
                using (BootUpPasswordInputForm form = new BootUpPasswordInputForm(ALVENEXHost.BootUpPassword))
                {
                    form.TopMost = true;
                    form.ShowDialog();
                }
            }

            if (AuthorizationExpirationManager.Entity.isNeedPrompt)
            {
                bool isNeedPwd = AuthorizationExpirationManager.Entity.IsNeedPassword;
                using (AuthorizationExpirationForm form = new AuthorizationExpirationForm(isNeedPwd))
                {
                    // Only OK extends the authorization, with the remind date when a password was
                    // required, or else with MinUnauthorized; any other result changes nothing.
                    if (form.ShowDialog() == DialogResult.OK)
                    {
                        if (isNeedPwd)
                            AuthorizationExpirationManager.Entity.AuthorizeRemindDate();
                        else AuthorizationExpirationManager.Entity.AuthorizeSameDate(AuthorizationExpirationManager.Entity.MinUnauthorized);
                    }
                }
                
            }

            ALVENEXApplication.InitializeApplication();

            // Blocks with no timeout until the controller signals that its initialisation has
            // finished.
            Controller.ControllerInitializeFinishedEvent.WaitOne(System.Threading.Timeout.Infinite, false);

            if (SystemSettings.IsFirstStartUp)
            {
                Controller.ControllerInitializeFinishedEvent.WaitOne(System.Threading.Timeout.Infinite, false);

                ALVENEXApplication.FirstStartUp(Controller.IsControllerInitializedOk);

                // Cleared only after FirstStartUp returns, so first-start-up work runs once.
                SystemSettings.IsFirstStartUp = false;
            }

            if (ATCCalibration.CalDueDateEnable)
            {
                try
                {
                    // A due date at or before the current UTC time raises the reminder; the empty
                    // catch keeps any failure here from stopping start-up.
                    if (ATCCalibration.CalDueDate <= System.DateTime.UtcNow)
                        IMessageBox.Show(StringsManager.GetString("ATC_CalDueDate_Reminder"),
                            StringsManager.GetString("ATC_CalDueDate"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error, true);
                }
                catch
                {

                }
            }

            System.Threading.Thread.Sleep(2000);

            mainForm = new MainForm();
            // Blocks until the main form closes, after which Main returns.
            System.Windows.Forms.Application.Run(mainForm);


        }
    }
}
