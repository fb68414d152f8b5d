/*
 * Imports a PowerPoint or PDF file as local presentation content and can also upload it to the
 * online portal. Construction makes a uniquely named content folder and decides whether upload is
 * offered. Initilize then converts the pages to JPEG files in a fresh temp folder on a background
 * worker and takes the first output file as the thumbnail. SaveCommandExecute must run after that
 * conversion: on a second worker it copies the pages into the content folder, zips them, stores
 * the thumbnail, uploads the zip if chosen and saves the metadata. Both workers report progress
 * through StatusMsg and IsShowStatus, and RequestClose tells the view to shut the dialog.
 */
using AlnoRa.Controller;
using BribeNor.Control.PresentationConversion;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;
using log4net;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Windows;

namespace AlnoRa.ViewModel
{
    class ImportPresentationDialogViewModel : ImportMediaDialogViewModelBase
    {
        /// <summary>
        /// Source file the user chose; read again at save time for its size.
        /// </summary>
        string _PPTFilePath;

        /// <summary>
        /// Receives the converted pages; its name plus .zip becomes the stored file name.
        /// </summary>
        string _ContentDirectoryPath;
            
        /// <summary>
        /// Filled by Initilize and read by SaveCommandExecute, so conversion must run before
        /// saving.
        /// </summary>
        string _TmpPath;

        public ImportPresentationDialogViewModel(string PPTFilePath)
        {
            _PPTFilePath = PPTFilePath;

            // EEC_ followed by the GUID as 32 hex digits without dashes, so each import gets its
            // own folder.
            string folderName = "EEC_" + System.Guid.NewGuid().ToString().Replace("-", "");
            _ContentDirectoryPath = Path.Combine(Configurations.PresentationsPath, folderName);

            // Created here, before conversion or save, so the folder exists even if the dialog
            // closes without saving.
            Directory.CreateDirectory(_ContentDirectoryPath);

            // Upload is offered only to a signed-in user with online storage; otherwise the upload
            // choice is also forced off so save never uploads.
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
            // Each call makes a new random folder, so pages from other conversions never mix in.
            _TmpPath = ImportUtility.GetTempDirectory();

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (sender, e) =>
            {
                FileInfo _PPTFileInfo = new FileInfo(_PPTFilePath);

                // A missing file ends the work without throwing, so the completion handler still
                // takes its success path and reports Ready.
                if (_PPTFileInfo == null || !_PPTFileInfo.Exists)
                {
                    MessageBox.Show(
                        _PPTFilePath + " is inaccessible",
                        "Conversion Error",
                        MessageBoxButton.OK);
                    log.Error("Can't access presentation file=" + _PPTFilePath);
                    return;
                }

                ConversionManager _ConversionManager = null;

                // Matching is exact and case-sensitive: .pdf uses PDF2JPEG, .ppt and .pptx use
                // PPT2JPEG, and anything else, including .PDF, leaves the manager null.
                if (_PPTFileInfo.Extension == ".pdf")
                {
                    _ConversionManager = new ConversionManager(BribeNor.Control.PresentationConversion.ConvertionMode.PDF2JPEG);
                }
                else if (_PPTFileInfo.Extension == ".pptx" || _PPTFileInfo.Extension == ".ppt")
                {
                    _ConversionManager = new ConversionManager(BribeNor.Control.PresentationConversion.ConvertionMode.PPT2JPEG);
                }

                // Posted to the UI dispatcher because this runs on the worker thread; BeginInvoke
                // does not wait.
                Application.Current.Dispatcher.BeginInvoke(new Action<string>(ChangeMsgStatus), "Opening" + Path.GetFileName(_PPTFilePath) + "...");
                if (_ConversionManager == null)
                {
                    MessageBox.Show("Unable to convert " + _PPTFilePath,
                        "Conversion Error",
                        MessageBoxButton.OK);
                    log.Error("Can't intialize ConversionManager");
                    return;
                }

                // Open must come before GetTotalPages and Convert; page images are written to
                // _TmpPath.
                _ConversionManager.Open(_PPTFilePath, _TmpPath);

                // Pages count from zero: a three-page deck converts pages 0, 1 and 2 and shows
                // those numbers.
                for (int i = 0; i < _ConversionManager.GetTotalPages(); i++)
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action<string>(ChangeMsgStatus), "Converting page " + i + " ...");
                    _ConversionManager.Convert(i);
                }

            };
            worker.RunWorkerCompleted += (sender, e) =>
            {
                // A converter exception arrives here as e.Error, and the dialog closes because
                // nothing usable was produced.
                if (e.Error != null)
                {
                    log.Error("Conversion of presentation failed, file=" + _PPTFilePath, e.Error);
                    MessageBox.Show("Unable to convert " + _PPTFilePath,
                        "Conversion Error",
                        MessageBoxButton.OK);
                    StatusMsg = "Conversion failed.";
                    IsShowStatus = false;
                    if (RequestClose != null)
                        RequestClose();
                    return;
                }

                // Whichever file GetFiles lists first becomes the thumbnail; with no output,
                // ThumbnailURL keeps its earlier value.
                FileInfo[] convertedFiles = new DirectoryInfo(_TmpPath).GetFiles();
                if (convertedFiles.Length > 0)
                    ThumbnailURL = convertedFiles[0].FullName;

                StatusMsg = "Ready.";
                IsShowStatus = false;
            };

