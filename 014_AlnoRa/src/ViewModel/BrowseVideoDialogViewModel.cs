/*
 * Drives the video browser dialog. It loads two lists on background workers: locally stored
 * videos, and the signed-in user's online videos. The user can import, delete, download or pick a
 * video. When a video is picked, its path, source and name are written into the Response object
 * and then RequestClose is raised. Videos need no unpacking, so the response path points straight
 * at the stored video file. The local list follows repository changes through ContentAdded and
 * ContentRemoved handlers, which are attached in the constructor, detached when the view closes,
 * and apply their list changes on the application dispatcher.
 */
using System;
using System.IO;
using System.Windows;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using AlnoRa.Model;
using AlnoRa.View;
using AlnoRa.Model.Media;
using AlnoRa.Controller;
using CylaDor.ExperienceServices.CreatorServices;
using LorveVio.Control.ContentRepository.Models;
using CylaDor.ExperienceServices;
using LorveVio.Control.ContentRepository;
using log4net;

using Configurations = LorveVio.Control.ContentRepository.Configurations;

namespace AlnoRa.ViewModel
{
    /// <summary>
    /// Viewmodel for BrowseMediaDialog when browsing videos
    /// </summary>
    class BrowseVideoDialogViewModel : BrowseMediaDialogViewModel
    {
        #region " Member Variables "
        /// <summary>
        /// Backing delegate for RequestClose; it is null with no subscribers, hence the null checks
        /// before each raise.
        /// </summary>
        private Action _RequestClose;
        /// <summary>
        /// The caller's object; the select and download paths write the chosen video's Path, Source
        /// and Name into it.
        /// </summary>
        private EONVideo _Response;
        /// <summary>
        /// Owner for the import dialog; its Closed event is where the repository handlers are
        /// detached.
        /// </summary>
        private BrowseMediaDialog _MainView;
        /// <summary>
        /// The logger is named after the declaring type, found through reflection.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region " Public Events and Delegates "

        public event Action RequestClose
        {
            add { _RequestClose += value; }
            remove { _RequestClose -= value; }
        }
        #endregion

