/*
 * Drives the controller board's firmware update and reads version tags out of firmware image
 * files. PowerOff and PowerOn toggle a GPIO line, and Reboot chains them with fixed delays. Update
 * hands the file to a CstV3Loader_Controller and shows progress on the splash screen.
 * UpdateByCommand sends command 999 over COM3, reopens the port, runs IWare.LoadFirmware on a
 * background thread and waits on its LoadEvent. The static HWVersion, FWVersion and Message fields
 * are shared state: UpdateInfo fills the versions from its arguments, UpdateByCommand writes
 * Message when the load fails or throws, and HasError reads it.
 */
using System;
using System.IO.Ports;
using App.Updater.Ware;
using SelreFen.Comm.Core;
using System.Threading;

using SelreFen.Comm.Dispatcher;
using SelreFen.Protocols.CppiV3;
using ALVENEX.Core.Module;
using ALVENEX.Resources;
using SelreFen.Application.Core;
using iVersion = SelreFen.Application.Core.iVersion;

namespace App.Updater
{
    class Controller
    {
        #region Properties
        /// <summary>
        /// Filled from the ControllerHWVersion and ControllerFWVersion arguments by the UpdateInfo
        /// constructor; nothing in this class reads them back.
        /// </summary>
        public static iVersion HWVersion = new iVersion();
        public static iVersion FWVersion = new iVersion();
        #endregion

        #region Members
        /// <summary>
        /// Shared error slot written by UpdateByCommand; ErrorMessage is a struct, so assigning
        /// ware.Message copies the loader's code and text into it.
        /// </summary>
        public static ErrorMessage Message = new ErrorMessage();
        #endregion

        #region Methods
        /// <summary>
        /// True when the stored code is non-zero; 0, the default of a fresh ErrorMessage, counts as
        /// no error.
        /// </summary>
        public static bool HasError
        {
            get
            {
                return (Message.ErrorCode != 0);
            }
        }

        /// <summary>
        /// Drives the controller power pin high, then switches it to output mode; &amp;&amp; skips
        /// the mode call when setting the level fails, and the result is true only if both calls
        /// succeed.
        /// </summary>
        public static bool PowerOff()
        {
            return SelreFen.OS.Platform.GPIO.SetLevel(ALVENEX.Core.Gpios.GPIO_Controller_Power, SelreFen.OS.Platform.GPIOLevel.HIGH)
                && SelreFen.OS.Platform.GPIO.SetIOMode(ALVENEX.Core.Gpios.GPIO_Controller_Power, SelreFen.OS.Platform.GPIOMode.OUTPUT);
        }

        /// <summary>
        /// Same two steps as PowerOff, with the pin driven low.
        /// </summary>
        public static bool PowerOn()
        {
            return SelreFen.OS.Platform.GPIO.SetLevel(ALVENEX.Core.Gpios.GPIO_Controller_Power, SelreFen.OS.Platform.GPIOLevel.LOW)
                && SelreFen.OS.Platform.GPIO.SetIOMode(ALVENEX.Core.Gpios.GPIO_Controller_Power, SelreFen.OS.Platform.GPIOMode.OUTPUT);
        }

