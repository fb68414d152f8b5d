/*
 * Imports a video file as local content, with an optional thumbnail and an optional upload to the
 * online portal. The constructor sets a default thumbnail path, wires commands to pick or clear a
 * thumbnail, and offers upload only to a signed-in user with online storage. Initilize does no
 * conversion and only hides the status bar. After validation, SaveCommandExecute runs on a
 * background worker: it copies the video and thumbnail under a new unique name, uploads the
 * original file if chosen, saves the metadata and then closes the dialog through RequestClose.
 */
using log4net;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using AlnoRa.Controller;
using LorveVio.Control.ContentRepository.Models;
using LorveVio.Control.ContentRepository;

namespace AlnoRa.ViewModel
{
    class ImportVideoDialogViewModel : ImportMediaDialogViewModelBase
    {
        /// <summary>
        /// Read for its size, copied locally, and streamed from this path when uploading.
        /// </summary>
        string _VideoPath;

        public ImportVideoDialogViewModel(string VideoPath)
        {
            _VideoPath = VideoPath;
            // Relative path, resolved against the current directory; save copies it only if that
            // file exists.
            _ThumbnailURL = @"video.jpg";

            DeleteThumbnailCommand = new DelegateCommand<object>(DeleteThumbnailCommandExecute);
            SelectThumbnailCommand = new DelegateCommand<object>(SelectThumbnailCommandExecute);

            // Without online storage or sign-in, upload is both hidden and switched off, so save
            // never uploads.
            if (CreatorUserProfile.Instance.OnlineStorageEnabled() && CreatorUserProfile.Instance.isAuthenticated)
            {
                IsUploadEnabled = true;
            }
            else
            {
                IsUploadToServer = false;
                IsUploadEnabled = false;
            }
        }

        public ICommand DeleteThumbnailCommand { get; internal set; }
        public ICommand SelectThumbnailCommand { get; internal set; }

        protected void DeleteThumbnailCommandExecute(object obj)
        {
            // An empty path makes save skip the thumbnail copy and send an empty thumbnail name
            // when uploading.
            this.ThumbnailURL = string.Empty;
        }

        public bool _IsUploadEnabled;

        public bool IsUploadEnabled
        {
            get { return _IsUploadEnabled; }
            set
            {
                _IsUploadEnabled = value;
                OnPropertyChanged("IsUploadEnabled");
            }
        }

        public override void Initilize()
        {
            // Videos need no preparation, so the dialog is ready for input at once.
            IsShowStatus = false;
        }

        protected void SelectThumbnailCommandExecute(object obj)
        {
            OpenFileDialog _BrowseDLG = new OpenFileDialog();
            _BrowseDLG.Title = "Locate thumbnail file";
            _BrowseDLG.DefaultExt = ".jpg";
            _BrowseDLG.Filter = "Image Files(*.jpg, *png)|*.jpg;*.png";
            _BrowseDLG.Multiselect = false;

            // Cancelling the file dialog keeps the current thumbnail.
            if (_BrowseDLG.ShowDialog() == true)
            {
                this.ThumbnailURL = _BrowseDLG.FileName;
            }
        }

