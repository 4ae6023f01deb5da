using ALVENEX.Core;

namespace App.Updater
{
    /// <summary>
    /// Paths the updater works with besides ALVENEX.Core.FilePath.
    /// </summary>
    public static class FilePathHelper
    {
        /// <summary>
        /// The flash disk of the device.
        /// </summary>
        public static readonly string FlashDisk = @"\FlashDisk";

        /// <summary>
        /// Boot data of the A/B slots that Bootloader.exe starts from (the registry's init\boot_data).
        /// </summary>
        public static readonly string Boot_Dll = FilePath.Root + @"\boot.data";

        /// <summary>
        /// Folder of the application inside an update package.
        /// </summary>
        public static readonly string ServiceApp = "Application";
    }
}
