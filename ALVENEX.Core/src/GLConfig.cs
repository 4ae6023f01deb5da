/*
 * Holds the storage card root path, written with a leading backslash and no drive.
 */
using Microsoft.Win32;
using SelreFen.OS.IO;

namespace ALVENEX.Core
{
    public static class GLConfig
    {
        public const string SD_PATH = "\\Storage_Card";
    }
}
