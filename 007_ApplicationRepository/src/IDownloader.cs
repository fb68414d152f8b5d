/*
 * Contract for starting a file download that returns an integer id, then asking for its state,
 * time remaining, progress and remote size by that id.
 */
using System;

namespace ApplicationRepository
{
    interface IDownloader
    {
        int DownloadFile(string url, string localfilepath, DownloadEventFinishedHandler finishedhandler);
        FileDownloadState RetrieveDownloadState(int id);
        TimeSpan RetrieveTimeRemaining(int id);
        int RetrieveDownloadProgress(int id);
        int GetRemoteFileSize(int downloadid);        
    }
}
