/*
 * Drives the presentation browser dialog. It loads two lists on background workers: locally stored
 * presentations, and the signed-in user's online presentations. The user can import, delete,
 * download or pick a presentation. When a presentation is picked, its path, source and name are
 * written into the Response object and then RequestClose is raised. The local list follows
 * repository changes through ContentAdded and ContentRemoved handlers, which are attached in the
 * constructor and detached when the view closes. Presentations are stored as archives and are
 * unpacked into a folder on first selection or download; that folder becomes the response path.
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
    /// Viewmodel for BrowseMediaDialog when browsing presentations
    /// </summary>
    class BrowsePresentationDialogViewModel : BrowseMediaDialogViewModel
    {
        #region " Member Variables "
        /// <summary>
        /// Backing delegate for RequestClose; it is null while nobody is subscribed, so every raise
        /// below checks it first.
        /// </summary>
        private Action _RequestClose;
        /// <summary>
        /// The object passed in by the caller; the select and download paths write the chosen
        /// item's Path, Source and Name into it.
        /// </summary>
        private EONPresentation _Response;
        /// <summary>
        /// The dialog this view model serves; it owns the import dialog and its Closed event
        /// detaches the repository handlers.
        /// </summary>
        private BrowseMediaDialog _MainView;
        /// <summary>
        /// The logger is named after the declaring type, found through reflection on the field
        /// initializer's method.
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

        public EONPresentation Response
        {
            get { return _Response; }
            set { _Response = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="req"></param>
        /// <param name="view"></param>
        public BrowsePresentationDialogViewModel(EONPresentation req, BrowseMediaDialog view)
        {
            _Response = req;
            _MainView = view;
            // Repository events may come from a non-UI thread, so both handlers only queue their
            // list changes to the dispatcher.
            RepositoryManager.Instance.ContentAdded += new RepositoryManager.ContentAddedHandler(Instance_ContentAdded);
            RepositoryManager.Instance.ContentRemoved += new RepositoryManager.ContentRemovedHandler(Instance_ContentRemoved);
            if (_MainView != null)
            {
                // A freshly created delegate can be used for removal because delegate equality
                // compares target and method; without this, the repository would keep calling this
                // instance after the dialog closes.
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
                // BeginInvoke queues RemoveFromCollection on the UI dispatcher and returns at
                // once; only exceptions raised while scheduling reach the catch below.
                Application.Current.Dispatcher.BeginInvoke(new Action<string>(RemoveFromCollection), contentURL);
            }
            catch (Exception ex)
            {
                log.Error("Fail to remove!", ex);
            }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        public override void Initialize()
        {
            // The local and online loads run at the same time on separate workers; each completion
            // handler only touches its own list and loading bar.
            BackgroundWorker LoadAllLocalContentMetadataWorker = new BackgroundWorker();
            LoadAllLocalContentMetadataWorker.DoWork += delegate(object sender, DoWorkEventArgs e)
            {
                List<EonLocalContent> metadatas = RepositoryManager.Instance.LoadAllPresentationMetadataFromLocalStorage();
                e.Result = metadatas;
            };
            LoadAllLocalContentMetadataWorker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
            {
                // The bar is cleared first, so it disappears even when loading failed or returned
                // nothing.
                this.IsShowLocalLoadingBar = false;
                if (e != null && e.Error == null && e.Result != null)
                {
                    List<EonLocalContent> metadatas = e.Result as List<EonLocalContent>;
                    if (metadatas != null)
                    {
                        LocalPresentationViewModel vm = null;
                        foreach (EonLocalContent metadata in metadatas)
                        {
                            // Entries whose archive file no longer exists on disk are skipped, so
                            // the list shows only content that can actually be opened.
                            vm = new LocalPresentationViewModel(metadata);
                            // check if the content file exists
                            if (File.Exists(vm.ContentURL))
                            {
                                this.LocalContentList.Add(vm);
                            }
                        }
                    }
                }
            };

            BackgroundWorker LoadOnlineContentMetadataWorker = new BackgroundWorker();
            LoadOnlineContentMetadataWorker.DoWork += delegate(object sender, DoWorkEventArgs e)
            {
                // When the user is not logged in, the result is null and the completion handler
                // leaves the online list empty.
                if (CreatorUserProfile.Instance.isAuthenticated) // check if user still login
                {
                    e.Result = EEPortalServices.GetPowerpointListByUser(CreatorUserProfile.Instance.UserID);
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
                    EonMediaCollection powerpointLists = e.Result as EonMediaCollection;
                    foreach (EonMedia ppt in powerpointLists)
                    {
                        this.OnlineContentList.Add(ppt);
                    }
                }
            };

            // Both bars are shown before the workers start, and each completion handler hides its
            // own bar.
            this.IsShowLocalLoadingBar = true;
            this.IsShowOnlineLoadingBar = true;

            LoadAllLocalContentMetadataWorker.RunWorkerAsync();
            LoadOnlineContentMetadataWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Refresh the list of available content when the local repository is updated
        /// </summary>
        /// <param name="metadata"></param>
        void Instance_ContentAdded(EonLocalContent metadata)
        {
            LocalPresentationViewModel vm = new LocalPresentationViewModel(metadata);
            // The view model is built on the raising thread and the add is queued to the
            // dispatcher. Unlike Initialize, this path does not check that the file exists.
            Application.Current.Dispatcher.BeginInvoke(new Action<LocalPresentationViewModel>(AddNewContent), vm);
        }

        /// <summary>
        /// Add new content
        /// </summary>
        /// <param name="vm"></param>
        private void AddNewContent(LocalPresentationViewModel vm)
        {
            LocalContentList.Add(vm);
        }

        /// <summary>
        /// Remove the content from the collection
        /// </summary>
        /// <param name="contentURL"></param>
        private void RemoveFromCollection(string contentURL)
        {
            // Matches on the exact ContentURL string and removes only the first match; if nothing
            // matches, the list is unchanged.
            List<LocalContentViewModel> list = (from obj in this.LocalContentList where (obj as LocalPresentationViewModel).ContentURL == contentURL select obj).ToList();
            if (list.Count > 0)
            {
                LocalContentViewModel deletedObj = list.First();
                this.LocalContentList.Remove(deletedObj);
            }
        }

        /// <summary>
        /// Import Command
        /// </summary>
        /// <param name="obj"></param>
        protected override void ImportCommandExecute(object obj)
        {
            // Open a file dialog window for the user to locate his presentation
            Microsoft.Win32.OpenFileDialog openDialog = new Microsoft.Win32.OpenFileDialog();
            openDialog.Title = "Locate presentation file";
            openDialog.DefaultExt = ".ppt";
            openDialog.Filter = "Presentation File(*.ppt, *.pptx, *.pdf)|*.ppt;*.pptx;*.pdf";
            openDialog.Multiselect = false;
            // ShowDialog returns a nullable bool, so both a cancelled dialog (false) and no result
            // (null) skip the import.
            if (true == openDialog.ShowDialog())
            {
                // The import dialog is modal and owned by the browser. Its view model closes it
                // through RequestClose, and any new content reaches the list through ContentAdded.
                ImportPresentationDialogViewModel vm = new ImportPresentationDialogViewModel(openDialog.FileName);
                ImportPresentationDialog ImportFile = new ImportPresentationDialog();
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
            // Only local items can be selected here; any other object is ignored.
            LocalPresentationViewModel vm = obj as LocalPresentationViewModel;
            if (vm != null)
            {
                if (File.Exists(vm.ContentURL))
                {
                    // unpack the presentation if it has not been unpacked yet
                    string unpackedPath = vm.ContentURL.Replace(".zip", string.Empty);
                    // Replace removes every ".zip" in the path, for example "C:\p\EEP.7.Sales.zip"
                    // becomes "C:\p\EEP.7.Sales". Unpacking happens only when that folder does not
                    // exist yet, so later selections reuse it.
                    if (!Directory.Exists(unpackedPath))
                    {
                        ImportUtility.UnpackagePresentation(vm.ContentURL, unpackedPath);
                    }
                    // The response gets the unpacked folder, not the archive, as its path.
                    this._Response.Path = unpackedPath;
                    this._Response.Source = vm.ContentSource;
                    this._Response.Name = vm.Name;
                    if (_RequestClose != null)
                        _RequestClose();
                }
                else
                {
                    // Reached when the list entry points to an archive that has since disappeared
                    // from disk.
                    MessageBox.Show("Unable to select the current content. The content file is corrupted", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// Download item command
        /// </summary>
        /// <param name="obj"></param>
        protected override void DownloadItemCommandExecute(object obj)
        {
            // The item passed in is an online media entry; it is handed to the worker as its
            // argument.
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
                        // Builds the local archive name from the id, the media name without its
                        // extension, and the extension of the download URL. For example, ID 7,
                        // MediaName "Sales.pptx" and a URL ending in "f.zip" give
                        // "EEP.7.Sales.zip".
                        metadata.Filename = "EEP." + media.ID + "." + Path.GetFileNameWithoutExtension(media.MediaName) + Path.GetExtension(media.MediaURL); // Add EEP in front of the media source so that we know the content type
                        // RemoteID and Source keep the link back to the online item.
                        metadata.RemoteID = media.ID;
                        metadata.Source = media.MediaURL;
                        metadata.Content_Length = media.FileSize;
                        metadata.Type = ContentType.Presentation;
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
                        // When the import fails, e.Result stays null, so the completion handler
                        // hides the bar and leaves the dialog open.
                        e.Result = null;
                    }
                };
                DownloadMediaWorker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
                {
                    this.IsShowOnlineLoadingBar = false;
                    // Runs on the thread that started the worker, so unpacking and the close
                    // request happen there.
                    if (e.Error == null)
                    {
                        EonLocalContent metadata = e.Result as EonLocalContent;
                        if (metadata != null)
                        {
                            // unpack the downloaded presentation
                            string unpackedPath = Path.Combine(Configurations.PresentationsPath, Path.GetFileNameWithoutExtension(metadata.Filename));
                            // The folder name is the archive name without its extension, for
                            // example "EEP.7.Sales" under PresentationsPath, which matches the
                            // naming used when selecting local items.
                            if (!Directory.Exists(unpackedPath))
                            {
                                ImportUtility.UnpackagePresentation(Path.Combine(Configurations.PresentationsPath, metadata.Filename), unpackedPath);
                            }

                            // select the current item
                            this._Response.Path = unpackedPath;
                            this._Response.Source = metadata.Source;
                            this._Response.Name = metadata.Name;

                            // close the dialog
                            if (_RequestClose != null)
                                _RequestClose();
                        }
                    }
                };

                // The status text and bar are set before the worker starts and stay visible until
                // its completion handler runs.
                this.OnlineLoadingStatusText = "Downloading...";
                this.IsShowOnlineLoadingBar = true;
                DownloadMediaWorker.RunWorkerAsync(vm);
            }
        }

        /// <summary>
        /// Delete item command
        /// </summary>
        /// <param name="obj"></param>
        protected override void DeleteItemCommandExecute(object obj)
        {
            LocalPresentationViewModel vm = obj as LocalPresentationViewModel;

            // The conditions short-circuit, so the confirmation prompt is shown only for a local
            // item whose file exists; in any other case nothing happens.
            if ((vm != null) && (File.Exists(vm.ContentURL)) && (MessageBoxResult.Yes == MessageBox.Show("Are you sure you want to remove " + vm.Name + " from local repository?", "Remove Content From Local Repository", MessageBoxButton.YesNo, MessageBoxImage.Question)))
            {
                // remove the unpacked presentation if it exists
                string unpackedPath = vm.ContentURL.Replace(".zip", string.Empty);
                // The unpacked folder is removed before the archive; if that fails, the method
                // returns and the archive is kept.
                if (Directory.Exists(unpackedPath))
                {
                    // This is a recursive delete. If files in the folder are in use, the archive
                    // is left in place and the user is told.
                    try
                    {
                        Directory.Delete(unpackedPath, true);
                    }
                    catch (IOException ex)
                    {
                        log.Error("Fail to remove!", ex);
                        MessageBox.Show("Unable to delete the content because it is in use. You need to restart the application to be able to delete the content.", "Content is In Use", MessageBoxButton.OK, MessageBoxImage.Hand);
                        return;
                    }
                }
                // This method never edits LocalContentList itself; any list change arrives through
                // Instance_ContentRemoved.
                bool result = RepositoryManager.Instance.RemoveContentFromLocalStorage(vm.ContentURL);
                if (!result)
                {
                    MessageBox.Show("Unable to delete the content because it is in use. You need to restart the application to be able to delete the content.", "Content is In Use", MessageBoxButton.OK, MessageBoxImage.Hand);
                }
            }
        }
    }
}
