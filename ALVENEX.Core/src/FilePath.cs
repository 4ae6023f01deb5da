namespace ALVENEX.Core
{
    /// <summary>
    /// The program's folders on the device flash disk, as Windows CE rooted paths. The program
    /// folder holds the boot slots, the system files (fonts, IME, waves, drivers), the registry
    /// images and the user data with its profiles.
    /// </summary>
    public static class FilePath
    {
        public static readonly string Root = @"\FlashDisk\ALVENEX";

        public static readonly string System = Root + @"\system";

        public static readonly string Registry = Root + @"\registry";

        public static readonly string UserData = Root + @"\userdata";

        public static readonly string Boot_A = Root + @"\A";

        public static readonly string Boot_B = Root + @"\B";

        public static readonly string Font = System + @"\Fonts";

        public static readonly string IME = System + @"\IME";

        public static readonly string Waves = System + @"\Waves";

        /// <summary>
        /// The INI files (ALVENEX.Host ...) and the task data.
        /// </summary>
        public static readonly string Profiles = UserData + @"\Profiles";

        /// <summary>
        /// The *.config files of the settings classes.
        /// </summary>
        public static readonly string Profiles_Config = Profiles + @"\Config";

        public static readonly string RepairHistory = UserData + @"\RepairHistory";

        public static readonly string LiveDataLogFilePath = UserData + @"\LiveDataLog";

        public static readonly string SDCardDiagnosis = @"\Storage_Card\Diagnosis";
    }
}
