/*
 * Wraps one portal content item as a bindable download entry. It works out where the content file,
 * its thumbnail and a resumable download record live, and it starts or resumes the transfer
 * through a DownloadManager. Progress and outcome show up in Status and
 * DownloadProgressPercentage, which raise property-change notifications. One constructor sets up a
 * fresh download in a random temp folder; the other restores an entry from a saved record XML and
 * works out its progress from the recorded bytes. When a transfer ends, or its content is found
 * already in the repository, control passes to DownloadMonitor to start the next download. A
 * Finished entry can then be imported into local storage along with its metadata.
 */
using System;
using System.IO;
using System.Net;
using System.Windows;
using AlnoRa.Controller;
using AlnoRa.Utilities;
using LorveVio.Control.ContentRepository;
using LorveVio.SharedComponent.Model;
using Configurations = LorveVio.Control.ContentRepository.Configurations;

using CylaDor.ExperienceServices;
using Alvavel.Libs.SceneFileManager.Utilities;
using static CylaDor.ExperienceServices.EEPortalServices;
using CylaDor.ExperienceServices.CreatorServices;
using Alvavel.Libs.Utilities;

namespace AlnoRa.Model
{
    internal class EonDownloadContent : ViewModelBase
    {
        private EonContent _content;
        private DownloadManager _contentdownloader;
        private DownloadManager _thumbnaildownloader;
        private DownloadRecord _downloadrecord;
       
        private RepositoryManager _repmanager;

        /// <summary>
        /// Paths of the content and thumbnail files; StartDownloadCommandExecute may point them at
        /// repository copies, and AddToMyContentCommandExecute imports whatever they point to.
        /// </summary>
        private string ContentDestination;
        private string ThumbnailDestination;
        private string DestinationDirectory;

        private DownloadingStatus _Status;
        private int _DownloadProgressPercentage;
        private bool _IsSelected;

        /// <summary>
        /// Setup shared by both constructors; only the content downloader gets progress and
        /// completion handlers, because the thumbnail is fetched separately with a blocking
        /// WebClient call.
        /// </summary>
        private void Init(EonContent c, RepositoryManager repmanager)
        {
            _content = c;
            _repmanager = repmanager;
            _contentdownloader = new DownloadManager();
            _downloadrecord = new DownloadRecord();
            _contentdownloader.ReportProgress += new DownloadManager.ReportProgressHandler(_downloader_ReportProgress);
            _contentdownloader.NotificationDownloadComplete += new DownloadManager.NotificationDownloadCompleteHandler(_downloader_NotificationDownloadComplete);
        }

        public EonDownloadContent(EonContent c, RepositoryManager repmanager)
        {
            Init(c, repmanager);
           
            // A random name under the temp folder; the directory itself is created only when a
            // fresh download first starts.
            DestinationDirectory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            // File names join the content ID with the last URL segment: ID 42 and a URL ending in
            // /scene.zip give EEP.42.scene.zip. The repository checks in
            // StartDownloadCommandExecute look for these same names.
            ContentDestination = Path.Combine(DestinationDirectory, "EEP." + _content.ID + "." + Path.GetFileName(_content.ContentURL));
            ThumbnailDestination = Path.Combine(DestinationDirectory, "EEP." + _content.ID + "." + Path.GetFileName(_content.ThumbnailURL));

            _thumbnaildownloader = new DownloadManager();

            // The record's XML sits beside the content file, named by appending .xml to the
            // content file's full name.
            _downloadrecord.Initialize(ContentDestination + ".xml", ContentDestination);

        }

        /// <summary>
        /// Restores an entry from a saved record: the record supplies the content path, and the
        /// destination folder is taken from that path.
        /// </summary>
        public EonDownloadContent(EonContent c, RepositoryManager repmanager, string xmlfilepath, string thumbnailpath)
        {
            Init(c, repmanager);

            _thumbnaildownloader = new DownloadManager();
            _downloadrecord.Initialize(xmlfilepath);
            ContentDestination = _downloadrecord.getDownloadFilePath();
            ThumbnailDestination = thumbnailpath;

            FileInfo contentFile = new FileInfo(ContentDestination);

            DestinationDirectory = contentFile.DirectoryName;
            double DownloadedBytes = _downloadrecord.getDownloadedBytes();
            double TotalFileLength = _downloadrecord.getTotalFileSize();

            // A zero total leaves progress and Status untouched. Otherwise the ratio is truncated:
            // 512 of 2048 bytes gives 25 and Pause, 2047 of 2048 gives 99 and still Pause, and
            // only a full count reaches Finished. Zero downloaded bytes keeps the default Status.
            if (TotalFileLength != 0)
            {
                DownloadProgressPercentage = (int)(DownloadedBytes / TotalFileLength * 100);
                if (DownloadProgressPercentage == 100)
                {
                    Status = DownloadingStatus.Finished;
                }
                else if (DownloadedBytes > 0)
                {
                    Status = DownloadingStatus.Pause;
                }
            }
        }

