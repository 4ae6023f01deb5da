using System;
using System.Collections.Generic;
using System.IO;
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
            if (value != null && value.Length >= 2 && (value[0] == '"' || value[0] == '\'') && value[value.Length - 1] == value[0])
                return value.Substring(1, value.Length - 2);
            return value;
        }

        /// <summary>
        /// The files matching pattern in folder and all its subfolders.
        /// </summary>
        private static FileInfo[] SearchFiles(string pattern, string folder)
        {
            List<FileInfo> files = new List<FileInfo>();
            DirectoryInfo dir = new DirectoryInfo(folder);
            if (!dir.Exists)
                return files.ToArray();
            files.AddRange(dir.GetFiles(pattern));
            foreach (DirectoryInfo sub in dir.GetDirectories())
                files.AddRange(SearchFiles(pattern, sub.FullName));
            return files.ToArray();
        }
        #endregion
    }
}