        protected override void SaveCommandExecute(object obj)
        {
            if (Validate())
            {
                BackgroundWorker _ImportMediaWorker = new BackgroundWorker();

                _ImportMediaWorker.DoWork += (sender, e) =>
                {
                    //Create Content Metadata
                    EonLocalContent _LocalContent = new EonLocalContent();
                    _LocalContent.Name = _Name.Trim();
                    _LocalContent.Description = _Description;
                    // Size of the source video in bytes.
                    _LocalContent.Content_Length = new FileInfo(_VideoPath).Length; ;
                    _LocalContent.Type = LorveVio.Control.ContentRepository.Models.ContentType.Video;
                    _LocalContent.Source = string.Empty;
                    _LocalContent.ThumbnailSource = string.Empty;


                    //Copy video
                    string newFilename = "EEC_" + System.Guid.NewGuid().ToString().Replace("-", "")
                        + Path.GetExtension(_VideoPath);

                    // For clip.mp4 the copy is EEC_ plus 32 hex digits plus .mp4 in VideosPath,
                    // and its thumbnail is that name plus .jpg, e.g. EEC_….mp4.jpg, in
                    // ThumbnailsPath.
                    string videoTargetFilePath = Path.Combine(Configurations.VideosPath , newFilename);
                    string thumbnailTargetPath = Path.Combine(Configurations.ThumbnailsPath, newFilename + ".jpg");

                    // Copies without overwrite; the fresh GUID name means the target does not
                    // exist yet. This runs before any upload, so if the upload fails the copied
                    // files stay on disk with no metadata.
                    File.Copy(_VideoPath, videoTargetFilePath);

                    _LocalContent.Filename = newFilename;
                    // Recorded even when no thumbnail file is copied below.
                    _LocalContent.Thumbnail = thumbnailTargetPath;
                    // The chosen thumbnail goes where the metadata points; a cleared or missing
                    // one leaves no thumbnail.
                    if (!string.IsNullOrEmpty(_ThumbnailURL) && File.Exists(_ThumbnailURL))
                        File.Copy(_ThumbnailURL, thumbnailTargetPath, true);


                    if (_IsUploadToServer)
                    {
                        //Upload video to a hosting server
                        FileStream _UploadFile = null;

                        try
                        {
                            // The upload reads the original video, not the copy just made.
                            _UploadFile = File.OpenRead(_VideoPath);
                            int RemoteId;
                            string URL;

                            CylaDor.ExperienceServices.UploadService.EonMedia uploadMedia = new CylaDor.ExperienceServices.UploadService.EonMedia();
                            uploadMedia.MediaName = _LocalContent.Name + Path.GetExtension(_VideoPath);
                            uploadMedia.MediaFormat = CylaDor.ExperienceServices.UploadService.EonMediaFormat.Video;
                            uploadMedia.Description = _LocalContent.Description;
                            // Sends only the thumbnail's file name; after the thumbnail is cleared
                            // this is an empty string.
                            uploadMedia.ThumbnailURL = Path.GetFileName(_ThumbnailURL);
                            uploadMedia.UserID = CreatorUserProfile.Instance.UserID;
                            uploadMedia.FileSize = _UploadFile.Length;
                            uploadMedia.DateModified = System.DateTime.Now;

                            uploadMedia.Categories = new CylaDor.ExperienceServices.UploadService.EonCategoryCollection();

                            if (_Category != null)
                            {
                                CylaDor.ExperienceServices.UploadService.EonCategory uploadCategory = new CylaDor.ExperienceServices.UploadService.EonCategory();
                                uploadCategory.ID = _Category.ID;
                                uploadCategory.Name = _Category.Name;
                                uploadCategory.ParentID = _Category.ParentID;

                                uploadMedia.Categories.Add(uploadCategory);
                            }

                            CylaDor.ExperienceServices.EEPortalUploadServices.UploadMedia(uploadMedia, _UploadFile, out RemoteId, out URL);

                            // A remote id of 0 counts as failure; the throw skips
                            // SaveContentMetadataToLocalStorage.
                            if (RemoteId == 0)
                            {
                                MessageBox.Show("Upload failed!, please try again later.");
                                throw new Exception("Upload of video failed");
                            }

                            _LocalContent.RemoteID = RemoteId;
                            _LocalContent.Source = URL;
                        }
                        catch (Exception ex)
                        {
                            log.Error("Exception when uploading to EEP", ex);
                            // Rethrown so RunWorkerCompleted receives it as e.Error and shows the
                            // import error.
                            throw ex;
                        }
                        finally
                        {
                            if (_UploadFile != null)
                                _UploadFile.Close();
                        }

                    }

                    // Reached only when no step above threw; with upload off, Source stays empty
                    // and RemoteID is never assigned.
                    RepositoryManager.Instance.SaveContentMetadataToLocalStorage(_LocalContent);
                };

                _ImportMediaWorker.RunWorkerCompleted += (sender, e) =>
                {
                    // Runs on the UI thread; the dialog closes after success and after failure
                    // alike.
                    IsShowStatus = false;
                    if (e.Error != null)
                    {
                        System.Windows.MessageBox.Show("Unknow exception when importing your media file. Please check the log for further details",
                            "Importing Error",
                            MessageBoxButton.OK,
                            MessageBoxImage.Exclamation);
                    }

                    if (RequestClose != null)
                        RequestClose();
                };

                StatusMsg = "Importing...";
                IsShowStatus = true;
                _ImportMediaWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// The view subscribes to close the dialog; with no subscriber the dialog stays open.
        /// </summary>
        public event Action RequestClose;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
