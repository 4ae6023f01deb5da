/*
 * Starts the instrument application in stages and ends it. InitializeSystem installs the exit
 * handler and brings up GPIO, the real-time clock, controller and electric power, the backlight,
 * sound and time-zone settings. InitializeApplication loads the RTD and sensor tables, links the
 * electric module to the controller and starts both module initializers. A one-shot 3 s timer then
 * runs InitializePeripheric on a pool thread, which starts diagnosis, power management, SCPI
 * commands, communication clients, the cloud link, auto update, live data logging and the
 * diagnosis-input watcher. ExitApplication stops the communication and clock threads before it
 * ends the process.
 */
using System;
using System.Threading;
using System.Windows.Forms;

using ALVENEX.Apps.AppBase;
using ALVENEX.Communication.Comm;
using ALVENEX.Core;
using ALVENEX.Core.Module;
using ALVENEX.Core.Platform;
using ALVENEX.Core.Power;
using ALVENEX.Core.Settings;
using ALVENEX.Diagnosis;
using ALVENEX.LiveDataLog;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.Resources;
using ALVENEX.SCPI;
using ALVENEX.UI;
using ALVENEX.UI.Components;
using ALVENEX.UI.HART;
using ALVENEX.UI.Setup.Service.Update;
using ALVENEX.Windows;

using SelreFen.Application.Core;
using SelreFen.OS;
using SelreFen.OS.Platform;

