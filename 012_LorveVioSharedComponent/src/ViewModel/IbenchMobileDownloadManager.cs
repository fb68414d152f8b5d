namespace LorveVio.SharedComponent.ViewModel
{
    /// <summary>
    /// Same download manager for the Ibench Mobile templates; the owner copies DownloadedFiles.
    /// </summary>
    public class IbenchMobileDownloadManager : IdeskDownloadManager
    {
    }
}