        void contentdownloader_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            DownloadProgressPercentage = e.ProgressPercentage;
        }


        //not used anywhere
        void contentdownloader_DownloadFileCompleted(object sender,System.ComponentModel.AsyncCompletedEventArgs e)
        {
            if (e.Error != null)
            {
               Status = DownloadingStatus.Failed;
            }
            else if (e.Cancelled)
            {
                Status = DownloadingStatus.Pause;
            }
            else
            {
                Status = DownloadingStatus.Finished;
            }

        }

        /// <summary>
        /// Maps the downloader's final state onto Status; a cancel becomes Pause so the record can
        /// resume later. Any other state leaves Status as it was. Whatever the outcome, the monitor
        /// is then told to start the next download.
        /// </summary>
        void _downloader_NotificationDownloadComplete(DownloadManager obj)
        {
            switch (obj.getDownloadState())
            {
                case DownloadManager.Download_State.CANCELLED:
                    Status = DownloadingStatus.Pause;
                    break;
                case DownloadManager.Download_State.SUCCESS:
                    // Only a successful transfer also raises the portal's download count for the
                    // current user.
                    Status = DownloadingStatus.Finished;

                    //for downloading
                    EEPortalServices.IncreaseContentDownloadCount(CreatorUserProfile.Instance.UserID, _content.ID);

                    break;
                case DownloadManager.Download_State.FAILED:
                    Status = DownloadingStatus.Failed;
                    break;

            }

            //if download completed 
            DownloadMonitor.Instance.StartNextDownload();

        }

        void _downloader_ReportProgress(int progress)
        {
            DownloadProgressPercentage = progress;
        }

        public EonContent ToEonContent()
        {
            return _content;
        }

        public string Name
        {
            get
            {
                return _content.Name;
            }
        }

        public long FileSize
        {
            get
            {
                return _content.FileSize;
            }
        }

        public string ThumbnailURL
        {
            get
            {
                return _content.ThumbnailURL;
            }
        }

        public DownloadingStatus Status
        {
            get
            {
                return _Status;
            }
            // Every set raises a change notification, even when the value is unchanged.
            set
            {
                _Status = value;
                OnPropertyChanged("Status");
            }
        }