        public EONVideo Response 
        {
            get { return _Response; }
            set { _Response = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="req"></param>
        /// <param name="view"></param>
        public BrowseVideoDialogViewModel(EONVideo req, BrowseMediaDialog view)
        {
            _Response = req;
            _MainView = view;
            // Repository events may come from a non-UI thread, so both handlers only queue their
            // list changes to the dispatcher.
            RepositoryManager.Instance.ContentAdded += new RepositoryManager.ContentAddedHandler(Instance_ContentAdded);
            RepositoryManager.Instance.ContentRemoved += new RepositoryManager.ContentRemovedHandler(Instance_ContentRemoved);
            if (_MainView != null)
            {
                // Removal with new delegate instances works because delegates with the same target
                // and method compare equal; this stops the repository from calling this instance
                // once the dialog is closed.
                _MainView.Closed += delegate(object sender, EventArgs e)
                {
                    RepositoryManager.Instance.ContentAdded -= new RepositoryManager.ContentAddedHandler(Instance_ContentAdded);
                    RepositoryManager.Instance.ContentRemoved -= new RepositoryManager.ContentRemovedHandler(Instance_ContentRemoved);
                };
            }
        }

        /// <summary>
        /// Refresh the list of available content when content is removed from the local repository
        /// </summary>
        /// <param name="contentURL"></param>
        void Instance_ContentRemoved(string contentURL)
        {
            try
            {
                // Only scheduling can fail here; exceptions thrown later inside
                // RemoveFromCollection run on the dispatcher and are not caught by this handler.
                Application.Current.Dispatcher.BeginInvoke(new Action<string>(RemoveFromCollection), contentURL);
            }
            catch (Exception ex)
            {
                log.Error("Fail to remove!", ex);
            }
        }

        /// <summary>
        /// Remove the content from the collection
        /// </summary>
        /// <param name="contentURL"></param>
        private void RemoveFromCollection(string contentURL)
        {
            // Matches the exact ContentURL string and removes only the first hit; if nothing
            // matches, the list is unchanged.
            List<LocalContentViewModel> list = (from obj in this.LocalContentList where (obj as LocalVideoViewModel).ContentURL == contentURL select obj).ToList();
            if (list.Count > 0)
            {
                LocalContentViewModel deletedObj = list.First();
                this.LocalContentList.Remove(deletedObj);
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            // The local and online loads run at the same time, each completion handler updating
            // only its own list and bar.
            BackgroundWorker LoadAllLocalContentMetadataWorker = new BackgroundWorker();
            LoadAllLocalContentMetadataWorker.DoWork += delegate(object sender, DoWorkEventArgs e)
            {
                List<EonLocalContent> metadatas = RepositoryManager.Instance.LoadAllVideoMetadataFromLocalStorage();
                e.Result = metadatas;
            };
            LoadAllLocalContentMetadataWorker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
            {
                if (e != null && e.Error == null && e.Result != null)
                {
                    List<EonLocalContent> metadatas = e.Result as List<EonLocalContent>;
                    if (metadatas != null)
                    {
                        LocalVideoViewModel vm = null;
                        foreach (EonLocalContent metadata in metadatas)
                        {
                            // Videos whose file is missing on disk are left out of the list.
                            vm = new LocalVideoViewModel(metadata);
                            // check if the content file exists
                            if (File.Exists(vm.ContentURL))
                            {
                                this.LocalContentList.Add(vm);
                            }
                        }
                    }
                }
                // Here the local bar is hidden after the list is filled, whether or not any result
                // arrived.
                this.IsShowLocalLoadingBar = false;
            };

            BackgroundWorker LoadOnlineContentMetadataWorker = new BackgroundWorker();
            LoadOnlineContentMetadataWorker.DoWork += delegate(object sender, DoWorkEventArgs e)
            {
                // When the user is not logged in, the null result leaves the online list empty.
                if (CreatorUserProfile.Instance.isAuthenticated) // check if user still login
                {
                    e.Result = EEPortalServices.GetVideoListByUser(CreatorUserProfile.Instance.UserID);
                }
                else
                {
                    e.Result = null;
                }
            };
            LoadOnlineContentMetadataWorker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
            {
                this.IsShowOnlineLoadingBar = false;
                if (e != null && e.Error == null && e.Result != null)
                {
                    EonMediaCollection videoList = e.Result as EonMediaCollection;
                    foreach (EonMedia video in videoList)
                    {
                        this.OnlineContentList.Add(video);
                    }
                }
            };

            // Both bars are shown before the workers start; each completion handler hides its own.
            this.IsShowLocalLoadingBar = true;
            this.IsShowOnlineLoadingBar = true;

            LoadAllLocalContentMetadataWorker.RunWorkerAsync();
            LoadOnlineContentMetadataWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Refresh the list of available content when the locaL repository is updated
        /// </summary>
        /// <param name="metadata"></param>
        void Instance_ContentAdded(EonLocalContent metadata)
        {
            LocalVideoViewModel vm = new LocalVideoViewModel(metadata);
            // The view model is created on the raising thread, and the add is queued for the
            // dispatcher; no file-exists check is made here.
            Application.Current.Dispatcher.BeginInvoke(new Action<LocalVideoViewModel>(AddNewContent), vm);
        }

        /// <summary>
        /// Add new content
        /// </summary>
        /// <param name="vm"></param>
        private void AddNewContent(LocalVideoViewModel vm)
        {
            LocalContentList.Add(vm);
        }

        /// <summary>
        /// Import Command
        /// </summary>
        /// <param name="obj"></param>
        protected override void ImportCommandExecute(object obj)
        {
            // Open a file dialog window for the user to locate his video
            Microsoft.Win32.OpenFileDialog openDialog = new Microsoft.Win32.OpenFileDialog();
            openDialog.Title = "Locate video file";
            openDialog.DefaultExt = ".mp4";
            openDialog.Filter = "Video Files(*.wmv, *.avi, *.mp4)|*.wmv;*.avi;*.mp4";
            openDialog.Multiselect = false;
            // A cancelled dialog returns false or null, and both skip the import.
            if (true == openDialog.ShowDialog())
            {
                // The modal import dialog is closed by its own view model through RequestClose,
                // and imported content reaches the list through ContentAdded.
                ImportVideoDialogViewModel vm = new ImportVideoDialogViewModel(openDialog.FileName);
                ImportVideoDialog ImportFile = new ImportVideoDialog();
                ImportFile.Owner = _MainView;
                vm.RequestClose += new Action(ImportFile.Close);
                ImportFile.DataContext = vm;
                ImportFile.Closed += delegate(object sender, EventArgs e)
                {

                };
                ImportFile.ShowDialog();
            }
        }

        /// <summary>
        /// Select item command
        /// </summary>
        /// <param name="obj"></param>
        protected override void SelectItemCommandExecute(object obj)
        {
            // Only local videos are acted on; any other object does nothing.
            if (obj is LocalVideoViewModel)
            {
                LocalVideoViewModel vm = obj as LocalVideoViewModel;
                if (vm != null)
                {
                    if (File.Exists(vm.ContentURL))
                    {
                        // The video file itself is the response path, with no unpacking step.
                        this._Response.Path = vm.ContentURL;
                        this._Response.Source = vm.ContentSource;
                        this._Response.Name = vm.Name;
                        if (_RequestClose != null)
                            _RequestClose();
                    }
                    else
                    {
                        // Shown when the stored video file has been removed from disk since the
                        // list was loaded.
                        MessageBox.Show("Unable to select the current content. The content file is corrupted", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                }
            }
            else // online
            {

            }
        }

        /// <summary>
        /// Download item command
        /// </summary>
        /// <param name="obj"></param>
        protected override void DownloadItemCommandExecute(object obj)
        {
            EonMedia vm = obj as EonMedia;
            if (vm != null)
            {
                BackgroundWorker DownloadMediaWorker = new BackgroundWorker();
                DownloadMediaWorker.DoWork += delegate(object sender, DoWorkEventArgs e)
                {
                    EonMedia media = e.Argument as EonMedia;
                    if (media != null)
                    {
                        EonLocalContent metadata = new EonLocalContent();
                        metadata.Name = media.MediaName;
                        metadata.Categories = new List<string>();
                        foreach (EonCategory category in media.Categories)
                        {
                            metadata.Categories.Add(category.Name);
                        }
                        // Names the stored file from the id, the media name without its extension,
                        // and the URL's extension. For example, ID 9, MediaName "Clip.avi" and a
                        // URL ending in ".mp4" give "EEP.9.Clip.mp4".
                        metadata.Filename = "EEP." + media.ID + "." + Path.GetFileNameWithoutExtension(media.MediaName) + Path.GetExtension(media.MediaURL); // Add EEP in front of the media source so that we know the content type
                        metadata.RemoteID = media.ID;
                        metadata.Source = media.MediaURL;
                        metadata.Content_Length = media.FileSize;
                        // Marks the entry as a video so the repository files it with the video
                        // content.
                        metadata.Type = ContentType.Video;
                        // download the content
                        if (RepositoryManager.Instance.ImportContentToLocalStorage(metadata))
                        {
                            // save the metadata
                            RepositoryManager.Instance.SaveContentMetadataToLocalStorage(metadata);
                            e.Result = metadata;
                        }
                    }
                    else
                    {
                        // A failed import also leaves e.Result null, so the completion handler
                        // only hides the bar and the dialog stays open.
                        e.Result = null;
                    }
                };
                DownloadMediaWorker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
                {
                    this.IsShowOnlineLoadingBar = false;
                    if (e.Error == null)
                    {
                        EonLocalContent metadata = e.Result as EonLocalContent;
                        if (metadata != null)
                        {
                            // select the current item
                            this._Response.Path = Path.Combine(Configurations.VideosPath, metadata.Filename);
                            this._Response.Source = metadata.Source;
                            this._Response.Name = metadata.Name;

                            // close the dialog
                            if (_RequestClose != null)
                                _RequestClose();
                        }
                    }
                };

                // The bar and status text stay visible until the completion handler hides the bar.
                this.IsShowOnlineLoadingBar = true;
                this.OnlineLoadingStatusText = "Downloading...";
                DownloadMediaWorker.RunWorkerAsync(vm);
            }
        }

        /// <summary>
        /// Delete item command
        /// </summary>
        /// <param name="obj"></param>
        protected override void DeleteItemCommandExecute(object obj)
        {
            LocalVideoViewModel vm = obj as LocalVideoViewModel;

            // The confirmation prompt appears only for a local video whose file exists; in every
            // other case the command does nothing.
            if ((vm != null) && (File.Exists(vm.ContentURL)) && (MessageBoxResult.Yes == MessageBox.Show("Are you sure you want to remove " + vm.Name + " from local repository?", "Remove Content From Local Repository", MessageBoxButton.YesNo, MessageBoxImage.Question)))
            {
                // The list is not edited here; any update comes through Instance_ContentRemoved.
                bool result = RepositoryManager.Instance.RemoveContentFromLocalStorage(vm.ContentURL);
                if(!result)
                {
                    MessageBox.Show("Unable to delete the content because it is in use. You need to restart the application to be able to delete the content.", "Content is In Use", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }
    }
}
