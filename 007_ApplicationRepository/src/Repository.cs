/*
 * Declares the callback delegates and the IApplications interface that calling code uses to list,
 * delete and update installed applications, handle licenses and run downloads. Its license members
 * match IApplicationLicense, and its download-query members match IDownloader, except
 * GetRemoteFileSize, which returns long here.
 */
using System;
using System.Net;

namespace ApplicationRepository
{
    /// <summary>
    /// Receives the integer id that the download call returned, so the caller can match the
    /// callback to its download.
    /// </summary>
    public delegate void DownloadEventFinishedHandler(int id);
    public delegate void DownloadProgressHandler(DownloadProgressChangedEventArgs e);
    public delegate void DownloadCompleteHandler(LocalApplicationInfor localappinfo);

    public interface IApplications
    {
        System.Collections.Generic.List<LocalApplicationInfor> LoadApplications();
        bool DeleteApplication(int AppId);
        System.Collections.Generic.List<int> CheckForUpdate();
        LicenseInfor AutoActivateLicense(int userid, int appid);
        LicenseInfor ManualActivateLicense(string activationkey, int userid, int appid);
        LicenseInfor GetLicenseInfo(int appid);
        void ValidateLicenses();
        bool SaveLicenseInformation(LicenseInfor currLicenseInfo);
        int StartDownloadEonApplication(int appid, DownloadEventFinishedHandler downloadfinishedhandler);
        LocalApplicationInfor ProcessEonApplicationDownload(int appid);
        FileDownloadState RetrieveDownloadState(int id);
        TimeSpan RetrieveTimeRemaining(int id);
        int RetrieveDownloadProgress(int id);
        long GetRemoteFileSize(int downloadid);
        void Release();
    }
}