        public int DownloadProgressPercentage
        {
            get
            {
                return _DownloadProgressPercentage;
            }
            set
            {
                _DownloadProgressPercentage = value;
                OnPropertyChanged("DownloadProgressPercentage");
            }
        }
        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                _IsSelected = value;
                OnPropertyChanged("IsSelected");
            }

        }

        public string Category
        {
            get
            {
                // Takes only the first category; an empty list makes this getter throw.
                return _content.Categories[0].Name;
            }
        }


        /// <summary>
        /// Returns false without doing anything while either downloader is busy or the entry is
        /// already Finished. Otherwise it returns true, whether it found the content already
        /// present, started a fresh transfer or resumed one.
        /// </summary>
        public bool StartDownloadCommandExecute(object obj)
        {

            if (!_contentdownloader.IsDownloading() && !_thumbnaildownloader.IsDownloading() && Status != DownloadingStatus.Finished)
            {
                // The repository copies carry the same file names as the download targets, so an
                // earlier import of this content is found by name.
                string repositoryContentPath = Path.Combine(Configurations.PrototypesPath, Path.GetFileName(ContentDestination));
                string repositoryThumbnailPath = Path.Combine(Configurations.ThumbnailsPath, Path.GetFileName(ThumbnailDestination));

                if (File.Exists(repositoryContentPath) && File.Exists(repositoryThumbnailPath))
                {
                    // When both files are present and the checksum matches the content URL,
                    // nothing needs downloading: the entry adopts the repository paths and
                    // completes at once.
                    if (DownloadValidator.ValidateChecksum(repositoryContentPath, _content.ContentURL))
                    {
                        ThumbnailDestination = repositoryThumbnailPath;
                        ContentDestination = repositoryContentPath;
                        DownloadProgressPercentage = 100;
                        Status = DownloadingStatus.Finished;
                        DownloadMonitor.Instance.StartNextDownload();
                        return true;
                    }

                    // A pair that fails the checksum is deleted; if a delete fails, the error is
                    // ignored and the download goes ahead.
                    try
                    {
                        if (File.Exists(repositoryContentPath)) File.Delete(repositoryContentPath);
                        if (File.Exists(repositoryThumbnailPath)) File.Delete(repositoryThumbnailPath);
                    }
                    catch (Exception ex) { /* fall through and still download */ }
                }

                // No recorded bytes means a fresh start; otherwise the record lets the manager
                // resume where it stopped.
                if (_downloadrecord.getDownloadedBytes() == 0)
                {
                    //create destination directory
                    if (!System.IO.Directory.Exists(DestinationDirectory))
                    {
                        System.IO.Directory.CreateDirectory(DestinationDirectory);
                    }

                    //ThumbNail does not need to have a checkpoint and it's too small to have such features
                    WebClient _tempDownloader = new WebClient();
                   
                    // The thumbnail is downloaded synchronously, so this call blocks until the
                    // file arrives, and any failure throws out of the method.
                    _tempDownloader.DownloadFile(new Uri(_content.ThumbnailURL), ThumbnailDestination);

                    Status = DownloadingStatus.Downloading;

                    // The content can already be in the repository when its thumbnail is not, a
                    // case the pair check above skips; a valid copy found here is adopted instead
                    // of downloading.
                    if (File.Exists(repositoryContentPath) && DownloadValidator.ValidateChecksum(repositoryContentPath, _content.ContentURL))
                    {
                        ContentDestination = repositoryContentPath;
                        DownloadProgressPercentage = 100;
                        Status = DownloadingStatus.Finished;

                        DownloadMonitor.Instance.StartNextDownload();
                        return true;
                    }

                    // Progress and the final state arrive later through the handlers wired up in
                    // Init.
                    _contentdownloader.StartDownload(_content.ContentURL, _downloadrecord);

                }//resume download
                else
                {
                    //resume function for the downloading process
                    _contentdownloader.StartDownload(_content.ContentURL, _downloadrecord);

                    // A resume does not fetch the thumbnail again; the first start fetched it
                    // before any content bytes were written.
                    Status = DownloadingStatus.Downloading;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Status is not changed here; it becomes Pause through the completion handler if the
        /// content downloader reports CANCELLED.
        /// </summary>
        public void StopDownloadCommandExecute(object obj)
        {
            _contentdownloader.StopDownload();
            _thumbnaildownloader.StopDownload();
        }

        public int getContentID()
        {
            return _content.ID;
        }
       
        public string getXmlDownloadConfigPath()
        {
            return _downloadrecord.getXmlFilePath();

        }

        public string getThumbNailFilePath()
        {
            return ThumbnailDestination;
        }
        /// <summary>
        /// Returns the record's path, which can differ from ContentDestination once a repository
        /// copy has been adopted.
        /// </summary>
        public string getDownloadFilePath()
        {
            return _downloadrecord.getDownloadFilePath();
        }

        /// <summary>
        /// Works only on a Finished entry. The content is converted to a local model and its file
        /// pair is imported from ContentDestination and ThumbnailDestination. Metadata is saved
        /// only when the import succeeds, and every other case returns false.
        /// </summary>
        public bool AddToMyContentCommandExecute(object obj)
        {
            if (_Status == DownloadingStatus.Finished)
            {
               

                LorveVio.Control.ContentRepository.Models.EonLocalContent localContent = ContentConversion.ConvertFromAlvavelContent(_content);
              
                
                //import the content too
                if (_repmanager.ImportContentToLocalStorage(ContentDestination, ThumbnailDestination, localContent.Type) == true)
                {
                    _repmanager.SaveContentMetadataToLocalStorage(localContent);
                    return true;
                }
               
            }
            return false;
            }

      }
}
