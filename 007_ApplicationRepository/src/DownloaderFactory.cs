namespace ApplicationRepository
{
    /// <summary>
    /// This is a factory that is used to get the IDownloader.
    /// </summary>
    static class DownloaderFactory
    {
        /// <summary>
        /// Always the same singleton downloader shared by every caller.
        /// </summary>
        public static IDownloader GetDownloader() { return MyDownloader.Instance; }
    }
}
