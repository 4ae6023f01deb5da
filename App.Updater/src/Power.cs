using System;
using ALVENEX.Resources;
using App.Updater.Ware;

namespace App.Updater
{
    /// <summary>
    /// Reflashes the power module, which sits behind the controller board (COM3): the controller passes the
    /// loader's traffic through to the module's channel (CstV2Loader_Power).
    /// </summary>
    class Power
    {
        /// <summary>
        /// Pass-through channel of the power module on the controller. The first commit names no channel
        /// number for it, so it is the first one.
        /// </summary>
        public static byte SubAddress = 1;

        public static bool Update(string firmwareFileName)
        {
            if (!System.IO.File.Exists(firmwareFileName))
                return false;

            bool success = false;
            CstV2Loader_Power loader = new CstV2Loader_Power(SubAddress);
            try
            {
                Splash.Entity.ShowMessage(StringsManager.GetString("AppUpdate_UpdateInformation"));
                success = loader.UpgradeFirmware(firmwareFileName, false);
            }
            catch (Exception ex)
            {
                Log.WriteLine("Power", ex.Message);
                Splash.Entity.ShowMessage(ex.Message);
            }
            finally
            {
                loader.Close();
            }
            return success;
        }
    }
}
