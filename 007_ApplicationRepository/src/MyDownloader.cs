/*
 * Wraps the shared download manager behind IDownloader and hands out integer ids for downloads.
 * DownloadFile creates a downloader, records it and an optional finish handler under the next id,
 * and queues it with the manager. The query methods look the downloader up by id while holding
 * download_lock. When the manager reports that a download ended, Instance_DownloadEnded finds its
 * id by matching the downloader object, calls the handler, and then drops both entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MyDownloader.Core;
using MyDownloader.Core.UI;
using MyDownloader.Core.Extensions;

using MyDownloader.Extension;
using MyDownloader.Extension.Protocols;

using System.Collections;
using System.Collections.Specialized;
using System.IO;

namespace ApplicationRepository
{
    /// <summary>
    /// Implementation of IDownloader interface class used to abstract the implementation of downloader
    /// </summary>
    sealed class MyDownloader : IDownloader
    {
        //Create singleton instance
        private static readonly MyDownloader instance = new MyDownloader();
        /// <summary>
        /// Property of singleton instance
        /// </summary>
        public static MyDownloader Instance 
        {
            get
            {
                return instance;
            }
        }

        private List<IExtension> extensions = new List<IExtension>();
        /// <summary>
        /// Last id handed out. It is incremented under download_lock, so the first download gets 1
        /// and no id repeats within a process.
        /// </summary>
        private int index;
        private object download_lock = new object();
        private object downloadend_lock = new object();
        /// <summary>
        /// Maps id to Downloader. An entry is removed only after a finish handler has run for it.
        /// </summary>
        private HybridDictionary download_list = new HybridDictionary();
        /// <summary>
        /// Maps id to DownloadEventFinishedHandler. Only ids that were given a non-null handler
        /// appear here.
        /// </summary>
        private HybridDictionary downloadendhandler_list = new HybridDictionary();

        private MyDownloader()
        {
            extensions.Add(new CoreExtention());
            extensions.Add(new HttpFtpProtocolExtension());            
            // Subscribed once, in the private constructor, so this one handler serves every
            // download.
            DownloadManager.Instance.DownloadEnded += new EventHandler<DownloaderEventArgs>(Instance_DownloadEnded);
        }

        /// <summary>
        /// Pauses every download in the shared manager, while the entries in download_list are
        /// kept.
        /// </summary>
        public void Release()
        {
            DownloadManager.Instance.PauseAll(); 
        }

        /// <summary>
        /// Matches the ended downloader by object reference against download_list to recover the id
        /// handed out by DownloadFile.
        /// </summary>
        void Instance_DownloadEnded(object sender, DownloaderEventArgs e)
        {
            int id = -1;
            lock (download_lock)
            {
                foreach (DictionaryEntry item in download_list)
                {
                    if (item.Value == e.Downloader)
                    {
                        //Invoke the downloadend handler
                        DownloadEventFinishedHandler handler = (DownloadEventFinishedHandler)downloadendhandler_list[item.Key];
                        // Without a handler the entry stays in download_list, so the download's
                        // state can still be queried after it ends.
                        if (handler == null)
                            break;

                        // The handler runs while download_lock is held and before the entry is
                        // removed. It can therefore still call the query methods on the same
                        // thread, because lock is reentrant. Other threads calling them wait until
                        // it returns.
                        handler((int)item.Key);
                        this.downloadendhandler_list.Remove(item.Key);
                        id = (int)item.Key;
                        break;
                    }
                }
            }            

            // After this removal, any query for the id throws from retrievedownload.
            lock (download_lock)
            {
                if (id != -1)
                    this.download_list.Remove(id);
            }
        }

        /// <summary>
        /// Download file from internet and return the download id
        /// </summary>
        /// <param name="url"></param>
        /// <param name="localfilepath"></param>
        /// <returns>download id</returns>
        public int DownloadFile(string url, string localfilepath, DownloadEventFinishedHandler finishedhandler)
        {
            lock (download_lock)
            {
                index = index + 1;
                // Deletes any existing file at the target path so no earlier file remains there
                // when the download is queued.
                if (File.Exists(localfilepath))
                    File.Delete(localfilepath);

                Downloader d = new global::MyDownloader.Core.Downloader(ResourceLocation.FromURL(url), null, localfilepath, 3);
                this.download_list.Add(this.index, d);
                if(finishedhandler!=null)
                    this.downloadendhandler_list.Add(this.index, finishedhandler);
                DownloadManager.Instance.Add(d, true);
                return this.index;
            }
        }

        /// <summary>
        /// Map myDownloader state to Application Repository implementation
        /// </summary>
        /// <param name="state"></param>
        /// <returns></returns>
        private FileDownloadState MapDownloadState(DownloaderState state)
        {
            switch (state)
            {
                case DownloaderState.EndedWithError:
                    return FileDownloadState.DownloadFailed;
                case DownloaderState.Ended:
                    return FileDownloadState.DownloadFinished;
                default:
                    return FileDownloadState.Downloading;
            }
        }

        /// <summary>
        /// Retrieve download state by using download id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public FileDownloadState RetrieveDownloadState(int id)
        {
            lock (download_lock)
            {
                Downloader dl = retrievedownload(id);
                return this.MapDownloadState(dl.State);
            }
        }

        /// <summary>
        /// retrieve Downloader object using download id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private Downloader retrievedownload(int id)
        {
            Downloader dl = (Downloader)this.download_list[id];
            if (dl == null)
                throw new Exception("Download does not exist!");
            return dl;
        }

        /// <summary>
        /// Retrieve time remaining for download
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public TimeSpan RetrieveTimeRemaining(int id)
        {
            lock (download_lock)
            {
                Downloader dl = retrievedownload(id);
                return dl.Left;
            }
        }

        /// <summary>
        /// Retrieve download progress
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int RetrieveDownloadProgress(int id)
        {
            lock (download_lock)
            {
                Downloader dl = retrievedownload(id);
                // If Progress carries a fraction, the cast truncates it, so 99.9 reports as 99.
                return (int)dl.Progress;
            }
        }

        public int GetRemoteFileSize(int downloadid)
        {
            lock (download_lock)
            {
                Downloader dl = retrievedownload(downloadid);
                return (int)dl.FileSize;
            }                         
        }

    }
}
