/*
 * Restores the device to factory defaults by resetting settings, deleting known configuration
 * files and folders under the profiles directory, and clearing wireless pairings. A single entry
 * point picks a role from the supplied password, and that role is passed to the settings, task,
 * application and Bluetooth resets. The steps run in a fixed order, each guarded so that an
 * exception in one step does not stop the later steps. Only the Bluetooth step logs its outcome;
 * failures elsewhere are dropped without a trace.
 */
namespace ALVENEX.UI.Setup
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using ALVENEX.Apps.AppBase;
    using ALVENEX.BTLE;
    using ALVENEX.Core;
    using ALVENEX.Core.Settings;
    using ALVENEX.Diagnosis;
    using ALVENEX.Documenting;
    using ALVENEX.Wlan;
    using ALVENEX.Wlan.WIFI.Lrd;
    using SelreFen.Application.Core;
    using SelreFen.IO.Log;
    using SelreFen.SensorLib.DataAccess;

    public static class FactoryRestore
    {
        /// <summary>
        /// Runs the whole restore in order: settings and tasks, then manufactory-only data, then
        /// files and per-application restores, then WLAN, then Bluetooth.
        /// </summary>
        public static void Reset(string password)
        {
            string profileFile;
            string configFile;
            string applicationFile;
            string taskFile;
            string instrumentPath;
            string testPath;
            // An empty or null password ends the method before anything is touched.
            if (string.IsNullOrEmpty(password))
            {
                return;
            }
            // The first two roots are used exactly as given; the application and task roots append
            // a subfolder to the profiles path.
            string profilesPath = string.Format("{0}", FilePath.Profiles);
            string configPath = string.Format("{0}", FilePath.Profiles_Config);
            string applicationsPath = string.Format(@"{0}\Applications", FilePath.Profiles);
            string taskPath = string.Format(@"{0}\task", FilePath.Profiles);
            List<string> profileFiles = new List<string>();
            List<string> configFiles = new List<string>();
            List<string> applicationFiles = new List<string>();
            List<string> taskFiles = new List<string>();
            profileFiles.Add("ScaleMinMaxProfile.config");
            configFiles.Add("Electricity.config");
            configFiles.Add("Electricity_A.config");
            configFiles.Add("Electricity_B.config");
            configFiles.Add("LinkSettings.config");
            configFiles.Add("Electricity_Stability.config");
            configFiles.Add("WLAN.config");
            configFiles.Add("app.Config");
            configFiles.Add("Controller.config");
            configFiles.Add("ControlSettings.config");
            configFiles.Add("RemoteUpdateSettings.config");
            configFiles.Add("RTDDataFilter.config");
            configFiles.Add("SystemSettings.config");
            applicationFiles.Add("ThermalSettings.config");
            applicationFiles.Add("SwitchTestSettings.config");
            // Entries may hold a subfolder, so StepTest\StepTest.config resolves to the profiles
            // path followed by \Applications\StepTest\StepTest.config.
            applicationFiles.Add(@"StepTest\StepTest.config");
            applicationFiles.Add(@"Snapshot\Snapshot.config");
            taskFiles.Add("DocumentSettings.json");
            taskFiles.Add("InstrumentSearchCondition.config");
            taskFiles.Add("ResultSearchCondition.config");
            taskFiles.Add("ResultSearchProfile.config");
            taskFiles.Add("TaskSearchCondition.config");
            // Only an exact match with the manufacturer password yields Manufactory; every other
            // non-empty password yields Super.
            Roles roles = password.Equals(AuthorityManager.FacturerAdminPassword) ? Roles.Manufactory : Roles.Super;
            // If the settings restore throws, the task reset in the same block is skipped.
            try
            {
                SystemSettings.FactoryRestore(roles);
                TaskManager.FactoryReset(roles);
            }
            catch
            {
            }
            // Sensor table and self-test log are cleared for the Manufactory role only.
            if (roles == Roles.Manufactory)
            {
                try
                {
                    TableUUTSensor.FactoryReset();
                    SelfTestManager.FactoryClearLog();
                }
                catch
                {
                }
            }
            // All deletions and application restores share one try block, so the first exception
            // skips every remaining file, folder and application.
            try
            {
                foreach (string fileName in profileFiles)
                {
                    profileFile = string.Format(@"{0}\{1}", profilesPath, fileName);
                    // Each file is checked before deleting, so files already gone do not raise an
                    // exception.
                    if (File.Exists(profileFile))
                    {
                        File.Delete(profileFile);
                    }
                }
                foreach (string fileName in configFiles)
                {
                    configFile = string.Format(@"{0}\{1}", configPath, fileName);
                    if (File.Exists(configFile))
                    {
                        File.Delete(configFile);
                    }
                }
                foreach (string fileName in applicationFiles)
                {
                    applicationFile = string.Format(@"{0}\{1}", applicationsPath, fileName);
                    if (File.Exists(applicationFile))
                    {
                        File.Delete(applicationFile);
                    }
                }
                foreach (string fileName in taskFiles)
                {
                    taskFile = string.Format(@"{0}\{1}", taskPath, fileName);
                    if (File.Exists(taskFile))
                    {
                        File.Delete(taskFile);
                    }
                }
                // The instrument and test folders are removed with all their contents, while other
                // entries in the task folder stay apart from the listed files.
                instrumentPath = string.Format(@"{0}\task\instrument", FilePath.Profiles);
                if (Directory.Exists(instrumentPath))
                {
                    Directory.Delete(instrumentPath, true);
                }
                testPath = string.Format(@"{0}\task\test", FilePath.Profiles);
                if (Directory.Exists(testPath))
                {
                    Directory.Delete(testPath, true);
                }
                // Applications restore after their files are deleted, each receiving the same
                // role.
                foreach (IApplication application in Applications.Apps)
                {
                    application.FactoryRestore(roles);
                }
            }
            catch
            {
            }
            // Access points are cleared for every role, in a separate block so a WLAN failure does
            // not affect the Bluetooth step.
            try
            {
                WLAN.Entity.ClearAllAccessPoints();
            }
            catch
            {
            }
            // The success message is written only after the clear returns; on failure the role and
            // exception message are logged instead.
            try
            {
                BLE.Entity.ClearRegistryInfo(roles);
                LogHelper.WriteInfo(typeof(FactoryRestore), string.Format("BTLE.BLE.Entity.ClearRegistryInfo(role) , role = {0}", roles.ToString()));
            }
            catch (Exception exception)
            {
                LogHelper.WriteInfo(typeof(FactoryRestore), string.Format("BTLE.BLE.Entity.ClearRegistryInfo(role) failed,role = {0}", roles.ToString()));
                LogHelper.WriteInfo(typeof(FactoryRestore), exception.Message);
            }
        }
    }
}
