/*
 * Powers the electrical measurement board on and off through its GPIO line, reflashes it, and
 * reads version tags from firmware files. Update subscribes a progress handler, runs the loader's
 * UpgradeFirmware, and records any failure in the static Message. It always unsubscribes and
 * closes the loader afterwards, then logs and shows the recorded message on the splash screen if
 * the run failed. The version getters pass the file to CstV2Loader.GetVersion with that class's
 * hardware or firmware pattern.
 */
using System;
using ALVENEX.Resources;
using App.Updater.Ware;
using iVersion = SelreFen.Application.Core.iVersion;

namespace App.Updater
{
    /// <summary>
    /// Static entry points for powering and reflashing the electrical measurement board (COM0) with
    /// the CSTLoaderV2 loader, as Controller does for the controller board.
    /// </summary>
    class Electricity
    {
        #region Properties
        /// <summary>
        /// Filled from the launch arguments by UpdateInfo; empty text until then.
        /// </summary>
        public static iVersion HWVersion = new iVersion();
        public static iVersion FWVersion = new iVersion();
        #endregion

        #region Members
        /// <summary>
        /// Holds the last failure of Update; an ErrorCode of 0 means no error has been recorded.
        /// </summary>
        public static ErrorMessage Message = new ErrorMessage();
        #endregion

        #region Methods
        public static bool PowerOff()
        {
            // The level is set before the pin becomes an output. Because of the &&, a failed
            // SetLevel skips SetIOMode and returns false.
            return SelreFen.OS.Platform.GPIO.SetLevel(ALVENEX.Core.Gpios.GPIO_Electricity_Power, SelreFen.OS.Platform.GPIOLevel.HIGH)
                && SelreFen.OS.Platform.GPIO.SetIOMode(ALVENEX.Core.Gpios.GPIO_Electricity_Power, SelreFen.OS.Platform.GPIOMode.OUTPUT);
        }

        public static bool PowerOn()
        {
            // LOW is the level that switches the board on, the reverse of PowerOff.
            return SelreFen.OS.Platform.GPIO.SetLevel(ALVENEX.Core.Gpios.GPIO_Electricity_Power, SelreFen.OS.Platform.GPIOLevel.LOW)
                && SelreFen.OS.Platform.GPIO.SetIOMode(ALVENEX.Core.Gpios.GPIO_Electricity_Power, SelreFen.OS.Platform.GPIOMode.OUTPUT);
        }

        public static bool Update(string firmwareFileName)
        {
            // A missing file returns false without touching the splash screen or Message.
            if (!System.IO.File.Exists(firmwareFileName))
                return false;

            bool success = false;
            CstV2Loader loader = new CstV2Loader_Electricity();
            try
            {
                loader.OnLoadingProgressChanged += new CstV2Loader.OnLoadingProgressChangedEventHandler(loader_OnLoadingProgressChanged);
                Splash.Entity.ShowMessage(StringsManager.GetString("AppUpdate_Electricity"));
                success = loader.UpgradeFirmware(firmwareFileName, false);
                // A plain false from the loader gets the generic code 100.
                if (!success)
                {
                    Message.ErrorCode = 100;
                    Message.Message = "Electricity upgrade firmware error.";
                }
            }
            catch (IWareException ex)
            {
                // Loader errors keep their own exception code instead of 100.
                Message.ErrorCode = ex.ExceptionCode;
                Message.Message = ex.Message;
            }
            catch (Exception ex)
            {
                Message.ErrorCode = 100;
                Message.Message = ex.Message;
            }
            finally
            {
                // This runs on every path, including exceptions, so this loader never raises
                // progress callbacks into a later run.
                loader.OnLoadingProgressChanged -= new CstV2Loader.OnLoadingProgressChangedEventHandler(loader_OnLoadingProgressChanged);
                loader.Close();
            }
            // After a caught exception, success is still false, so the message shown is the one
            // the catch recorded.
            if (!success)
            {
                Log.WriteLine("Electricity", Message.Message);
                Splash.Entity.ShowMessage(Message.Message);
            }
            return success;
        }

        private static void loader_OnLoadingProgressChanged(CstV2Loader loader, float percent)
        {
            SelreFen.OS.UIHelper.UIThreadSafe(Splash.Entity,
                delegate()
                {
                    string strMsg = StringsManager.GetString("AppUpdate_Electricity");
                    // The text comes first, then the percent; for example 42.5 is shown as
                    // "42.50%" under the message.
                    Splash.Entity.ShowMessage(string.Format("{1}\r\n\r\n{0:F2}%", percent, strMsg));
                }
            );
        }

        public static iVersion GetLocalHardwareVersion(string fileName)
        {
            return new iVersion() { Text = CstV2Loader.GetVersion(fileName, CstV2Loader.HARDWARE_REG) };
        }

        public static iVersion GetLocalFirmwareVersion(string fileName)
        {
            return new iVersion() { Text = CstV2Loader.GetVersion(fileName, CstV2Loader.FIRMWARE_REG) };
        }
        #endregion
    }
}