            StatusMsg = "Analyzing ...";
            IsShowStatus = true;
            worker.RunWorkerAsync();
        }

        private void ChangeMsgStatus(string msg)
        {
            StatusMsg = msg;
        }

        protected override void SaveCommandExecute(object obj)
        {
            // Nothing happens when Validate fails, so the dialog stays open.
            if (Validate())
            {
                BackgroundWorker _ImportMediaWorker = new BackgroundWorker();

                _ImportMediaWorker.DoWork += (sender, e) =>
                {
                    //Create Content Metadata
                    EonLocalContent _LocalContent = new EonLocalContent();
                    _LocalContent.Name = _Name.Trim();
                    _LocalContent.Description = _Description;
                    // Records the size of the original presentation, not of the zip built below.
                    _LocalContent.Content_Length = new FileInfo(_PPTFilePath).Length; ;
                    _LocalContent.Type = LorveVio.Control.ContentRepository.Models.ContentType.Presentation;
                    _LocalContent.Source = string.Empty;
                    _LocalContent.ThumbnailSource = string.Empty;

                    //Copy converted content to new content directory
                    ImportUtility.CopyAll(_TmpPath, _ContentDirectoryPath);
                    // Writes the folder path plus .zip, so EEC_x gives EEC_x.zip beside it;
                    // returns an empty string if zipping fails.
                    string _CompressedFilePath = ImportUtility.PackagePresentation(_ContentDirectoryPath);

                    //Update saved content path
                    _LocalContent.Filename = Path.GetFileName(_CompressedFilePath);
                    // Named after the zip plus .jpg, e.g. EEC_x.zip.jpg, and copied with
                    // overwrite.
                    _LocalContent.Thumbnail = Path.Combine(Configurations.ThumbnailsPath, _LocalContent.Filename + ".jpg");
                    File.Copy(_ThumbnailURL, _LocalContent.Thumbnail, true);


                    if (_IsUploadToServer)
                    {
                        //Upload presentation to a hosting server
                        FileStream _UploadFile = null;

                        try
                        {
                            _UploadFile = File.OpenRead(_CompressedFilePath);
                            int RemoteId;
                            string URL;

                            CylaDor.ExperienceServices.UploadService.EonMedia uploadMedia = new CylaDor.ExperienceServices.UploadService.EonMedia();
                            // Remote name is the user's name plus the package's .zip extension.
                            uploadMedia.MediaName = _LocalContent.Name + Path.GetExtension(_CompressedFilePath);
                            uploadMedia.MediaFormat = CylaDor.ExperienceServices.UploadService.EonMediaFormat.PPTX;
                            uploadMedia.DateModified = System.DateTime.Now;
                            uploadMedia.Description = _LocalContent.Description;
                            uploadMedia.ThumbnailURL = Path.GetFileName(_LocalContent.Thumbnail);
                            uploadMedia.UserID = CreatorUserProfile.Instance.UserID;
                            uploadMedia.FileSize = _UploadFile.Length;
                            uploadMedia.Categories = new CylaDor.ExperienceServices.UploadService.EonCategoryCollection();

                            // Sends at most one category; with none chosen the collection stays
                            // empty.
                            if (_Category != null)
                            {
                                CylaDor.ExperienceServices.UploadService.EonCategory uploadCategory = new CylaDor.ExperienceServices.UploadService.EonCategory();
                                uploadCategory.ID = _Category.ID;
                                uploadCategory.Name = _Category.Name;
                                uploadCategory.ParentID = _Category.ParentID;

                                uploadMedia.Categories.Add(uploadCategory);
                            }

                            CylaDor.ExperienceServices.EEPortalUploadServices.UploadMedia(uploadMedia, _UploadFile, out RemoteId, out URL);

                            // A remote id of 0 counts as failure; the throw skips the metadata
                            // save, so no local record is written.
                            if (RemoteId == 0)
                            {
                                MessageBox.Show("Upload failed!, please try again later.");
                                throw new Exception("Upload of powerpoint failed");
                            }

                            _LocalContent.RemoteID = RemoteId;
                            _LocalContent.Source = URL;
                        }
                        catch (Exception ex)
                        {
                            log.Error("Exception when uploading to EEP", ex);
                            // Rethrown so the worker hands it to RunWorkerCompleted as e.Error.
                            throw ex;
                        }
                        finally
                        {
                            // Runs after success and failure alike, so the zip stream is closed
                            // either way.
                            if (_UploadFile != null)
                                _UploadFile.Close();
                        }
                    }


                    //Save metadata
                    RepositoryManager.Instance.SaveContentMetadataToLocalStorage(_LocalContent);

                };

                _ImportMediaWorker.RunWorkerCompleted += (sender, e) =>
                {
                    // Runs on the UI thread and closes the dialog whether the import succeeded or
                    // failed.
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
        /// Raised after a failed conversion and after every save attempt; with no subscriber
        /// nothing closes.
        /// </summary>
        public event Action RequestClose;
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    }
}