namespace ALVENEX
{
    public class ALVENEXApplication
    {
        public static void InitializeSystem()
        {
            // Registered first, so exit requests go through ExitApplication, which stops the
            // worker threads before the process is killed.
            ApplicationEx.ExitFunc = ExitApplication;
            // A failed GPIO start only shows a warning; startup continues either way.
            if (!GPIO.Initialize(new AM335xGPIO()))
            {
                IMessageBox.Show(StringsManager.GetString("ATC_Msg_GPIOInitializeFailed"), "ALVENEX", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            // The system clock reads and writes time through the I2RTC accessors passed in here,
            // and ExitThreads stops it again on exit.
            SystemClock.InitializeSystemTime(I2RTC.GetSysTime, I2RTC.SetSysTime);
            Controller.PowerOn();
            Electricity.PowerOn();

            BackLight.SetBackLightPercent(SystemSettings.Brightness);
            Core.Sound.Initialize();
            // Prompt and touch feedback from Utils goes through the sound module, which is
            // initialized just above.
            Utils.PromptAction = Core.Sound.Prompt;
            Utils.TouchingAction = Core.Sound.Touch;
            DateTimeEx.Profile = SystemSettings.Profile;
            TimeZoneEx.Initialize(SystemSettings.Profile, true);
        }

        private static System.Threading.Timer periphericInitTimer = null;
        public static void InitializeApplication()
        {
            DateTimeEx.Profile = SystemSettings.Profile;
            InitializeRTDs();
            SensorInfosMgr.InitializeSensorLib();
            // Both hooks are set before the initializers start: when switching, the electric
            // module asks the controller for temperatures, and enable changes are reported to the
            // external reference channel.
            Electricity.GetTemperatureValuesForSwitch = Controller.GetTemperatureValueForSwitch;
            Electricity.EnabledChanged = ExternalReferenceChannel.OnElectricityEnabledChanged;

            Controller.StartInitializer();
            Electricity.StartInitializer(ALVENEXHost.ElectricEnable);
            // A period of 0 makes the timer fire once, 3000 ms from now, on a thread-pool thread,
            // so peripheral startup runs off the calling thread and alongside
            // Applications.StartInitializer. The static field keeps the timer referenced until it
            // fires.
            periphericInitTimer = new System.Threading.Timer(InitializePeripheric, null, 3000, 0);
            Applications.StartInitializer(3000);
        }

        private static void InitializePeripheric(object state)
        {
            SelfTestManager.InitialRunningDiagnosis((int)Controller.Entity.ControllerType);
            // The screen saver executable sits in the startup folder; for example, a StartupPath
            // of \App gives \App\ScreenSaver.exe.
            string screenSaverPath = string.Format("{0}\\ScreenSaver.exe", Utility.StartupPath);
            // The saver shows the controller pane's value: the block temperature and its unit.
            PowerManager.GetScreenSaverText = () => Controller.IsControllerInitializedOk ? Controller.Entity.IntRefTemperatureText + " " + Controller.Entity.UnitName : "------";
            PowerManager.Initialize(screenSaverPath);
            ALVENEX.SCPI.SCPICommand.InitialApplicationCommands();
            ALVENEX.Communication.SCPI.SCPICommand.InitialSystemCommands();
            CommClients.CommClientsInitialize();
            // Blocks this timer thread for 4 s after the communication clients start and before
            // the cloud link is checked.
            Thread.Sleep(4000);

            // The cloud client is enabled only when the saved link profile is marked as linked to
            // the server.
            if (ALVENEX.CloudClient.LinkToServer.LinkProfile.LinkedToServer)
            {
                ALVENEX.CloudClient.LinkToServer.ClientWrapper.Enable();
            }

            // Auto update runs on its own background thread, so it does not hold up the rest of
            // this startup or keep the process alive.
            Thread thread = new Thread(ALVENEX.RemoteUpdater.RemoteUpdate.AutoUpdate);
            thread.IsBackground = true;
            thread.Start();

            LiveDataLogger.Initialize(Core.FilePath.LiveDataLogFilePath);
            Thread.Sleep(2000);
            // Main-board power-on diagnosis runs after a further 2 s pause, and the
            // diagnosis-input watcher starts last.
            MainBoardPowerOnDiagnosis.PowerOnDiagnosis();
            StartBackdoor();
        }

        private static void InitializeRTDs()
        {
            int count = SelreFen.Formulae.Temperature.RTDS.RTD.InitializeUserRTDList(new SelreFen.Formulae.Temperature.RTDS.RTD[] {
                        SelreFen.Formulae.Temperature.RTDS.RTD.RTD_R400,
                        SelreFen.Formulae.Temperature.RTDS.RTD.RTD_R4k,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Pt100_385,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Pt10_385,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Pt50_385,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Pt200_385,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Pt400_385,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Pt500_385,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Pt1000_385,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Pt25_385,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Pt100_3916,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Pt100_3926,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Pt100_3910,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Pt100_100П,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Cu100_428,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Cu50_428,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Cu100_100M,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Cu100_426, 
                        SelreFen.Formulae.Temperature.RTDS.RTD.Cu50_426,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Cu10_427,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Ni100_617,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Ni100_618,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Ni120_672,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Ni1000,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Ni1000_617,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Pt50П_391,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Pt500_391,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Cu50M_426,
                        SelreFen.Formulae.Temperature.RTDS.RTD.Cu50M_428
            });
        }

        /// <summary>
        /// If bShowExplorer is true, the shell is restarted before exit. When ExplorerShowable is
        /// off, any running explorer.exe is killed and the flag is turned on for the new instance,
        /// then restored to its earlier value once the shell is started. The task bar and cursor
        /// are then shown. Either way the method ends by killing its own process.
        /// </summary>
        private static bool ExitApplication(bool bShowExplorer)
        {
            ExitThreads();
            bool explorerShowable = PlatformHelper.ExplorerShowable;
            if (bShowExplorer)
            {
                if (!explorerShowable)
                {
                    if (CEProcess.IsRunning("explorer.exe", out IntPtr prcHandle))
                    {
                        CEProcess.Kill(prcHandle);
                    }
                    PlatformHelper.ExplorerShowable = true;
                }
                System.Diagnostics.Process.Start("explorer.exe", "");
                System.Threading.Thread.Sleep(500);
                PlatformHelper.ExplorerShowable = explorerShowable;
                Native.ShowTaskBar();
                Windows.Forms.CursorEx.Show();
            }
            // Waits 500 ms before the current process is killed.
            System.Threading.Thread.Sleep(500);
            System.Diagnostics.Process.GetCurrentProcess().Kill();
            return true;
        }

        private static void ExitThreads()
        {
            CommClients.ExitThread();
            SystemClock.Stop();
        }

        #region 后门
        /// <summary>
        /// Thread that polls the diagnosis input; it is null until StartBackdoor starts it and
        /// again after StopBackdoor.
        /// </summary>
        static System.Threading.Thread tBackdoorRunning = null;
        public static void StartBackdoor()
        {
            // The watcher thread starts only when EnableGPIO3_17(true) returns true; otherwise
            // nothing runs.
            if (ALVENEX.Core.Utils.MemRawUtil.EnableGPIO3_17(true))
            {
                tBackdoorRunning = new Thread(OnBackdoorRunning);
                tBackdoorRunning.Start();
            }
        }

        public static void StopBackdoor()
        {
            try
            {
                // Any exception from Abort is swallowed and the field is cleared in every case, so
                // StopBackdoor can be called repeatedly or before a start.
                if (null != tBackdoorRunning)
                    tBackdoorRunning.Abort();
            }
            catch { }
            finally
            {
                tBackdoorRunning = null;
            }
        }

        /// <summary>
        /// Polls the diagnosis input, which counts as pressed when low. State 0 waits for a low
        /// level and stores the tick count. In state 1, a level still low after 5000 ms opens the
        /// factory RunInfoForm; a high level returns to state 0. Polling is every 200 ms while
        /// pressed and every 1000 ms otherwise, so a press can take up to about 1 s to be noticed.
        /// </summary>
        private static void OnBackdoorRunning()
        {
            GPIO.SetIOMode(Gpios.GPIO_B_Diagnosis, GPIOMode.IN);
            bool isTriggered = false;
            bool isPressed = false;
            int triggleState = 0;
            int triggeredTime = 0;
            while (true)
            {
                isTriggered = GPIO.GetLevel(Gpios.GPIO_B_Diagnosis) == GPIOLevel.LOW;
                switch (triggleState)
                {
                    case 0:
                        {
                            if (isTriggered)
                            {
                                triggleState = 1;
                                isPressed = true;
                                triggeredTime = System.Environment.TickCount;
                            }
                        }
                        break;
                    case 1:
                        {
                            if (isTriggered)
                            {
                                // Plain int subtraction of TickCount values still gives the right
                                // elapsed time when the counter wraps.
                                if (System.Environment.TickCount - triggeredTime >= 5000)
                                {
                                    // ShowDialog blocks this loop until the form closes. The timer
                                    // restarts afterwards, so an input still held needs another 5
                                    // s before the form opens again.
                                    using (RunInfoForm form = new RunInfoForm(CalibrationRole.Factory))
                                    {
                                        form.ShowDialog();
                                    }
                                    triggeredTime = System.Environment.TickCount;
                                }
                            }
                            else
                            {
                                triggleState = 0;
                                isPressed = false;
                            }
                        }
                        break;
                }
                System.Threading.Thread.Sleep(isPressed ? 200 : 1000);
            }
        }
        #endregion
        /// <summary>
        /// Shows the date/time setup form modally, with true as its first argument and isOk passed
        /// through, and disposes it after it closes.
        /// </summary>
        public static void FirstStartUp(bool isOk)//测试功能 首次开机弹出
        {
            ALVENEX.UI.Setup.DateTimeForm form = new ALVENEX.UI.Setup.DateTimeForm(true, isOk);
            form.ShowDialog();
            form.Dispose();
        }
    }
}