        /// <summary>
        /// Blocks the caller about 3.5 seconds: 500 ms after PowerOff, then 3000 ms after PowerOn.
        /// The results of the two power calls are not checked, and the method returns true in every
        /// case.
        /// </summary>
        public static bool Reboot()
        {
            PowerOff();
            Thread.Sleep(500);
            PowerOn();
            Thread.Sleep(3000);
            return true;
        }
        /// <summary>
        /// Update with iboard
        /// </summary>
        public static bool Update(string firmwareFileName)
        {
            // A missing file returns false at once, without showing anything on the splash screen
            // or touching Message.
            if (System.IO.File.Exists(firmwareFileName))
            {
                bool success = false;
                // Errors here go into this local value, not the shared Message, so HasError does
                // not reflect a failed Update.
                ErrorMessage msg = new ErrorMessage();
                // Created before the try so that the finally can unsubscribe from it and close it
                // whichever branch ran.
                CstV3Loader v3Loader = new CstV3Loader_Controller();
                try
                {
                    if (!string.IsNullOrEmpty(firmwareFileName) && System.IO.File.Exists(firmwareFileName))
                    {
                        // Each progress callback redraws the splash text with the current
                        // percentage.
                        v3Loader.OnLoadingProgressChanged += new CstV3Loader.OnLoadingProgressChangedEventHandler(v3Loader_OnLoadingProgressChanged);
                        Splash.Entity.ShowMessage(StringsManager.GetString("AppUpdater_Controller_UpdateMessage"));
                        // A false return from the loader is mapped to code 100 with a fixed text.
                        if (v3Loader.UpgradeFirmware(firmwareFileName, false))
                        {
                            success = true;
                        }
                        else
                        {
                            success = false;
                            msg.ErrorCode = 100;
                            msg.Message = "Controller upgrade firmware error.";
                        }
                    }
                }
                catch (IWareException ex)
                {
                    // Loader exceptions keep their own code; any other exception is recorded as
                    // code 100.
                    msg.ErrorCode = ex.ExceptionCode;
                    msg.Message = ex.Message;
                }
                catch (Exception ex)
                {
                    msg.ErrorCode = 100;
                    msg.Message = ex.Message;
                }
                finally
                {
                    // A new delegate for the same static method compares equal to the one added,
                    // so this removes the subscription even after an exception.
                    v3Loader.OnLoadingProgressChanged -= new CstV3Loader.OnLoadingProgressChangedEventHandler(v3Loader_OnLoadingProgressChanged);
                    v3Loader.Close();
                }
                // Only failures are shown here, using whichever text the failing branch stored.
                if (!success)
                    Splash.Entity.ShowMessage(msg.Message);

                return success;
            }
            return false;
        }

