namespace App.Updater
{
    /// <summary>
    /// Tags of the update log lines.
    /// </summary>
    public static class LogModule
    {
        public const string Program = "Program";
    }
}
