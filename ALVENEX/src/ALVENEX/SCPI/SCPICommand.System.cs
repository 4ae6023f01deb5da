/*
 * Implements the instrument's system-level SCPI commands and the helpers they share. Each handler
 * takes one parsed CommandInfo and reads its parameters by position. It replies through
 * ScpiListener.Entity.WriteToOutBuffer, and on failure queues an error with AddMessageToErrorQueue
 * and returns false, so a false result always comes with a queued error. Static fields keep state
 * between commands: the local lock flag, the last started process and its name, the
 * update-in-progress flag, the forward-window flag and the shared value buffer. Later handlers
 * read what earlier ones set. Window work is handed to UIThreadSafe, because a command runs off
 * the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ALVENEX.Apps.AppBase;
using ALVENEX.Core;
using ALVENEX.Core.Platform;
using ALVENEX.Core.Settings;
using ALVENEX.Diagnosis;
using ALVENEX.LiveDataLog;
using ALVENEX.Module.Controller;
using ALVENEX.Module.Electric;
using ALVENEX.UI.Base.Application;
using ALVENEX.UI.Setup;
using ALVENEX.UI.Setup.Service.Update;
using ALVENEX.Wlan.WIFI.Lrd;
using Microsoft.Win32;
using SelreFen.Application.Core;
using SelreFen.Comm.Core;
using SelreFen.CRC;
using SelreFen.IO.Log;
using SelreFen.IO.Profile;
using SelreFen.IO.Zip;
using SelreFen.OS;
using SelreFen.Protocols.SCPI;

namespace ALVENEX.SCPI
{
    /// <summary>
    /// The system commands (date and time, files, trace, programs, forward form, logo, memory,
    /// language, beeper, screen saver, sound, update, reboot) and the helpers the handlers share.
    /// </summary>
    public partial class SCPICommand
    {
        #region shared helpers
        /// <summary>
        /// A dotted IPv4 address, each part 0 to 255.
        /// </summary>
        private const string IpAddressRegex = @"^((25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)\.){3}(25[0-5]|2[0-4]\d|1\d\d|[1-9]?\d)$";

        /// <summary>
        /// Set once InitialApplicationCommands has put the command table in place.
        /// </summary>
        private static bool applicationCommandsInitialed = false;

        /// <summary>
        /// The text between the quotes of a quoted string; any other text as it is.
        /// </summary>
        private static string TrimQuoteStr(string value)
        {
            // Quotes are stripped only when the first and last characters are the same quote mark.
            // "\"a.txt\"" becomes a.txt and "'x'" becomes x, but "\"x'" and a lone quote character
            // come back unchanged. Null also comes back unchanged.
            if (value != null && value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
                return value.Substring(1, value.Length - 2);
            return value;
        }

        /// <summary>
        /// The files matching pattern in folder and all its subfolders.
        /// </summary>
        private static FileInfo[] SearchFiles(string pattern, string folder)
        {
            // The folder's own matches are added first, then each subfolder's matches in the order
            // GetDirectories returns them, depth first.
            List<FileInfo> files = new List<FileInfo>();
            DirectoryInfo dir = new DirectoryInfo(folder);
            // A missing folder gives an empty array rather than an exception, and the recursion
            // relies on this for nothing else because every subfolder it visits came from
            // GetDirectories.
            if (!dir.Exists)
                return files.ToArray();
            files.AddRange(dir.GetFiles(pattern));
            // Each subfolder is searched by the same method, so the pattern applies at every depth
            // and the result holds full FileInfo objects from all levels.
            foreach (DirectoryInfo sub in dir.GetDirectories())
                files.AddRange(SearchFiles(pattern, sub.FullName));
            return files.ToArray();
        }
        #endregion

        /// <summary>
        /// A temperature module's own text commands would go through to it here, before the table.
        /// This instrument holds no such module on its SCPI links (its controller board speaks
        /// Cppi), so every line goes on to the command table.
        /// </summary>
        private static bool ProcessForwardTemperatureModuleCommand(string fullCommandText, IClient client)
        {
            // Returns false for every input, whatever the text or client.
            return false;
        }

        /// <summary>
        /// Only "1" or ON in any letter case count as on. "0", "OFF", "2" and any other text count
        /// as off.
        /// </summary>
        private static bool IsOn(CommandInfo commandInfo, int index)
        {
            string value = commandInfo.ParamInfo[index].Value;
            return value == "1" || value.Equals("ON", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// False both when the command carries fewer parameters than index + 1 and when the
        /// parameter at index is empty. Optional trailing parameters are therefore tested with this
        /// before being read.
        /// </summary>
        private static bool HasParam(CommandInfo commandInfo, int index)
        {
            return commandInfo.ParamInfo.Length > index && !string.IsNullOrEmpty(commandInfo.ParamInfo[index].Value);
        }

        private static int ParamInt(CommandInfo commandInfo, int index)
        {
            // The text is parsed as a double first, so a numeric form such as 3.0 is accepted, and
            // the double is then turned into an int by ScpiListener.DecimalRound. Text that is not
            // a number makes double.Parse throw, and callers catch that to queue a parameter
            // error.
            return ScpiListener.DecimalRound(double.Parse(commandInfo.ParamInfo[index].Value));
        }

        /// <summary>
        /// A reply is sent only when it has text: an empty value goes as "".
        /// </summary>
        private static void WriteText(string value)
        {
            // An empty or null value is sent as the two characters "" so that the reply is never
            // blank. Any other text goes out as it is, unquoted.
            ScpiListener.Entity.WriteToOutBuffer(string.IsNullOrEmpty(value) ? "\"\"" : value);
        }

        /// <summary>
        /// Names as "a","b"; "" for none.
        /// </summary>
        private static void WriteList(IEnumerable<string> names)
        {
            // Each name is wrapped in double quotes and the names are joined by commas, so { a, b
            // } becomes "a","b". An empty sequence joins to an empty string, which WriteText turns
            // into "".
            WriteText(string.Join(",", names.Select(n => string.Format("\"{0}\"", n)).ToArray()));
        }

        #region Date and time
        /// <summary>
        /// Changes only the date part of the clock. The hour, minute and second are taken from the
        /// current time, so the time of day is kept.
        /// </summary>
        private static bool SetSystemDate(CommandInfo commandInfo)
        {
            // The current time is read once, before the parameters are parsed, and the kept hour,
            // minute and second come from that moment.
            DateTimeEx now = DateTimeEx.Now;
            DateTimeEx date;
            try
            {
                // Parameters are year, month and day in that order. A missing parameter (index out
                // of range), text that does not parse, or a combination the DateTimeEx constructor
                // rejects all throw inside this try.
                date = new DateTimeEx(ParamInt(commandInfo, 0), ParamInt(commandInfo, 1), ParamInt(commandInfo, 2), now.Hour, now.Minute, now.Second);
            }
            catch (Exception)
            {
                // All of those throws are reported the same way, as out of range, and the clock is
                // left untouched.
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
            // Only a date that was built reaches the clock, and a failed set is reported as an
            // execution error rather than a range error.
            if (!SystemClock.SetSystemTime(date))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        private static bool GetSystemDate(CommandInfo commandInfo)
        {
            DateTimeEx now = DateTimeEx.Now;
            // Numbers are written without padding, so the reply has one to four digits per part
            // and no leading zeros.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", now.Year, now.Month, now.Day));
            return true;
        }

        /// <summary>
        /// Mirror of SetSystemDate: the date part comes from the current time and only hour, minute
        /// and second come from the parameters.
        /// </summary>
        private static bool SetSystemTime(CommandInfo commandInfo)
        {
            DateTimeEx now = DateTimeEx.Now;
            DateTimeEx time;
            try
            {
                // Parameters are hour, minute and second. A value such as hour 24 or minute 60
                // that makes the constructor throw ends in the catch below.
                time = new DateTimeEx(now.Year, now.Month, now.Day, ParamInt(commandInfo, 0), ParamInt(commandInfo, 1), ParamInt(commandInfo, 2));
            }
            catch (Exception)
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
            if (!SystemClock.SetSystemTime(time))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        private static bool GetSystemTime(CommandInfo commandInfo)
        {
            DateTimeEx now = DateTimeEx.Now;
            // Unpadded, so nine o'clock and five minutes with no seconds goes out as 9,5,0.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2}", now.Hour, now.Minute, now.Second));
            return true;
        }

        /// <summary>
        /// 24-hour clock (1) or 12-hour (0), and the time zone as its index in the time zone list.
        /// </summary>
        private static bool GetSystemTimeFormat(CommandInfo commandInfo)
        {
            // The zone reported is the position of the current system zone in
            // iTimeZoneInfo.TimeZoneInfoList, the same index SetSystemTimeFormat takes, so a reply
            // can be sent back unchanged.
            int zone = iTimeZoneInfo.TimeZoneInfoList.IndexOf(TimeZoneEx.SystemTimeZone);
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", DateTimeEx.Is24HourFormat ? 1 : 0, zone));
            return true;
        }

        /// <summary>
        /// Parameters are the 24-hour flag then the zone index. The zone is checked before anything
        /// is changed, so a bad zone leaves the hour format untouched as well.
        /// </summary>
        private static bool SetSystemTimeFormat(CommandInfo commandInfo)
        {
            int zone;
            try
            {
                // A missing or unparsable zone parameter is an invalid value, while a number
                // outside the list is out of range below; the two cases queue different errors.
                zone = ParamInt(commandInfo, 1);
            }
            catch (Exception)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            // Valid indices run from 0 to Count - 1. With a list of ten zones, 9 is accepted and
            // 10 or -1 is rejected.
            if (zone < 0 || zone >= iTimeZoneInfo.TimeZoneInfoList.Count)
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
            // Only the exact text "1" selects the 24-hour clock. Any other text, ON included,
            // selects the 12-hour clock.
            DateTimeEx.Is24HourFormat = commandInfo.ParamInfo[0].Value == "1";
            // The zone is written and the profile saved only when the chosen zone differs from the
            // current one, so repeating the same command does not rewrite the profile.
            if (TimeZoneEx.SystemTimeZone != iTimeZoneInfo.TimeZoneInfoList[zone])
            {
                TimeZoneEx.SystemTimeZone = iTimeZoneInfo.TimeZoneInfoList[zone];
                TimeZoneEx.SaveProfile();
            }
            return true;
        }
        #endregion

        #region Local lock, beepers, sound, screen saver, stability
        /// <summary>
        /// Remembers the last requested lock so that QueryLocalLockState can answer. It is the
        /// requested state, not a reading of the forms.
        /// </summary>
        private static bool localLocked = false;

        /// <summary>
        /// Locks (or frees) the touch screen: every open window of the program stops taking input.
        /// </summary>
        private static bool LockLocalControl(CommandInfo commandInfo)
        {
            // The flag is stored before the forms are touched, so a query right after this command
            // already reports the new state.
            localLocked = IsOn(commandInfo, 0);
            // The open forms are copied into an array first, so a form opening or closing during
            // the loop cannot change the collection being iterated. Forms opened after this
            // command are not affected by the lock.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
            {
                // The enabled value is copied into a local for the lambda, so the UI thread
                // applies the value of this command even if a later command changes localLocked
                // first.
                bool enabled = !localLocked;
                form.UIThreadSafe(() => form.Enabled = enabled);
            }
            return true;
        }

        private static bool QueryLocalLockState(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(localLocked ? "1" : "0");
            return true;
        }

        private static bool SetAlarmBeeperState(CommandInfo commandInfo)
        {
            SystemSettings.PromptBeepEnable = IsOn(commandInfo, 0);
            return true;
        }

        private static bool SetTouchBeeperState(CommandInfo commandInfo)
        {
            SystemSettings.TouchBeepEnable = IsOn(commandInfo, 0);
            return true;
        }

        /// <summary>
        /// Same ON/1 rule as the other beepers. Turning the over-range beeper off also stops an
        /// over-range alarm that is sounding now; turning it on does not start one.
        /// </summary>
        private static bool SetOverRangeBeeperState(CommandInfo commandInfo)
        {
            SystemSettings.OverRangeBeepEnable = IsOn(commandInfo, 0);
            if (!SystemSettings.OverRangeBeepEnable)
                Sound.StopOverRangeAlarm();
            return true;
        }

        /// <summary>
        /// The wave-out volume in percent of its limit (HostConfiguration.VolumeMax).
        /// </summary>
        private static bool GetSoundVolume(CommandInfo commandInfo)
        {
            // Reads the percent back from Multimedia, so the reply reflects the device and not a
            // value stored by SetSoundVolume.
            ScpiListener.Entity.WriteToOutBuffer(Multimedia.GetWaveOutVolumePercent().ToString());
            return true;
        }

        /// <summary>
        /// The value may carry decimals, such as 37.5, because it is parsed as a float. It must lie
        /// between 0 and 100 inclusive.
        /// </summary>
        private static bool SetSoundVolume(CommandInfo commandInfo)
        {
            float percent;
            try
            {
                percent = float.Parse(commandInfo.ParamInfo[0].Value);
            }
            catch (Exception)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            if (percent < 0 || percent > 100)
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
            // The volume is set first, and the audio register is refreshed only when setting it
            // succeeded, so a failed set leaves the register as it was.
            if (!Multimedia.SetWaveOutVolumePercent(percent))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            Multimedia.RefreshAudioRegister(percent);
            return true;
        }

        /// <summary>
        /// Minutes without input before the screen saver starts; -1 never.
        /// </summary>
        private static bool SetScreenSaverSettings(CommandInfo commandInfo)
        {
            // The parameter is stored as given with int.Parse, so only whole numbers are taken and
            // -1 is stored like any other integer.
            SystemSettings.ScreenSaverTimeroutMinutes = int.Parse(commandInfo.ParamInfo[0].Value);
            return true;
        }

        private static bool GetScreenSaverSettings(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(SystemSettings.ScreenSaverTimeroutMinutes.ToString());
            return true;
        }

        /// <summary>
        /// The stabilization time (minutes) of the electrical temperature channels.
        /// </summary>
        private static bool SetStabilityTime(CommandInfo commandInfo)
        {
            // Minutes as a float, checked against TEMP_MIN_STABILIZATION_TIME and
            // TEMP_MAX_STABILIZATION_TIME with both ends allowed.
            float minutes;
            try
            {
                minutes = float.Parse(commandInfo.ParamInfo[0].Value);
            }
            catch (Exception)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            if (minutes < ElectricityStabilityOptions.TEMP_MIN_STABILIZATION_TIME || minutes > ElectricityStabilityOptions.TEMP_MAX_STABILIZATION_TIME)
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
            // The change is made on the Clone result and passed to ReUpdateStabilizationOptions
            // with true. Validation is finished before this point, so a rejected value never
            // reaches Electricity.
            ElectricityStabilityOptions options = ElectricitySettings.ChannelStabilityOptions.Clone();
            options.StabilizationTime = minutes;
            Electricity.Entity.ReUpdateStabilizationOptions(true, options);
            return true;
        }

        /// <summary>
        /// The stability tolerance of the electrical temperature channels, in the system unit.
        /// </summary>
        private static bool SetStabilityTolerance(CommandInfo commandInfo)
        {
            // The tolerance is given in the instrument's current temperature unit, while the lower
            // limit is held in Celsius.
            double tolerance;
            try
            {
                tolerance = double.Parse(commandInfo.ParamInfo[0].Value);
            }
            catch (Exception)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            ElectricityStabilityOptions options = ElectricitySettings.ChannelStabilityOptions.Clone();
            // The value is placed into the options before the check because
            // StabilityToleranceCelsius, which the check reads, is derived from
            // StabilityTolerance. Checking the raw number would compare values in different units.
            options.StabilityTolerance = tolerance;
            // NaN is tested on its own because every comparison with NaN is false, so NaN would
            // otherwise pass the minimum check.
            if (double.IsNaN(tolerance) || options.StabilityToleranceCelsius < ElectricityStabilityOptions.TEMP_MIN_STABILITY_TOLERANCE)
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
            Electricity.Entity.ReUpdateStabilizationOptions(true, options);
            return true;
        }
        #endregion

        #region WLAN state, system state, version
        /// <summary>
        /// The Wi-Fi adapter whose addresses the WLAN commands read and set.
        /// </summary>
        private static WIFIAdapter wifiAdapter
        {
            // Returns WIFIAdapter.Entity on each read rather than keeping its own reference.
            get { return WIFIAdapter.Entity; }
        }

        private static bool SetWLANState(CommandInfo commandInfo)
        {
            // Every WLAN command is refused while the WLAN feature is off. That flag is the one
            // SetFunctionEnable with index 4 changes.
            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // On opens the WLAN and reports a failed open. Off closes it without checking a
            // result, so turning it off always succeeds here.
            if (IsOn(commandInfo, 0))
            {
                if (!WLAN.Entity.Open())
                {
                    AddMessageToErrorQueue(CustomError.Open_WLAN_Failed, commandInfo);
                    return false;
                }
            }
            else
            {
                WLAN.Entity.Close();
            }
            return true;
        }

        private static bool QueryWLANState(CommandInfo commandInfo)
        {
            if (!ALVENEXHost.WLANEnable)
            {
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                return false;
            }
            // Reports WLAN.Entity.IsOpen, so a failed open leaves the answer at 0.
            ScpiListener.Entity.WriteToOutBuffer(WLAN.Entity.IsOpen ? "1" : "0");
            return true;
        }

        /// <summary>
        /// 1 while the instrument is in its first-start state (the date and time wizard comes at
        /// the next start), 0 once it has been through it.
        /// </summary>
        private static bool QuerySystemState(CommandInfo commandInfo)
        {
            // Reads the stored flag, so the answer changes right after SetSystemState, not at the
            // next start.
            ScpiListener.Entity.WriteToOutBuffer(SystemSettings.IsFirstStartUp ? "1" : "0");
            return true;
        }

        private static bool SetSystemState(CommandInfo commandInfo)
        {
            // Only the exact text "1" sets the first-start state; anything else clears it.
            SystemSettings.IsFirstStartUp = commandInfo.ParamInfo[0].Value == "1";
            return true;
        }

        private static bool GetVersion(CommandInfo commandInfo)
        {
            // With no parameter the application version is reported.
            string item = HasParam(commandInfo, 0) ? commandInfo.ParamInfo[0].Value : "APPLication";
            string version;
            // The item is matched exactly, letter case included, against the long forms listed
            // below. Any other text falls to the default branch and queues Function_Not_Support.
            switch (item)
            {
                case "APPLication":
                    version = ALVENEXHost.AppVersion.ToString();
                    break;
                case "OS:FIRMware":
                    // Registry.GetValue returns the default "" when the value is missing and null
                    // when the key is missing. Convert.ToString turns null into an empty string,
                    // so both cases end as "" through WriteText.
                    version = Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\Ident", "KernelVersion", ""));
                    break;
                case "OS:HARDware":
                    version = Convert.ToString(Registry.GetValue(@"HKEY_LOCAL_MACHINE\Ident", "BoardVersion", ""));
                    break;
                case "CONTroller:FIRMware":
                    version = Controller.Entity.SWVersion.ToString();
                    break;
                case "CONTroller:HARDware":
                    version = Controller.Entity.HWVersion.ToString();
                    break;
                case "ElECtricity:FIRMware":
                    version = Electricity.Entity.SWVersion.ToString();
                    break;
                case "ElECtricity:HARDware":
                    version = Electricity.Entity.HWVersion.ToString();
                    break;
                default:
                    // The HART DD libraries (DDLib-P, DDLib-T, XmlDDLib) are not part of this build.
                    AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
                    return false;
            }
            WriteText(version);
            return true;
        }
        #endregion

        #region Files (MMEMory)
        /// <summary>
        /// Free and total bytes of the flash disk that holds the program's data.
        /// </summary>
        private static bool QueryMMemoryFreeSize(CommandInfo commandInfo)
        {
            // Same reply as QueryDiskFreeSize, but fixed to FilePath.Root instead of a folder from
            // the command.
            return WriteDiskFreeSize(FilePath.Root, commandInfo);
        }

        private static bool QueryDiskFreeSize(CommandInfo commandInfo)
        {
            // The folder parameter may be quoted. The reply is for the disk that holds that
            // folder.
            return WriteDiskFreeSize(TrimQuoteStr(commandInfo.ParamInfo[0].Value), commandInfo);
        }

        private static bool WriteDiskFreeSize(string folder, CommandInfo commandInfo)
        {
            // The three values follow the Win32 call of the same name: bytes free to the caller,
            // total bytes, and total free bytes. Only the first two are sent, as free,total.
            ulong free = 0, total = 0, totalFree = 0;
            if (!Native.GetDiskFreeSpaceEx(folder, ref free, ref total, ref totalFree))
            {
                // A false result from the call is reported as a missing folder, whatever the
                // cause.
                AddMessageToErrorQueue(CustomError.Directory_not_exist, commandInfo);
                return false;
            }
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", free, total));
            return true;
        }

        /// <summary>
        /// used,free{,"name,type,size"} of a folder (the program's data folder when none is given);
        /// type is DIR for a folder and empty for a file.
        /// </summary>
        private static bool QueryMMemoryCatalog(CommandInfo commandInfo)
        {
            // With no folder parameter the program's data root is listed.
            string folder = HasParam(commandInfo, 0) ? TrimQuoteStr(commandInfo.ParamInfo[0].Value) : FilePath.Root;
            DirectoryInfo dir = new DirectoryInfo(folder);
            if (!dir.Exists)
            {
                AddMessageToErrorQueue(CustomError.Directory_not_exist, commandInfo);
                return false;
            }
            ulong free = 0, total = 0, totalFree = 0;
            // The result of this call is not checked, so when it fails both numbers stay 0 and the
            // reply starts 0,0.
            Native.GetDiskFreeSpaceEx(folder, ref free, ref total, ref totalFree);
            StringBuilder reply = new StringBuilder();
            // Used space is total minus all free bytes, while the free figure sent is the space
            // free to the caller. For example, total 1000 with total free 400 and caller free 350
            // gives 600,350.
            reply.AppendFormat("{0},{1}", total - totalFree, free);
            // Only the folder's direct children are listed: folders first, each as "name,DIR,0",
            // then files as "name,,length". A folder holding Log and a 12-byte a.txt ends with
            // ,"Log,DIR,0","a.txt,,12".
            foreach (DirectoryInfo sub in dir.GetDirectories())
                reply.AppendFormat(",\"{0},DIR,0\"", sub.Name);
            foreach (FileInfo file in dir.GetFiles())
                reply.AppendFormat(",\"{0},,{1}\"", file.Name, file.Length);
            ScpiListener.Entity.WriteToOutBuffer(reply.ToString());
            return true;
        }

        private static bool QueryFileIsExist(CommandInfo commandInfo)
        {
            // Always succeeds with 1 or 0. A path to a folder gives 0 here because File.Exists is
            // false for folders.
            ScpiListener.Entity.WriteToOutBuffer(File.Exists(TrimQuoteStr(commandInfo.ParamInfo[0].Value)) ? "1" : "0");
            return true;
        }

        private static bool QueryDirectoryIsExist(CommandInfo commandInfo)
        {
            ScpiListener.Entity.WriteToOutBuffer(Directory.Exists(TrimQuoteStr(commandInfo.ParamInfo[0].Value)) ? "1" : "0");
            return true;
        }

        /// <summary>
        /// Writes the Base64 data to the file, after its end or in place of its content.
        /// </summary>
        private static bool WriteFile(CommandInfo commandInfo)
        {
            byte[] data;
            try
            {
                // Parameters are the path, the Base64 data, and the mode. The data is decoded
                // before the file is opened, so bad Base64 leaves the file as it was.
                data = Convert.FromBase64String(commandInfo.ParamInfo[1].Value);
            }
            catch (FormatException)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            // Only the exact text "APPend" appends. Anything else opens the file with
            // FileMode.Create, which empties an existing file before writing.
            return WriteFileData(TrimQuoteStr(commandInfo.ParamInfo[0].Value), data, commandInfo.ParamInfo[2].Value == "APPend", commandInfo);
        }

        private static bool WriteFileData(string fileName, byte[] data, bool append, CommandInfo commandInfo)
        {
            try
            {
                // The folder part of a CE path ends at its last backslash.
                int cut = fileName.LastIndexOfAny(new char[] { '\\', '/' });
                // A forward slash also counts as a separator. The folder is created only when the
                // separator is past the first character, so a path such as \name.txt, whose
                // separator is at index 0, skips folder creation.
                if (cut > 0 && !Directory.Exists(fileName.Substring(0, cut)))
                    Directory.CreateDirectory(fileName.Substring(0, cut));
                // FileMode.Append is only allowed with FileAccess.Write, which is why write-only
                // access is used for both modes. The stream is closed by the using block even when
                // Write throws.
                using (FileStream stream = new FileStream(fileName, append ? FileMode.Append : FileMode.Create, FileAccess.Write))
                    stream.Write(data, 0, data.Length);
                return true;
            }
            catch (Exception ex)
            {
                // Any failure, from creating the folder to writing, is logged with its message and
                // reported to the client as Open_File_Failed.
                LogHelper.WriteError(typeof(SCPICommand), ex.Message);
                AddMessageToErrorQueue(CustomError.Open_File_Failed, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// The file's content as Base64.
        /// </summary>
        private static bool ReadFile(CommandInfo commandInfo)
        {
            string fileName = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            if (!File.Exists(fileName))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            // The whole file is read into memory and sent as one Base64 reply. An empty file gives
            // an empty string, which WriteText sends as "".
            WriteText(Convert.ToBase64String(File.ReadAllBytes(fileName)));
            return true;
        }

        /// <summary>
        /// Extracts a zip package into a folder, with the package's password when given.
        /// </summary>
        private static bool UnpackFile(CommandInfo commandInfo)
        {
            string package = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            if (!File.Exists(package))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            // Parameters are the package, the target folder and an optional password. Without a
            // password, null is passed to ZipHelper.Extract.
            string password = HasParam(commandInfo, 2) ? TrimQuoteStr(commandInfo.ParamInfo[2].Value) : null;
            // The target folder is passed quote-stripped but not checked here. Any false result
            // from Extract is reported as an execution error.
            if (!new ZipHelper().Extract(package, password, TrimQuoteStr(commandInfo.ParamInfo[1].Value)))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        private static bool DeleteFile(CommandInfo commandInfo)
        {
            string fileName = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            // The existence check comes first because File.Delete does not throw for a missing
            // file, and without this check a wrong path would succeed silently.
            if (!File.Exists(fileName))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            File.Delete(fileName);
            return true;
        }

        /// <summary>
        /// Deletes a folder; with 1 also what it holds, else only an empty one.
        /// </summary>
        private static bool DeleteDirectory(CommandInfo commandInfo)
        {
            string folder = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            if (!Directory.Exists(folder))
            {
                AddMessageToErrorQueue(CustomError.Directory_not_exist, commandInfo);
                return false;
            }
            try
            {
                // Recursive deletion needs the exact text "1" as second parameter. Without it only
                // an empty folder can be deleted, and a folder with contents throws IOException.
                Directory.Delete(folder, HasParam(commandInfo, 1) && commandInfo.ParamInfo[1].Value == "1");
                return true;
            }
            catch (IOException)
            {
                // Only IOException is turned into an execution error here, and that covers a
                // non-empty folder deleted without "1".
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
        }

        /// <summary>
        /// Writes "Section,Key,Value" into a profile (INI) file.
        /// </summary>
        private static bool WriteToConfigFile(CommandInfo commandInfo)
        {
            // The second parameter is one string holding section, key and value separated by
            // commas. For example, "Display,Brightness,80" gives section Display, key Brightness
            // and value 80.
            string[] parts = ScpiParser.SplitString(TrimQuoteStr(commandInfo.ParamInfo[1].Value), ',');
            // Exactly three parts are required. Two parts, or four because of an extra comma, give
            // Setting_parameter_error before the file is opened.
            if (parts.Length != 3)
            {
                AddMessageToErrorQueue(CustomError.Setting_parameter_error, commandInfo);
                return false;
            }
            // Section and key are trimmed; the value is trimmed and then quote-stripped, so
            // "\"80\"" is stored as 80. A false result from SetValue is reported as
            // Open_File_Failed.
            if (!new iProfile(TrimQuoteStr(commandInfo.ParamInfo[0].Value)).SetValue(parts[0].Trim(), parts[1].Trim(), TrimQuoteStr(parts[2].Trim())))
            {
                AddMessageToErrorQueue(CustomError.Open_File_Failed, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads "Section,Key" of a profile (INI) file.
        /// </summary>
        private static bool ReadFromConfigFile(CommandInfo commandInfo)
        {
            string fileName = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            // Same splitting as WriteToConfigFile but with exactly two parts, section and key. The
            // part count is checked before the file's existence.
            string[] parts = ScpiParser.SplitString(TrimQuoteStr(commandInfo.ParamInfo[1].Value), ',');
            if (parts.Length != 2)
            {
                AddMessageToErrorQueue(CustomError.Setting_parameter_error, commandInfo);
                return false;
            }
            if (!File.Exists(fileName))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            // null is passed as the default so that a missing key can be told apart from a key
            // whose value is empty.
            string value = new iProfile(fileName).GetValue(parts[0].Trim(), parts[1].Trim(), null);
            // A missing key gives Key_name_not_found, while an empty value is sent as "" by
            // WriteText.
            if (value == null)
            {
                AddMessageToErrorQueue(CustomError.Key_name_not_found, commandInfo);
                return false;
            }
            WriteText(value);
            return true;
        }

        /// <summary>
        /// Appends a Base64 block to the file when its 16-bit check (the CRC the Base64 replies of
        /// this table carry) matches; a new file starts after MMEMory:DELete.
        /// </summary>
        private static bool WriteFileWiCheck(CommandInfo commandInfo)
        {
            byte[] data;
            uint check;
            try
            {
                data = Convert.FromBase64String(commandInfo.ParamInfo[1].Value);
                // Parameters are the path, the Base64 block and its check value in decimal.
                // ParamInt parses the check, so it goes through the same double parsing as other
                // numbers.
                check = (uint)ParamInt(commandInfo, 2);
            }
            catch (FormatException)
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            // The CRC over the decoded block is cut to 16 bits and compared with the check as
            // given, so only checks from 0 to 65535 can match. A mismatch rejects the block before
            // the file is touched.
            if ((ushort)new CRCEntity(CRCCoding.BTS).Sum(data) != check)
            {
                AddMessageToErrorQueue(CustomError.Data_CRC_Error, commandInfo);
                return false;
            }
            // Checked blocks are always appended, so a file is built by sending blocks in order.
            // Sending the same block twice writes it twice.
            return WriteFileData(TrimQuoteStr(commandInfo.ParamInfo[0].Value), data, true, commandInfo);
        }

        /// <summary>
        /// The file's MD5 (hex) or its 16-bit CRC (decimal, as WriteFileWiCheck takes it).
        /// </summary>
        private static bool QueryFileMD5(CommandInfo commandInfo)
        {
            string fileName = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            if (!File.Exists(fileName))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            byte[] data = File.ReadAllBytes(fileName);
            // Only the exact text "MD5" selects MD5; any other text selects the CRC.
            if (commandInfo.ParamInfo[1].Value == "MD5")
            {
                // BitConverter gives pairs such as AB-CD. Removing the dashes and lowering the
                // case turns this into the usual 32-character hex form.
                using (MD5 md5 = MD5.Create())
                    ScpiListener.Entity.WriteToOutBuffer(BitConverter.ToString(md5.ComputeHash(data)).Replace("-", string.Empty).ToLowerInvariant());
            }
            else
            {
                // The same 16-bit CRC that WriteFileWiCheck compares, sent as a decimal number, so
                // a host can check a whole file it uploaded block by block.
                ScpiListener.Entity.WriteToOutBuffer(((ushort)new CRCEntity(CRCCoding.BTS).Sum(data)).ToString());
            }
            return true;
        }

        /// <summary>
        /// The USB disk's folder when a disk is plugged in.
        /// </summary>
        private static bool QueryUsbDirectory(CommandInfo commandInfo)
        {
            // A fixed path. The reply is the path itself, sent unquoted, whenever the folder
            // exists.
            const string usbDisk = @"\Hard Disk";
            if (!Directory.Exists(usbDisk))
            {
                AddMessageToErrorQueue(CustomError.Directory_not_exist, commandInfo);
                return false;
            }
            ScpiListener.Entity.WriteToOutBuffer(usbDisk);
            return true;
        }
        #endregion

        #region Trace (the live data log)
        /// <summary>
        /// The live data log files, oldest first.
        /// </summary>
        private static string[] TraceFiles()
        {
            // A missing log folder gives an empty list, so the catalog reply is "" and any trace
            // number is out of range.
            if (!Directory.Exists(FilePath.LiveDataLogFilePath))
                return new string[0];
            // Only .csv files directly in the folder count. They are sorted by last write time,
            // oldest first, which fixes what trace number n means.
            return new DirectoryInfo(FilePath.LiveDataLogFilePath).GetFiles("*.csv").OrderBy(f => f.LastWriteTime).Select(f => f.FullName).ToArray();
        }

        private static bool QueryTraceCatalog(CommandInfo commandInfo)
        {
            // Sends only the file names, in the same order TraceFiles uses, so position 1 in this
            // list is trace 1 in QueryTraceData.
            WriteList(TraceFiles().Select(f => Path.GetFileName(f)));
            return true;
        }

        /// <summary>
        /// Trace n of the catalog (1 the first; -1 the newest), its CSV text as Base64.
        /// </summary>
        private static bool QueryTraceData(CommandInfo commandInfo)
        {
            string[] files = TraceFiles();
            // The trace number comes from the header's numeric suffix, not from a parameter.
            int n = commandInfo.NumericSuffix[0];
            // n counts from 1, and -1 means the last, newest file. With three files, n = 1 gives
            // index 0, n = -1 gives index 2, and n = 4 or n = 0 falls outside and is reported as
            // not found, as is any n when there are no files.
            int index = n == -1 ? files.Length - 1 : n - 1;
            if (index < 0 || index >= files.Length)
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            // FileShare.ReadWrite lets a file be read while the logger still has it open for
            // writing. The content is copied into memory and sent as one Base64 reply.
            using (FileStream stream = new FileStream(files[index], FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (MemoryStream data = new MemoryStream())
            {
                stream.CopyTo(data);
                WriteText(Convert.ToBase64String(data.ToArray()));
            }
            return true;
        }

        private static bool StartTrace(CommandInfo commandInfo)
        {
            // The logger is started only when it has no writer, so a second start while tracing is
            // a no-op that succeeds.
            if (LiveDataLogger.Writer == null)
                LiveDataLogger.Initialize(FilePath.LiveDataLogFilePath);
            // A writer that is still null after Initialize means the log could not be opened.
            if (LiveDataLogger.Writer == null)
            {
                AddMessageToErrorQueue(CustomError.Open_File_Failed, commandInfo);
                return false;
            }
            return true;
        }

        private static bool StopTrace(CommandInfo commandInfo)
        {
            // Stops logging unconditionally, so stopping when no trace runs also succeeds.
            LiveDataLogger.Uninitialize();
            return true;
        }

        private static bool QueryTraceState(CommandInfo commandInfo)
        {
            // Tracing counts as on exactly when LiveDataLogger.Writer is set, the same test
            // StartTrace uses.
            ScpiListener.Entity.WriteToOutBuffer(LiveDataLogger.Writer != null ? "1" : "0");
            return true;
        }
        #endregion

        #region Programs
        /// <summary>
        /// The last process started by RunProgram. It is kept after the process exits so that later
        /// commands can check HasExited.
        /// </summary>
        private static Process program = null;

        /// <summary>
        /// Starts a program with its arguments; one at a time.
        /// </summary>
        private static bool RunProgram(CommandInfo commandInfo)
        {
            string fileName = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            if (!File.Exists(fileName))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            // Only one program at a time: while the last one still runs, a new start is refused
            // with Settings_conflict. Once it has exited, a new one may start.
            if (program != null && !program.HasExited)
            {
                AddMessageToErrorQueue(CustomError.Settings_conflict, commandInfo);
                return false;
            }
            try
            {
                // The optional second parameter is the argument string, quote-stripped. Without it
                // an empty argument string is passed.
                program = Process.Start(fileName, HasParam(commandInfo, 1) ? TrimQuoteStr(commandInfo.ParamInfo[1].Value) : string.Empty);
                // The name is stored only after the start succeeded. It is the quote-stripped path
                // as given, which IsProgramNamed later compares.
                programName = fileName;
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteError(typeof(SCPICommand), ex.Message);
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
        }

        private static bool IsProgramNamed(CommandInfo commandInfo)
        {
            // With no name every call matches. A name must equal the stored path ignoring case, so
            // a query must give the same path form that RunProgram was given.
            return !HasParam(commandInfo, 0) || string.Equals(TrimQuoteStr(commandInfo.ParamInfo[0].Value), programName, StringComparison.OrdinalIgnoreCase);
        }

        private static bool StopProgram(CommandInfo commandInfo)
        {
            // Refused when nothing was started, when the program has already exited, or when a
            // name is given that is not the one started.
            if (program == null || program.HasExited || !IsProgramNamed(commandInfo))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            program.Kill();
            // Waits at most two seconds after Kill. The command succeeds whether or not the
            // process has exited by then.
            program.WaitForExit(2000);
            return true;
        }

        /// <summary>
        /// 1 while the program started last (or the one named) runs, else 0.
        /// </summary>
        private static bool QueryProgramState(CommandInfo commandInfo)
        {
            // Uses the same three conditions as StopProgram, so 1 here means a StopProgram with
            // the same parameter would act.
            bool running = program != null && !program.HasExited && IsProgramNamed(commandInfo);
            ScpiListener.Entity.WriteToOutBuffer(running ? "1" : "0");
            return true;
        }
        #endregion

        #region Forward form (the window in front)
        /// <summary>
        /// The program's window in front that is not a menu; null when only the menus are open.
        /// </summary>
        private static Form ForwardForm()
        {
            // Every open form is checked, and the last one in the collection's order that passes
            // wins. Hidden forms, forms IsNotMenuWindowText rejects, and the window titled ALVENEX
            // are skipped.
            Form front = null;
            foreach (Form form in Application.OpenForms)
            {
                if (form.Visible && IsNotMenuWindowText(form.Text) && form.Text != "ALVENEX")
                    front = form;
            }
            return front;
        }

        private static Form FindForm(string title)
        {
            // Unlike ForwardForm, this also finds hidden forms, and the first title match ignoring
            // case is returned. That is why a hidden window can be shown again by its title.
            foreach (Form form in Application.OpenForms)
            {
                if (string.Equals(form.Text, title, StringComparison.OrdinalIgnoreCase))
                    return form;
            }
            return null;
        }

        /// <summary>
        /// 1 brings the window of the title given (else the one in front) to the front, 0 hides it.
        /// </summary>
        private static bool ShowForwardForm(CommandInfo commandInfo)
        {
            // The second parameter is an optional title. Without it the front window is used, and
            // ForwardForm only returns visible forms, so showing a hidden window needs its title.
            Form form = HasParam(commandInfo, 1) ? FindForm(TrimQuoteStr(commandInfo.ParamInfo[1].Value)) : ForwardForm();
            if (form == null)
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            // Only the exact text "1" shows; any other text hides.
            bool show = commandInfo.ParamInfo[0].Value == "1";
            // Show, BringToFront and Activate run in that order on the UI thread, so the window is
            // visible before it is raised and given focus.
            form.UIThreadSafe(() =>
            {
                if (show)
                {
                    form.Show();
                    form.BringToFront();
                    form.Activate();
                }
                else
                {
                    form.Hide();
                }
            });
            // Records the last requested state once the call has been handed to UIThreadSafe.
            isForwardShow = show;
            return true;
        }

        private static bool QueryForwardForm(CommandInfo commandInfo)
        {
            Form form = ForwardForm();
            // The title is always sent in quotes, and it is "" when no window qualifies.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("\"{0}\"", form == null ? string.Empty : form.Text));
            return true;
        }

        private static Control FindControl(Control parent, int tabIndex)
        {
            // Each level checks its direct children before searching inside them. If a form holds
            // a button with TabIndex 1 and a panel whose text box also has TabIndex 1, the button
            // is found first.
            foreach (Control control in parent.Controls)
            {
                if (control.TabIndex == tabIndex)
                    return control;
            }
            // Children are then searched in turn, and the first match in any of them ends the
            // search. Because TabIndex repeats across containers, the result depends on this
            // order.
            foreach (Control control in parent.Controls)
            {
                Control found = FindControl(control, tabIndex);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Puts the text into the control of the tab index given on the window in front.
        /// </summary>
        private static bool SetForwardFormValue(CommandInfo commandInfo)
        {
            Form form = ForwardForm();
            // Parameters are the tab index and the text. A missing front window and a missing
            // control are both reported as an execution error.
            Control control = form == null ? null : FindControl(form, ParamInt(commandInfo, 0));
            if (control == null)
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            // The text is also kept in valueBuffer, the same field WriteOutBuffers sends. A
            // WriteOutBuffers whose length equals this text's length therefore sends this text
            // rather than rebuilding its digits.
            valueBuffer = commandInfo.ParamInfo[1].Value;
            string text = valueBuffer;
            // The text is copied into a local for the lambda, so the UI thread sets the value of
            // this command.
            control.UIThreadSafe(() => control.Text = text);
            return true;
        }

        /// <summary>
        /// 1 stops the window in front from taking touch input, 0 frees it.
        /// </summary>
        private static bool LockForwardForm(CommandInfo commandInfo)
        {
            Form form = ForwardForm();
            if (form == null)
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            // Exact "1" disables the front window; any other text enables it. Only the window in
            // front is affected, unlike LockLocalControl.
            bool enabled = commandInfo.ParamInfo[0].Value != "1";
            form.UIThreadSafe(() => form.Enabled = enabled);
            return true;
        }
        #endregion

        #region Logo
        /// <summary>
        /// The logos to choose from, bitmaps in the Logo folder beside the program.
        /// </summary>
        private static readonly string LogoPath = string.Format(@"{0}\Logo", Utility.StartupPath);

        private static bool GetExistLogoImagesName(CommandInfo commandInfo)
        {
            // Only .bmp files directly in the Logo folder are listed, as quoted names. A missing
            // folder gives "".
            WriteList(Directory.Exists(LogoPath) ? Directory.GetFiles(LogoPath, "*.bmp").Select(f => Path.GetFileName(f)) : new string[0]);
            return true;
        }

        private static string LogoFile(CommandInfo commandInfo)
        {
            string name = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            // A parameter that names an existing file is used as a full path. Otherwise it is
            // taken as a name in the Logo folder, so "red.bmp" becomes the Logo folder path plus
            // \red.bmp.
            return File.Exists(name) ? name : string.Format(@"{0}\{1}", LogoPath, name);
        }

        /// <summary>
        /// Makes the logo given the one the program shows (FlashDisk\Logo.bmp).
        /// </summary>
        private static bool SetLogo(CommandInfo commandInfo)
        {
            string logo = LogoFile(commandInfo);
            // The file must exist and end in .bmp, ignoring case. Both failures are reported as
            // not found.
            if (!File.Exists(logo) || !logo.EndsWith(".bmp", StringComparison.OrdinalIgnoreCase))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            // Overwrites the current logo file, and true allows the copy to replace an existing
            // file.
            File.Copy(logo, @"\FlashDisk\Logo.bmp", true);
            return true;
        }

        private static bool DeleteLogo(CommandInfo commandInfo)
        {
            // Path.GetFileName drops any folder part of the parameter, so only a file in the Logo
            // folder can be deleted. A full path to a bitmap elsewhere maps to the same name
            // inside the Logo folder.
            string logo = string.Format(@"{0}\{1}", LogoPath, Path.GetFileName(TrimQuoteStr(commandInfo.ParamInfo[0].Value)));
            if (!File.Exists(logo))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            File.Delete(logo);
            return true;
        }

        /// <summary>
        /// Writes a 640x480 bitmap into the boot flash as the boot logo.
        /// </summary>
        private static bool SetBootLogo(CommandInfo commandInfo)
        {
            string logo = LogoFile(commandInfo);
            if (!File.Exists(logo))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            // No extension check is made here; the file goes to BootLogoHelper.UpdateBootLogo, and
            // any false result is an execution error.
            if (!BootLogoHelper.UpdateBootLogo(logo))
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }
        #endregion

        #region Memory, CPU, screen, voltages, working time
        /// <summary>
        /// The program's working set and its managed heap, in bytes.
        /// </summary>
        private static bool GetSystemMemory(CommandInfo commandInfo)
        {
            // GC.GetTotalMemory(false) reads the managed heap without forcing a collection, so it
            // may include memory that is already garbage. WorkingSet64 is the whole process as the
            // OS sees it.
            using (Process process = Process.GetCurrentProcess())
                ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", process.WorkingSet64, GC.GetTotalMemory(false)));
            return true;
        }

        /// <summary>
        /// The program's share of the processors over half a second, in percent.
        /// </summary>
        private static bool QueryCpuPercent(CommandInfo commandInfo)
        {
            using (Process process = Process.GetCurrentProcess())
            {
                // The reading covers only the time between two samples of processor time. The
                // command blocks its thread for about half a second.
                TimeSpan cpu = process.TotalProcessorTime;
                Stopwatch watch = Stopwatch.StartNew();
                Thread.Sleep(500);
                // Refresh drops the process information cached at the first reading, so the second
                // TotalProcessorTime is current.
                process.Refresh();
                // Processor time used is divided by wall time multiplied by processor count, with
                // the elapsed time measured by the stopwatch rather than assumed. For example, 50
                // ms of CPU over 500 ms on one processor gives 10; on two processors it gives 5.
                double percent = (process.TotalProcessorTime - cpu).TotalMilliseconds * 100 / (watch.Elapsed.TotalMilliseconds * Environment.ProcessorCount);
                ScpiListener.Entity.WriteToOutBuffer(Math.Round(percent, 1).ToString());
            }
            return true;
        }

        private static bool GetScreenPixels(CommandInfo commandInfo)
        {
            // The size of the primary screen's bounds in pixels, as width,height.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", Screen.PrimaryScreen.Bounds.Width, Screen.PrimaryScreen.Bounds.Height));
            return true;
        }

        /// <summary>
        /// The main board's supplies: 3.3 V, 5 V, 12 V and 24 V.
        /// </summary>
        private static bool GetSystemVoltages(CommandInfo commandInfo)
        {
            // The ADC channels are read in the order 0, 3, 2, 1, so the reply is in supply order
            // rather than channel order.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2},{3}", PlatformHelper.ADCChannel0VoltageText,
                PlatformHelper.ADCChannel3VoltageText, PlatformHelper.ADCChannel2VoltageText, PlatformHelper.ADCChannel1VoltageText));
            return true;
        }

        /// <summary>
        /// Hours running, controlling and in the four temperature bands.
        /// </summary>
        private static bool GetStatisticsTime(CommandInfo commandInfo)
        {
            WorkingTime time = WorkingTime.Entity;
            // The order of this array sets the reply order: running, controlling, then Time1 to
            // Time4.
            TimeSpan[] spans = { time.RunningTime, time.ControlingTime, time.Time1, time.Time2, time.Time3, time.Time4 };
            // Each span is sent in hours rounded to two places, so 90 minutes becomes 1.5.
            ScpiListener.Entity.WriteToOutBuffer(string.Join(",", spans.Select(t => Math.Round(t.TotalHours, 2).ToString()).ToArray()));
            return true;
        }
        #endregion

        #region Language, features
        private static bool QueryLanguageStr(CommandInfo commandInfo)
        {
            // Sent joined by commas, without quotes.
            ScpiListener.Entity.WriteToOutBuffer(string.Join(",", ALVENEXHost.Language.ToArray()));
            return true;
        }

        /// <summary>
        /// The languages the instrument offers, e.g. "en-US,zh-CN".
        /// </summary>
        private static bool SetLanguageStr(CommandInfo commandInfo)
        {
            // The list is split on commas and each entry trimmed, and empty entries are dropped.
            // For example, " en-US, ,zh-CN " gives en-US and zh-CN.
            List<string> languages = TrimQuoteStr(commandInfo.ParamInfo[0].Value).Split(',').Select(l => l.Trim()).Where(l => l.Length > 0).ToList();
            // Only an empty result is rejected. The names are not checked against any known
            // language here.
            if (languages.Count == 0)
            {
                AddMessageToErrorQueue(CustomError.Language_is_not_existed, commandInfo);
                return false;
            }
            // The new list replaces the old one as a whole.
            ALVENEXHost.Language = languages;
            return true;
        }

        /// <summary>
        /// The position of each name is the index GetFeature and SetFeature use: 0 for ALL, then 1
        /// to 5 for HART, TASK, Electric, WLAN and BLE.
        /// </summary>
        private static readonly string[] FeatureNames = { "ALL", "HART", "TASK", "Electric", "WLAN", "BLE" };

        private static int FeatureIndex(string value)
        {
            // A name is matched ignoring case, so "wlan" gives 4. Text that is not a name is read
            // as a number, so "3" gives 3, and text that is neither makes int.Parse throw.
            int index = Array.FindIndex(FeatureNames, n => n.Equals(value, StringComparison.OrdinalIgnoreCase));
            return index >= 0 ? index : int.Parse(value);
        }

        private static bool GetFeature(int index)
        {
            // Indices 1 to 4 read their own flag. Index 5, BLE, reaches the default branch and
            // reads BTEnable.
            switch (index)
            {
                case 1: return ALVENEXHost.HARTEnable;
                case 2: return ALVENEXHost.TASKEnable;
                case 3: return ALVENEXHost.ElectricEnable;
                case 4: return ALVENEXHost.WLANEnable;
                default: return ALVENEXHost.BTEnable;
            }
        }

        /// <summary>
        /// Same index layout as GetFeature, with index 5 setting BTEnable through the default
        /// branch.
        /// </summary>
        private static void SetFeature(int index, bool enable)
        {
            switch (index)
            {
                case 1: ALVENEXHost.HARTEnable = enable; break;
                case 2: ALVENEXHost.TASKEnable = enable; break;
                case 3: ALVENEXHost.ElectricEnable = enable; break;
                case 4: ALVENEXHost.WLANEnable = enable; break;
                default: ALVENEXHost.BTEnable = enable; break;
            }
        }

        /// <summary>
        /// The option enables (HART, TASK, Electric, WLAN, BLE); all five when none is named.
        /// </summary>
        private static bool QueryFunctionEnable(CommandInfo commandInfo)
        {
            // With no parameter, or ALL or 0, index 0 selects the full reply.
            int index = HasParam(commandInfo, 0) ? FeatureIndex(commandInfo.ParamInfo[0].Value) : 0;
            // Five values in index order, such as 1,0,1,1,0 for HART on, TASK off, Electric on,
            // WLAN on and BLE off.
            if (index == 0)
                ScpiListener.Entity.WriteToOutBuffer(string.Join(",", Enumerable.Range(1, 5).Select(i => GetFeature(i) ? "1" : "0").ToArray()));
            else
                ScpiListener.Entity.WriteToOutBuffer(GetFeature(index) ? "1" : "0");
            return true;
        }

        private static bool SetFunctionEnable(CommandInfo commandInfo)
        {
            int index = HasParam(commandInfo, 0) ? FeatureIndex(commandInfo.ParamInfo[0].Value) : 0;
            // The state is always taken from the last parameter, and only exact "1" enables. For
            // example, "WLAN","1" gives index 4 and true.
            bool enable = commandInfo.ParamInfo[commandInfo.ParamInfo.Length - 1].Value == "1";
            // Index 0 writes the same state to all five features, so "ALL","0" turns every option
            // off, the WLAN commands included.
            if (index == 0)
            {
                for (int i = 1; i <= 5; i++)
                    SetFeature(i, enable);
            }
            else
            {
                SetFeature(index, enable);
            }
            return true;
        }
        #endregion

        #region Update, restore, reboot, start-up program, diagnosis
        /// <summary>
        /// Factory restore by the manufacturer's or the user's password (as CheckRole takes them);
        /// the instrument restarts afterwards unless the third parameter is 0.
        /// </summary>
        private static bool RestoreSystem(CommandInfo commandInfo)
        {
            CalibrationRole role;
            // CheckRole queues its own error when the password does not pass, so this method only
            // returns false.
            if (!CheckRole(commandInfo, out role))
                return false;
            // The second parameter goes to FactoryRestore.Reset as given, without quote stripping.
            FactoryRestore.Reset(commandInfo.ParamInfo[1].Value);
            // The instrument restarts when the third parameter is missing or is exactly "1". Any
            // other value, such as 0, leaves it running after the restore.
            if (!HasParam(commandInfo, 2) || commandInfo.ParamInfo[2].Value == "1")
            {
                // Waits one second after the reset before calling ReBoot.
                Thread.Sleep(1000);
                PlatformHelper.ReBoot();
            }
            return true;
        }

        /// <summary>
        /// Updates from a service pack (its updater takes over the instrument); 1 as second
        /// parameter shows the result on the screen.
        /// </summary>
        private static bool GotoUpdate(CommandInfo commandInfo)
        {
            string package = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            if (!File.Exists(package))
            {
                AddMessageToErrorQueue(CustomError.Not_found_the_service_pack, commandInfo);
                return false;
            }
            // Refused while an update started here is still marked as running. The service pack's
            // existence is checked first, so a missing file is reported even then.
            if (isToolingUpdating)
            {
                AddMessageToErrorQueue(CustomError.Settings_conflict, commandInfo);
                return false;
            }
            // The result is shown on screen for "1" or "True" in any letter case; a missing
            // parameter or any other text means no display.
            bool showResult = HasParam(commandInfo, 1) && (commandInfo.ParamInfo[1].Value == "1" || commandInfo.ParamInfo[1].Value.Equals("True", StringComparison.OrdinalIgnoreCase));
            // The flag is set before the update starts, so a second request during it is refused.
            // It is cleared only when Update fails; after a successful start it stays set.
            isToolingUpdating = true;
            if (!UpdateHelper.Update(package, false, showResult))
            {
                isToolingUpdating = false;
                AddMessageToErrorQueue(CustomError.The_service_pack_unavailable, commandInfo);
                return false;
            }
            return true;
        }

        private static bool GetToolingUpdateStatus(CommandInfo commandInfo)
        {
            // Reports the flag that GotoUpdate sets, so 1 means an update was started and has not
            // failed.
            ScpiListener.Entity.WriteToOutBuffer(isToolingUpdating ? "1" : "0");
            return true;
        }

        private static bool SystemReboot(CommandInfo commandInfo)
        {
            // Only a false result from ReBoot is reported. A reboot that goes ahead normally ends
            // the program before any later command.
            if (!PlatformHelper.ReBoot())
            {
                AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Which program Windows CE starts at boot: the bootloader (which starts ALVENEX) or the
        /// explorer shell.
        /// </summary>
        private static bool RestStartupProgram(CommandInfo commandInfo)
        {
            string program = TrimQuoteStr(commandInfo.ParamInfo[0].Value);
            // "explorer.exe", ignoring case, removes the program launch entry without checking the
            // file.
            if (program.Equals("explorer.exe", StringComparison.OrdinalIgnoreCase))
            {
                RegistryHelper.CancelLanuchExe();
                return true;
            }
            // Apart from explorer.exe, only the bootloader's own file name, ignoring case, is
            // accepted, and that file must exist. Any other name is reported as not found, even
            // when it exists.
            if (!program.Equals(RegistryHelper.BootloaderExeFileName, StringComparison.OrdinalIgnoreCase) || !File.Exists(program))
            {
                AddMessageToErrorQueue(CustomError.File_not_found, commandInfo);
                return false;
            }
            RegistryHelper.SetLanuchExe();
            return true;
        }

        /// <summary>
        /// 1 runs the main board's power-on checks again; their faults go to the diagnosis center.
        /// </summary>
        private static bool DiagnosisEnable(CommandInfo commandInfo)
        {
            // Only exact "1" runs the checks again. Any other value does nothing and still
            // succeeds.
            if (commandInfo.ParamInfo[0].Value == "1")
                MainBoardPowerOnDiagnosis.PowerOnDiagnosis();
            return true;
        }
        #endregion

        #region Application data
        /// <summary>
        /// The loaded app that keeps the data named: STEP the step test, SWITch the switch test,
        /// SNAPshot the snapshots.
        /// </summary>
        private static IApplication FindApplication(CommandInfo commandInfo)
        {
            // STEP and SWITch must match exactly; any other text, including a typo, selects
            // Snapshot.
            string name = commandInfo.ParamInfo[0].Value == "STEP" ? "StepTest" : (commandInfo.ParamInfo[0].Value == "SWITch" ? "SwitchTest" : "Snapshot");
            // The app is found by the namespace of its type, e.g. ALVENEX.Apps.StepTest. A null
            // app list and an app that is not loaded are both treated as not found.
            IApplication app = Applications.Apps == null ? null : Applications.Apps.FirstOrDefault(a => a.GetType().Namespace == "ALVENEX.Apps." + name);
            // The error is queued here, so callers return false without adding their own.
            if (app == null)
                AddMessageToErrorQueue(CustomError.Function_Not_Support, commandInfo);
            return app;
        }

        private static bool GetApplicationDataCount(CommandInfo commandInfo)
        {
            IApplication app = FindApplication(commandInfo);
            if (app == null)
                return false;
            ScpiListener.Entity.WriteToOutBuffer(app.GetDatasCount().ToString());
            return true;
        }

        private static bool GetApplicationData(CommandInfo commandInfo)
        {
            IApplication app = FindApplication(commandInfo);
            if (app == null)
                return false;
            // The index counts from 0. With a count of 5, 0 to 4 are accepted and 5 is out of
            // range.
            int index = ParamInt(commandInfo, 1);
            if (index < 0 || index >= app.GetDatasCount())
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
            ScpiListener.Entity.WriteToOutBuffer(app.GetDataConfigInfo(index));
            return true;
        }

        private static bool DeleteApplicationData(CommandInfo commandInfo)
        {
            IApplication app = FindApplication(commandInfo);
            if (app == null)
                return false;
            // The second parameter goes to the app's DeleteData as text. Whether that data exists
            // is left to the app.
            app.DeleteData(commandInfo.ParamInfo[1].Value);
            return true;
        }
        #endregion

        #region Output buffer test
        /// <summary>
        /// A reply of the length given (digits 0-9 over and over), to test a link with long replies.
        /// </summary>
        private static bool WriteOutBuffers(CommandInfo commandInfo)
        {
            // A negative length is rejected. A parameter that does not parse makes double.Parse
            // throw.
            int length = ParamInt(commandInfo, 0);
            if (length < 0)
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
            // The text is kept in valueBuffer and rebuilt only when the length asked for differs
            // from the current one, so repeating the same length sends the stored string without
            // rebuilding it.
            if (valueBuffer.Length != length)
            {
                StringBuilder text = new StringBuilder(length);
                // Digits repeat from 0 to 9, so a length of 12 gives 012345678901.
                for (int i = 0; i < length; i++)
                    text.Append((char)('0' + i % 10));
                valueBuffer = text.ToString();
            }
            // Sent directly rather than through WriteText, so a length of 0 gives an empty reply
            // and not "".
            ScpiListener.Entity.WriteToOutBuffer(valueBuffer);
            return true;
        }

        private static bool OutBufferClear(CommandInfo commandInfo)
        {
            // Emptying the buffer makes the next WriteOutBuffers with a positive length build its
            // digits again.
            valueBuffer = string.Empty;
            return true;
        }
        #endregion

        #region Calibration due date, board dates, USB identity
        /// <summary>
        /// enable,year,month,day of the calibration due reminder.
        /// </summary>
        private static bool GetCalDueDate(CommandInfo commandInfo)
        {
            DateTime due = ATCCalibration.CalDueDate;
            // The stored date is sent even while the reminder is off, as enable,year,month,day
            // with no padding.
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1},{2},{3}", ATCCalibration.CalDueDateEnable ? 1 : 0, due.Year, due.Month, due.Day));
            return true;
        }

        private static bool SetCalDueDate(CommandInfo commandInfo)
        {
            // Parameters are the enable flag, then year, month and day. Only exact "1" enables.
            bool enable = commandInfo.ParamInfo[0].Value == "1";
            // The date is replaced only when a day is given. Turning the reminder off without a
            // date keeps the stored date.
            if (HasParam(commandInfo, 3))
            {
                try
                {
                    // A date the DateTime constructor rejects, such as month 13, returns before
                    // the enable flag is changed, so a failed command changes nothing.
                    ATCCalibration.CalDueDate = new DateTime(ParamInt(commandInfo, 1), ParamInt(commandInfo, 2), ParamInt(commandInfo, 3));
                }
                catch (Exception)
                {
                    AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                    return false;
                }
            }
            else if (enable)
            {
                // Enabling needs a date. A command with only "1" is refused, and the flag stays as
                // it was.
                AddMessageToErrorQueue(CommandError.Missing_parameter, commandInfo);
                return false;
            }
            // The flag is written last, after any date has been accepted.
            ATCCalibration.CalDueDateEnable = enable;
            return true;
        }

        private static bool WriteBoardDate(bool ok, DateTime date, CommandInfo commandInfo)
        {
            if (!ok)
            {
                AddMessageToErrorQueue(CustomError.Internal_module_is_not_connected, commandInfo);
                return false;
            }
            // The date is formatted with the invariant culture, so the separators and digits do
            // not depend on the instrument's language.
            ScpiListener.Entity.WriteToOutBuffer(date.ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture));
            return true;
        }

        private static bool ParseBoardDate(CommandInfo commandInfo, out DateTime date)
        {
            // Parsing also uses the invariant culture, so a yyyy-MM-dd value as sent by
            // WriteBoardDate is accepted back.
            if (!DateTime.TryParse(commandInfo.ParamInfo[0].Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out date))
            {
                AddMessageToErrorQueue(ExecutionError.InvalidParameterValue, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The electrical board's manufacture date, yyyy-MM-dd.
        /// </summary>
        private static bool GetManufactureDate(CommandInfo commandInfo)
        {
            DateTime date;
            // GetMfrDate reports through its result whether the board answered. The date is
            // written only when it did; otherwise the module is reported as not connected.
            return WriteBoardDate(Electricity.Commands.GetMfrDate(out date), date, commandInfo);
        }

        private static bool SetManufactureDate(CommandInfo commandInfo)
        {
            DateTime date;
            if (!ParseBoardDate(commandInfo, out date))
                return false;
            if (!Electricity.Commands.SetMfrDate(date))
            {
                AddMessageToErrorQueue(CustomError.Internal_module_is_not_connected, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The electrical board's last maintenance date, yyyy-MM-dd.
        /// </summary>
        private static bool GetProductionDate(CommandInfo commandInfo)
        {
            DateTime date;
            // Same flow as GetManufactureDate, but reads GetLfrDate.
            return WriteBoardDate(Electricity.Commands.GetLfrDate(out date), date, commandInfo);
        }

        private static bool SetProductionDate(CommandInfo commandInfo)
        {
            DateTime date;
            if (!ParseBoardDate(commandInfo, out date))
                return false;
            if (!Electricity.Commands.SetLfrDate(date))
            {
                AddMessageToErrorQueue(CustomError.Internal_module_is_not_connected, commandInfo);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The USB identity the instrument shows to a PC: the maker's own (TelveRia) or the
        /// Windows CE serial function's (MICRosoft).
        /// </summary>
        private const ushort TelveriaVid = 11801, TelveriaPid = 835, MicrosoftVid = 0x045E, MicrosoftPid = 0x00CE;

        private static bool GetSystemVidPid(CommandInfo commandInfo)
        {
            ushort vid, pid;
            // Both values are sent as decimal numbers.
            USBFn.GetVIDPID(out vid, out pid);
            ScpiListener.Entity.WriteToOutBuffer(string.Format("{0},{1}", vid, pid));
            return true;
        }

        private static bool SetSystemVidPid(CommandInfo commandInfo)
        {
            // Only the exact text compared here selects the second pair; any other text selects
            // the first pair.
            if (commandInfo.ParamInfo[0].Value == "MICRosoft")
                USBFn.SetVIDPID(MicrosoftVid, MicrosoftPid);
            else
                USBFn.SetVIDPID(TelveriaVid, TelveriaPid);
            // The new pair is applied by UpdateUFNController.
            USBFn.UpdateUFNController();
            return true;
        }
        #endregion

        /// <summary>
        /// 0 sets the backlight to the percent given (100 when none) for a look at the screen; 1
        /// sets the volume to the percent given (kept when none) and sounds the key click.
        /// </summary>
        private static bool ScreenAndAudioCheckCommand(CommandInfo commandInfo)
        {
            // The item must be 0 for the backlight or 1 for audio. Any other item is out of range,
            // as is a percent above 100.
            int item = ParamInt(commandInfo, 0);
            // -1 marks a missing percent. A negative percent that is given is treated the same
            // way, as no value.
            int percent = HasParam(commandInfo, 1) ? ParamInt(commandInfo, 1) : -1;
            if ((item != 0 && item != 1) || percent > 100)
            {
                AddMessageToErrorQueue(ExecutionError.Data_out_of_Range, commandInfo);
                return false;
            }
            if (item == 0)
            {
                // With no percent the backlight goes to 100. Otherwise the percent is cast to
                // uint, which is safe because negatives were turned into the default. For example,
                // 0,40 sets 40.
                if (!BackLight.SetBackLightPercent(percent < 0 ? 100u : (uint)percent))
                {
                    AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                    return false;
                }
            }
            else
            {
                // The volume is changed only when a percent was given, so 1 alone keeps the
                // current volume.
                if (percent >= 0 && !Multimedia.SetWaveOutVolumePercent(percent))
                {
                    AddMessageToErrorQueue(CustomError.Execution_Error, commandInfo);
                    return false;
                }
                // The key click is played after any volume change, so it sounds at the new level.
                Sound.TouchSound.PlaySound();
            }
            return true;
        }
    }
}