        /// <summary>
        /// Runs the redraw through UIHelper.UIThreadSafe with the splash form. The format puts the
        /// localized message first, then a blank line, then the percent with two decimals: 42.5
        /// shows as the message followed by 42.50%.
        /// </summary>
        private static void v3Loader_OnLoadingProgressChanged(CstV3Loader loader, float percent)
        {
            SelreFen.OS.UIHelper.UIThreadSafe(Splash.Entity,
                delegate()
                {
                    string strMsg = StringsManager.GetString("AppUpdater_Controller_UpdateMessage");
                    Splash.Entity.ShowMessage(string.Format("{1}\r\n\r\n{0:F2}%", percent, strMsg));
                }
            );
        }
        /// <summary>
        /// Update with command '999'
        /// </summary>
        public static bool UpdateByCommand(string fileName)
        {
            // Missing file: returns false with no message shown and Message unchanged.
            if (System.IO.File.Exists(fileName))
            {
                Splash.Entity.ShowMessage(StringsManager.GetString("AppUpdater_Controller_UpdateMessage"));
                // First connection, used only for the CppiV3 command: COM3 at 115200 baud, no
                // parity, 8 data bits, two stop bits.
                IWare ware = new IWare("COM3", 115200, Parity.None, 8, StopBits.Two);
                Log.WriteLine("Controller", "IWare Created.");
                try
                {
                    ///
                    /// Send 999
                    /// 
                    bool success = false;
                    Log.WriteLine("Controller", "COM3 Openning...");
                    ware.Open();
                    Log.WriteLine("Controller", "COM3 Opened " + ware.IsOpen.ToString());
                    // The dispatcher wraps this port's client so that Execute can send a telegram
                    // and return the reply.
                    ware.Dispatcher = new CppiV3Dispatcher(ware.Client);
                    // 0x03e7 equals 999; only an OK reply lets the update go on.
                    CppiV3Telegram telegram = ware.Dispatcher.Execute(CppiV3Commands.ProduceTelegram(0x03e7)) as CppiV3Telegram;
                    if (telegram.IsOK())
                    {
                        Log.WriteLine("Controller", "Command 999 Success, Start to load firmware.");
                    }
                    else
                    {
                        Log.WriteLine("Controller", "Command 999 Failed, Abort update.");
                        // This early return closes COM3 and does not set Message.
                        ware.Close();
                        return false;
                    }
                    ///
                    /// Close port
                    /// 
                    ware.DiscardInBuffer();
                    ware.DiscardOutBuffer();
                    ware.Close();
                    Log.WriteLine("Controller", "COM Cloased");
                    ///
                    /// Open port
                    /// 
                    
                    ware = new IWare("COM3", 115200, Parity.None, 8, StopBits.Two);
                    Log.WriteLine("Controller", "COM3 Openning again...");
                    ware.Open();
                    
                    Log.WriteLine("Controller", "COM3 Opened " + ware.IsOpen.ToString());
                    // One-second pause after reopening, before the loader thread starts.
                    Thread.Sleep(1000);
                    // Preset to true; the loader thread assigns LoadFirmware's result to this
                    // captured variable.
                    success = true;
                    //Start update
                    ThreadStart loaderThread = delegate()
                           {
                               Log.WriteLine("Controller", "LoadFirmware Start.");
                               // The false argument skips the Update/! handshake inside
                               // LoadFirmware, so the exchange starts directly with the ? query.
                               success = ware.LoadFirmware(fileName, false);
                               Log.WriteLine("Controller", "LoadFirmware Completed.");
                           };
                    // As a background thread it does not keep the process alive if the foreground
                    // threads end.
                    new Thread(loaderThread) { IsBackground = true }.Start();

                    //Handshake
                    ware.DiscardOutBuffer();
                    ware.DiscardInBuffer();
                    System.Threading.Thread.Sleep(200);

                    // Blocks until LoadFirmware sets LoadEvent, which happens after its finally
                    // has closed the port, on success and on caught failures alike; WaitOne here
                    // has no timeout.
                    ware.LoadEvent.WaitOne();
                    System.Threading.Thread.Sleep(100);
                    // LoadFirmware closes the port itself, and the IsOpen check avoids a second
                    // Close.
                    if (ware.IsOpen)
                        ware.Close();
                    if (!success)
                    {
                        // Copies the loader's code and text into the shared Message so that
                        // HasError reports the failure.
                        Message = ware.Message;
                        Splash.Entity.ShowMessage(ware.Message.Message);
                    }
                    return success;
                }
                catch (Exception ex)
                {
                    // An exception in the command or reopen steps is recorded as code 100 with its
                    // text, logged with its stack trace, and shown on the splash screen.
                    Message.ErrorCode = 100;
                    Message.Message = ex.Message;
                    Log.WriteLine("Controller", ex.Message);
                    Log.WriteLine("Controller StackTrace", ex.StackTrace);
                    // ware is either the first or the second connection here, depending on where
                    // the exception was thrown.
                    if (ware.IsOpen)
                        ware.Close();
                    Splash.Entity.ShowMessage(ex.Message);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Scans the whole file as ASCII for a hardware tag such as "ALVENEX-CC  V01.02_03". Returns an
        /// empty version when nothing matches. appName is not used.
        /// </summary>
        public static iVersion GetLocalHardwareVersion(string fileName, string appName)
        {
            iVersion version = new iVersion();
            // FileShare.ReadWrite lets the file be opened while another handle has it open for
            // writing; File.Open throws if the file does not exist.
            System.IO.FileStream fs = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            fs.Close();
            // ASCII decoding turns every byte above 0x7F into '?', which leaves the plain-text tag
            // intact for matching.
            string strRead = System.Text.Encoding.ASCII.GetString(buffer, 0, buffer.Length);

            //Ver
            string matchPattern = "ALVENEX-[CTLH]C\\s+V\\d{2}.\\d{2}(_\\d{2}){0,6}";

            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(matchPattern);
            
            // Only the first match in the file is used.
            System.Text.RegularExpressions.Match match = reg.Match(strRead);
            if (match.Success)
            {
                // The version text is the whole matched tag, prefix included.
                version.Text = match.Value;
            }

            return version;
        }

        public static iVersion GetLocalFirmwareVersion(string fileName, string appName)
        {
            iVersion version = new iVersion();
            // Reads and decodes the file the same way as GetLocalHardwareVersion; appName is not
            // used here either.
            System.IO.FileStream fs = System.IO.File.Open(fileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
            byte[] buffer = new byte[fs.Length];
            fs.Read(buffer, 0, buffer.Length);
            fs.Close();
            string strRead = System.Text.Encoding.ASCII.GetString(buffer, 0, buffer.Length);

            // ALVENEX-xy(MIC, Coin, ACC-Coin) V01.37.01.25(/Checksum)
            string versionPattern = "ALVENEX-[CTLH]C\\s+V\\d{2}\\.\\d{2}\\.\\d{2}\\.\\d{2,}";
            
            System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex(versionPattern);
            System.Text.RegularExpressions.Match match = reg.Match(strRead);
            if (match.Success)
            {
                // An unmatched file leaves the iVersion as it was constructed.
                version.Text = match.Value;
            }
            return version;
        }
        #endregion
    }
}
