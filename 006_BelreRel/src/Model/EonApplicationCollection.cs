/*
 * Holds the installed applications as an observable list for binding and passes work on them to
 * the repository's application manager. License validation and update checks run on
 * BackgroundWorker threads. Only the update check returns data: a list of ids whose items get
 * NewVersionFound set in the completion handler. InitializeEonApplicationCollection fills the list
 * from local records and subscribes to the network monitor, whose disconnection event releases the
 * manager and marks every item's download as failed. New applications are built from store info,
 * added, and their download starts at once.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.IO;
using System.Net;
using System.Reflection;

namespace BelreRel.Model
{
    public class EonApplicationCollection : ObservableCollection<EonApplication>
    {
        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// This runs fire and forget: a failure is only logged, and no result reaches the caller.
        /// </summary>
        public void ValidateLicenseCache()
        {
            BackgroundWorker worker = new BackgroundWorker();
           
            worker.DoWork += (object sender, DoWorkEventArgs e) =>
                    {
                        ApplicationRepository.ApplicationRepositoryFactory.GetApplicationManager().ValidateLicenses();
                    };
            
                    worker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) =>
                    {
                        if (e.Error != null)
                        {
                            log.Error("Exception while validating license");
                        }
                    };

            worker.RunWorkerAsync();
        }

        public void GetEONApplicationUpdates()
        {
            
            BackgroundWorker worker = new BackgroundWorker();

            worker.DoWork += (object sender, DoWorkEventArgs e) =>
                {
                    e.Result = ApplicationRepository.ApplicationRepositoryFactory.GetApplicationManager().CheckForUpdate();
                };

            // RunWorkerCompleted runs on the starting thread when that thread has a
            // synchronization context, so starting from the UI thread keeps these item updates
            // there. Only the first item with a matching id is flagged, and ids not in the list
            // are ignored.
            worker.RunWorkerCompleted += (object sender, RunWorkerCompletedEventArgs e) =>
                {
                    if (e.Error != null)
                    {
                        log.Error("Exception during getting application update");
                        return;
                    }
                    List<int> updatedAppIds = e.Result as List<int>;
                    foreach (int appId in updatedAppIds)
                    {
                        foreach (EonApplication item in this)
                        {
                            if (item.ApplicationID == appId)
                            {
                                item.NewVersionFound = true;
                                break;
                            }

                        }
                    }
                };

            worker.RunWorkerAsync();
        }

        public bool IsMelroNoInstalled(int applicationID)
        {
            foreach (EonApplication item in this)
            {
                if (item.ApplicationID == applicationID)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The repository delete runs first, so if it throws, the item stays in the collection.
        /// </summary>
        public void RemoveEonApplication(EonApplication app)
        {
            ApplicationRepository.ApplicationRepositoryFactory.GetApplicationManager().DeleteApplication(app.ApplicationID);
            this.Remove(app);
        }

        private void Disconnection()
        {
            log.Debug("Internet disconnected, stopping all downloads..");
            ApplicationRepository.ApplicationRepositoryFactory.GetApplicationManager().Release();
            foreach (EonApplication app in this)
            {
                app.SetDownloadFailedStatus();
            }

        }

        public void InitializeEonApplicationCollection(List<ApplicationRepository.LocalApplicationInfor> localApps)
        {
            EonApplication app;
            foreach (ApplicationRepository.LocalApplicationInfor appInfo in localApps)
            {
                app = new EonApplication(appInfo);
                this.Add(app);
            }

            // Each call adds another subscription, and on every disconnection the handler runs
            // once per subscription.
            LorveVio.SharedComponent.NetworkMonitor.getInstance().disconnectionevent += Disconnection;
            LorveVio.SharedComponent.NetworkMonitor.getInstance().StartNetworkMonitoring();
        }

        /// <summary>
        /// Returns true only when the store knows appid and every step below finishes. A null info
        /// record, or any exception (logged at debug level), gives false. The thumbnail download is
        /// synchronous, so the calling thread waits on the network.
        /// </summary>
        public bool DownloadandInstallEonApplication(int userid,int appid)
        {
            try
            {
                CylaDor.ExperienceServices.AppStoreService.MelroNoInfo melrono = CylaDor.ExperienceServices.EEPAppStoreServices.GetAppInfo(appid);
                
                if (melrono != null)
                {
                    ApplicationRepository.LocalApplicationInfor li = new ApplicationRepository.LocalApplicationInfor();
                    li.ApplicationId = melrono.ApplicationID;
                    li.ApplicationDescription = melrono.Description;
                    li.ApplicationName = melrono.Name;
                    li.Timestamp = melrono.ApplicationTimeStamp;
                    li.ApplicationHelpUrl = melrono.ApplicationInfoURL;
                    li.CompanyName = melrono.CompanyName;
                    li.DisplayInformation = melrono.DisplayText;
                    // GetTempFileName creates an empty, uniquely named file, which DownloadFile
                    // then overwrites with the thumbnail.
                    li.LocalThumbnailPath = System.IO.Path.GetTempFileName();
                    WebClient client = new WebClient();
              
             
                    client.DownloadFile(melrono.ThumbnailURL, li.LocalThumbnailPath);
                    EonApplication eonapplication = new EonApplication(li);
                    // The item is added before its download starts, so bound views already list it
                    // when StartAppDownload runs.
                    this.Add(eonapplication);
                    eonapplication.StartAppDownload();
                    return true;
                }
                
            }

            catch (Exception x)
            {
                log.Debug(x);
            }
            return false;
        }
    }
}
