/*
 * Defines two status enums, one for downloads and one for online searches.
 */
namespace AlnoRa.Model
{
    internal enum DownloadingStatus { Queuing, Downloading, Pause, Finished, Failed, None }
}

namespace AlnoRa.ViewModel
{
    internal enum OnlineSearchState { IDLE, SEARCHING, ERROR, FINISH }
}
