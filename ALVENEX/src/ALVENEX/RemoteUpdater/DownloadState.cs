namespace ALVENEX.RemoteUpdater
{
    /// <summary>
    /// Where the over-the-air update stands.
    /// </summary>
    public enum DownloadState
    {
        None,
        Downloading,
        /// <summary>
        /// A newer service pack has been downloaded and waits to be installed.
        /// </summary>
        NeedUpdate
    }
}
