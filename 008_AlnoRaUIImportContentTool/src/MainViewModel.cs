/*
 * Drives a WPF window that collects metadata for one piece of content, shows it in a hosted
 * control, and hands the result to another window. Command-line options fill the view model when
 * the view loads. Assigning ContentInfo copies its fields into the editable Name, Description,
 * Keywords, type and category properties, and edits flow back into ContentInfo through one
 * PropertyChanged handler that the class subscribes to itself. Snapshots from the hosted control
 * are written to the temp folder, and a file watcher picks them up as the thumbnail. Import
 * validates the form, completes ContentInfo, writes a JPEG thumbnail and sends the JSON to the
 * window handle from the command line with WM_COPYDATA, then closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using System.IO;
using System.Net;

using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;

using Alvavel.Libs.Utilities;
using CylaDor.ExperienceServices.UploadService;

using SharedComponent = LorveVio.SharedComponent;

using Common = LorveVio.Control.ContentRepository;

using Newtonsoft.Json;
using AxQuavoTro;

using System.Collections.ObjectModel;
using Mono.Options;

namespace AlnoRa.UI.ImportContentTool
{
    /// <summary>
    /// View model for the import window. Every setter here checks equality first and then calls
    /// ValidateProperty and RaisePropertyChanged from the base class, so assigning an unchanged
    /// value raises no event.
    /// </summary>
    internal class MainViewModel : SharedComponent.Model.DomainObject
    {
        /// <summary>
        /// Subscribing to its own PropertyChanged routes every property change through
        /// OnPropertyChanged, where all syncing between properties and ContentInfo happens. It is
        /// done in the constructor so that it is in place before any property, including the first
        /// ContentInfo, is set.
        /// </summary>
        public MainViewModel()
        {
            PropertyChanged += this.OnPropertyChanged;
        }

        #region 'Command' handling

        ICommand closeCommad;
        /// <summary>
        /// Created on first read and stored through the private setter, so a binding gets one
        /// change notification and later reads return the same command instance. The other command
        /// properties follow the same pattern.
        /// </summary>
        public ICommand CloseCommad
        {
            get
            {
                if (this.closeCommad == null)
                {
                    this.CloseCommad = new DelegateCommand<object>(CloseCommandExecute);
                }

                return this.closeCommad;
            }

            private set
            {
                if (this.closeCommad != value)
                {
                    this.ValidateProperty(() => this.CloseCommad, value);
                    this.closeCommad = value;
                    this.RaisePropertyChanged(() => this.CloseCommad);
                }
            }
        }
        /// <summary>
        /// Bound to the close action and reused by ImportCommandExecute. Only a Window argument is
        /// acted on; with any other or a null argument the control keeps running and the window
        /// stays open. The hosted control is stopped before the window closes.
        /// </summary>
        private void CloseCommandExecute(object args)
        {
            Window wnd = args as Window;
            if (wnd != null)
            {
                if (TalmeZo != null)
                {
                    TalmeZo.Stop();
                }

                wnd.Close();
            }
        }

        ICommand takeSnaspshotComand;
        public ICommand TakeSnaspshotComand
        {
            get
            {
                if (this.takeSnaspshotComand == null)
                {
                    this.TakeSnaspshotComand = new DelegateCommand<object>(TakeSnapshotCommandExecute);
                }

                return this.takeSnaspshotComand;
            }

            private set
            {
                if (this.takeSnaspshotComand != value)
                {
                    this.ValidateProperty(() => this.TakeSnaspshotComand, value);
                    this.takeSnaspshotComand = value;
                    this.RaisePropertyChanged(() => this.TakeSnaspshotComand);
                }
            }
        }

        /// <summary>
        /// Runs once per stop because it unsubscribes itself before Shutdown, so a later stop of
        /// the same control does not call Shutdown again. Only an AxControl2 sender is handled; the
        /// TalmeZo setter attaches this handler just before Stop2.
        /// </summary>
        private void OnTalmeZoStopCompleted(object sender, EventArgs e)
        {
            AxControl2 ax = sender as AxControl2;
            if (ax == null) { return; }

            ax.OnStopComplete -= OnTalmeZoStopCompleted;
            ax.Shutdown(1);
        }

        ICommand importCommand;
        public ICommand ImportCommand
        {
            get
            {
                if (this.importCommand == null)
                {
                    this.ImportCommand = new DelegateCommand<object>(ImportCommandExecute);
                }

                return this.importCommand;
            }

            private set
            {
                if (this.importCommand != value)
                {
                    this.ValidateProperty(() => this.ImportCommand, value);
                    this.importCommand = value;
                    this.RaisePropertyChanged(() => this.ImportCommand);
                }
            }
        }
        /// <summary>
        /// Checks the form in a fixed order and stops at the first failure with a message box, so
        /// nothing in ContentInfo changes until every check passes. After that it completes
        /// ContentInfo, writes the thumbnail, sends the JSON and closes the window.
        /// </summary>
        private void ImportCommandExecute(object args)
        {
            #region Check for content Name

            if (string.IsNullOrWhiteSpace(Name))
            {
                MessageBox.Show("Please provide name of your content.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Allows only ASCII letters, digits and whitespace: "My Tree 2" passes, while "Tree-2"
            // and "Café" fail. The second pattern rejects a name made of whitespace alone, which
            // the first pattern would accept.
            System.Text.RegularExpressions.Regex alphanumericPattern = new System.Text.RegularExpressions.Regex("^[a-zA-Z0-9\\s]*$");
            System.Text.RegularExpressions.Regex blankOnlyPattern = new System.Text.RegularExpressions.Regex(@"^[\s]*$"); // check for blank spaces

            if (!alphanumericPattern.IsMatch(this.Name) || blankOnlyPattern.IsMatch(this.Name))
            {
                MessageBox.Show("You have provided an invalid name. Name should contain only alphanumeric characters", "Invalid name");
                return;
            }

            #endregion

            #region Check for content Type

            // Unknown is reached when ContentInfo carried a type that OnPropertyChanged does not
            // map to a form type.
            if (ContentType == EContentType.Unknown)
            {
                MessageBox.Show("Please select suitable type for your content.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            #endregion

            #region Check for content Description

            if (string.IsNullOrWhiteSpace(Description))
            {
                MessageBox.Show("Please provide description of your content.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            #endregion

            #region Check for content thumbnail

            // File.Exists returns false for a null or empty path, so a thumbnail cleared by
            // DeleteThumbnailCommand fails this check.
            if (!File.Exists(this.ThumbnailSource))
            {
                MessageBox.Show("Please provide the thumbnail for the content before importing.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            #endregion

            #region Check for content category

            // Only the primary category is required; the secondary one is optional and is
            // preferred below when it is set.
            if (SelectedPrimaryCategory == null)
            {
                MessageBox.Show("Please select suitable main category for your content.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            #endregion

            #region Check for content Ownership agreement

            // Both publishing checks apply only when PublishToServer is true; a local import needs
            // neither the agreement nor a privacy choice.
            if (PublishToServer && !AcceptLicenseAgreement)
            {
                MessageBox.Show("You are required to check the Ownership Agreement before uploading content to the server.", "Ownership Agreement Required", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            if (PublishToServer && PrivacySetting == EPrivacySettings.Unknown)
            {
                MessageBox.Show("Please select the privacy settings you would like to apply to your content.", "Error Message", MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            #endregion

            #region Content info update

            // One category name is appended to the list ContentInfo already holds: the secondary
            // name when one is selected, otherwise the primary name.
            if (SelectedSecondaryCategory != null)
            {
                ContentInfo.Categories.Add(SelectedSecondaryCategory.Name);
            }
            else
            {
                ContentInfo.Categories.Add(SelectedPrimaryCategory.Name);
            }

            // Order matters: the current Filename is saved as Source before
            // GenerateFilenamesForCreator replaces it. The thumbnail path uses the new Filename,
            // and the timestamp and header lookups below use Source.
            ContentInfo.Source = ContentInfo.Filename;
            ContentInfo.Filename = Common.Utility.GenerateFilenamesForCreator(ContentInfo);

            // The thumbnail is named after the new Filename with a .jpg extension in the
            // configured thumbnails folder. Thumbnail keeps only the file name, while
            // ThumbnailSource keeps the full path.
            ContentInfo.ThumbnailSource = Path.Combine(Common.Configurations.ThumbnailsPath, ContentInfo.Filename + ".jpg");
            ContentInfo.Thumbnail = Path.GetFileName(ContentInfo.ThumbnailSource);

            // Last_Modified keeps its earlier value when no timestamp is returned for the source.
            DateTime? lastMod = Common.Utility.GetLastModifiedTimestamp(ContentInfo.Source);
            if (lastMod.HasValue)
            {
                ContentInfo.Last_Modified = lastMod.Value;
            }

            // Size and MIME type are taken only when at least one header came back.
            // Convert.ToInt64 yields 0 when Content-Length is absent, because the lookup then
            // returns null.
            WebHeaderCollection collection = Common.Utility.GetWebHeaderCollection(ContentInfo.Source);
            if (collection != null && collection.Count > 0)
            {
                ContentInfo.Content_Length = Convert.ToInt64(collection[HttpResponseHeader.ContentLength]);
                ContentInfo.Content_Type = collection[HttpResponseHeader.ContentType];
            }

            // Author is the numeric user ID as text when the user is authenticated (for example
            // "42"); otherwise it is the local Windows user name.
            ContentInfo.Version = 1;
            ContentInfo.Author = IsUserAuthenticated ? UserId.ToString() : Environment.UserName;

            #endregion

            // Any earlier file at the target path is removed before the chosen image is converted
            // to JPEG there.
            if (File.Exists(ContentInfo.ThumbnailSource)) { File.Delete(ContentInfo.ThumbnailSource); }
            GuiUtilities.ImageToJPG(this.ThumbnailSource, ContentInfo.ThumbnailSource, true);

            // Serialized only after every update above, so the JSON carries the new filename,
            // thumbnail path, author and version.
            String strJson = JsonConvert.SerializeObject(ContentInfo);
            // Bit 1 is always set and bit 2 marks publishing, and 1024 is then added: a publish
            // sends 3 + 1024 = 1027, and a local import sends 1 + 1024 = 1025.
            long dwData = 1L;
            if (PublishToServer)
            {
                dwData |= 2L;
            }
            SharedComponent.Model.WindowsMessageHelper.COPYDATASTRUCT cd;
            cd.dwData = (IntPtr)(dwData + 1024L);
            cd.lpData = strJson;
            // Registering the code-pages provider lets GetEncoding(0) return the system ANSI code
            // page. cbData is the JSON's byte length in that encoding plus one, so an all-ASCII
            // JSON of 200 characters gives 201.
            System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
            cd.cbData = System.Text.Encoding.GetEncoding(0).GetBytes(strJson).Length + 1;

            // WM_COPYDATA
            SharedComponent.Model.WindowsMessageHelper.SendMessage((IntPtr)TargetHwnd, SharedComponent.Model.WindowsMessageHelper.WM_COPYDATA, (IntPtr)(int)PrivacySetting, ref cd);

            // The SendMessage call above passes the privacy setting as wParam and returns only
            // after the target window has handled the copied data. The window then closes through
            // the same path as the close command, so args must be the Window.
            CloseCommandExecute(args);
        }

        /// <summary>
        /// Created lazily on the temp folder with events off. TakeSnapshotCommandExecute turns
        /// events on just before a snapshot, and the Changed handler turns them off once the
        /// expected file appears.
        /// </summary>
        FileSystemWatcher fsThumbnailWatcher;
        private FileSystemWatcher FsThumbnailWatcher
        {
            get
            {
                if (this.fsThumbnailWatcher == null)
                {
                    this.fsThumbnailWatcher = new FileSystemWatcher(Path.GetTempPath());
                    this.fsThumbnailWatcher.Changed += OnFsThumbnailWatcherChanged;
                    this.fsThumbnailWatcher.EnableRaisingEvents = false;
                }

                return this.fsThumbnailWatcher;
            }
        }
        /// <summary>
        /// Raised for any changed file in the temp folder, on a thread-pool thread. Only the
        /// pending snapshot path, compared ignoring case, is acted on, and only once that file
        /// exists.
        /// </summary>
        private void OnFsThumbnailWatcherChanged(object source, FileSystemEventArgs args)
        {
            if (string.Compare(args.FullPath, this.thumbnailFilename, true) == 0)
            {
                if (File.Exists(this.thumbnailFilename))
                {
                    this.FsThumbnailWatcher.EnableRaisingEvents = false;
                    // Events are turned off first, so later writes to the same file no longer
                    // reach this handler.
                    this.ThumbnailSource = this.thumbnailFilename;
                }
            }
        }

        /// <summary>
        /// Deletes the previous snapshot and clears the thumbnail if it pointed there, then builds
        /// a new path. The hosted control writes the file, and OnFsThumbnailWatcherChanged picks it
        /// up as ThumbnailSource.
        /// </summary>
        private void TakeSnapshotCommandExecute(object args)
        {
            if (File.Exists(this.thumbnailFilename))
            {
                File.Delete(this.thumbnailFilename);
            }

            // This comparison is case-sensitive, unlike the ThumbnailSource setter, so a path that
            // differs only in letter case is not cleared here.
            if (string.Compare(ThumbnailSource, this.thumbnailFilename) == 0)
            {
                ThumbnailSource = "";
            }

            // The ContentInfo getter never returns null, so this return is taken only when no
            // hosted control exists.
            if (ContentInfo == null || TalmeZo == null) { return; }

            // For a Filename of "tree.obj" the snapshot goes to <temp>\tree.png. The watcher is
            // enabled before SaveSnapshot so that the write is seen.
            this.thumbnailFilename = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(ContentInfo.Filename) + ".png");
            this.FsThumbnailWatcher.EnableRaisingEvents = true;

            TalmeZo.SaveSnapshot(this.thumbnailFilename);
        }

        ICommand deleteThumbnailCommand;
        public ICommand DeleteThumbnailCommand
        {
            get
            {
                if (this.deleteThumbnailCommand == null)
                {
                    this.DeleteThumbnailCommand = new DelegateCommand<object>(DeleteThumbnailCommandExecute);
                }

                return this.deleteThumbnailCommand;
            }

            private set
            {
                if (this.deleteThumbnailCommand != value)
                {
                    this.ValidateProperty(() => this.DeleteThumbnailCommand, value);
                    this.deleteThumbnailCommand = value;
                    this.RaisePropertyChanged(() => this.DeleteThumbnailCommand);
                }
            }
        }
        /// <summary>
        /// Only the path is cleared; the image file itself stays on disk.
        /// </summary>
        private void DeleteThumbnailCommandExecute(object args)
        {
            ThumbnailSource = "";
        }
        #endregion

        /// <summary>
        /// Central sync point for property changes, chosen by the changed property's name. Several
        /// branches assign other properties, which raises this handler again; each such branch
        /// checks the current state first so the re-entry ends.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PropertySupport.ExtractPropertyName(() => IsReadOnly))
            {
                // IsReadOnly and IsEditable are kept opposite. Setting IsReadOnly to true while
                // IsEditable is true sets IsEditable to false. That re-enters the IsEditable
                // branch, which finds the two already different and only recomputes
                // IsPublishToServerEnabled.
                if (IsEditable == IsReadOnly) { IsEditable = !IsReadOnly; }
            }
            else if (e.PropertyName == PropertySupport.ExtractPropertyName(() => IsEditable))
            {
                if (IsReadOnly == IsEditable) { IsReadOnly = !IsEditable; }
                // Publishing is offered only when the form is editable, cloud storage is on and
                // the user is authenticated. The same expression is recomputed whenever any of the
                // three changes.
                IsPublishToServerEnabled = IsEditable && IsCloudStorageEnabled && IsUserAuthenticated;
            }
            else if (e.PropertyName == PropertySupport.ExtractPropertyName(() => ContentInfo))
            {
                // Copies the new ContentInfo into the form fields. Each assignment that changes a
                // field raises that field's branch below, which writes the value back into
                // ContentInfo trimmed.
                if (ContentInfo != null)
                {
                    Name = ContentInfo.Name;

                    Description = ContentInfo.Description;

                    // Several content types map to one form type: Object and Event show as Object,
                    // and Environment and Simulation show as Environment. When ContentType
                    // changes, its branch writes back, so the stored type becomes the type with
                    // the mapped value's number.
                    switch (ContentInfo.Type)
                    {
                        case Common.Models.ContentType.Object:
                        case Common.Models.ContentType.Event:
                            ContentType = EContentType.Object;
                            break;

                        case Common.Models.ContentType.Environment:
                        case Common.Models.ContentType.Simulation:
                            ContentType = EContentType.Environment;
                            break;

                        case Common.Models.ContentType.Avatar:
                            ContentType = EContentType.Avatar;
                            break;

                        default:
                            ContentType = EContentType.Unknown;
                            break;
                    }

                    Keywords = ContentInfo.Keywords;

                    // Walks the saved category names in order and stops at the first non-blank
                    // name that matches a secondary category, ignoring case. That match selects
                    // the secondary and supplies its parent ID. The lookup uses whatever
                    // PrimaryCategories and SecondaryCategories hold at this moment.
                    if (ContentInfo.Categories != null && ContentInfo.Categories.Count > 0)
                    {
                        int primId = -1;
                        bool found = false;
                        foreach (string cat in ContentInfo.Categories)
                        {
                            found = false;
                            if (!string.IsNullOrWhiteSpace(cat))
                            {
                                foreach (EonCategory secCat in SecondaryCategories)
                                {
                                    if (string.Compare(secCat.Name, cat, true) == 0)
                                    {
                                        this.SelectedSecondaryCategory = secCat;
                                        primId = secCat.ParentID;

                                        found = true;
                                        break;
                                    }
                                }
                            }

                            if (found) { break; }
                        }

                        // When no name matched, the primary category with ID 12 is chosen; if no
                        // primary has the wanted ID, the selection is left as it was. Selecting a
                        // primary refills DynamicSecondaryCategories through its branch.
                        if (primId == -1) { primId = 12; }
                        foreach (EonCategory primCat in PrimaryCategories)
                        {
                            if (primCat.ID == primId)
                            {
                                this.SelectedPrimaryCategory = primCat;
                                break;
                            }
                        }
                    }
                    // A blank Thumbnail falls back to ThumbnailSource. A Thumbnail that does not
                    // exist at its stored path is looked up by file name in the thumbnails folder,
                    // so C:\old\a.jpg becomes <ThumbnailsPath>\a.jpg.
                    if (string.IsNullOrWhiteSpace(ContentInfo.Thumbnail))
                    {
                        ContentInfo.Thumbnail = ContentInfo.ThumbnailSource;
                    }
                    else if (!File.Exists(ContentInfo.Thumbnail))
                    {
                        ContentInfo.Thumbnail = Path.Combine(Common.Configurations.ThumbnailsPath, Path.GetFileName(ContentInfo.Thumbnail));
                    }
                    ThumbnailSource = ContentInfo.Thumbnail;
                }
            }
            else if (e.PropertyName == PropertySupport.ExtractPropertyName(() => SelectedPrimaryCategory))
            {
                // Cleared and refilled in place rather than replaced, so a bound list sees each
                // change. It stays empty while no primary category is selected.
                DynamicSecondaryCategories.Clear();
                if (SelectedPrimaryCategory != null)
                {
                    foreach (EonCategory secCat in SecondaryCategories)
                    {
                        if (secCat.ParentID == SelectedPrimaryCategory.ID)
                        {
                            DynamicSecondaryCategories.Add(secCat);
                        }
                    }
                }
            }
            else if (e.PropertyName == PropertySupport.ExtractPropertyName(() => Name))
            {
                if (ContentInfo != null)
                {
                    // Name, Description and Keywords are stored trimmed in ContentInfo, while the
                    // form keeps the text as typed.
                    ContentInfo.Name = this.Name.Trim();
                }
            }
            else if (e.PropertyName == PropertySupport.ExtractPropertyName(() => ContentType))
            {
                if (ContentInfo != null)
                {
                    // Cast by underlying number, so the stored type is the
                    // Common.Models.ContentType that has the same numeric value as the form's
                    // choice.
                    ContentInfo.Type = (Common.Models.ContentType)ContentType;
                }
            }
            else if (e.PropertyName == PropertySupport.ExtractPropertyName(() => Description))
            {
                if (ContentInfo != null)
                {
                    ContentInfo.Description = this.Description.Trim();
                }
            }
            else if (e.PropertyName == PropertySupport.ExtractPropertyName(() => Keywords))
            {
                if (ContentInfo != null)
                {
                    ContentInfo.Keywords = this.Keywords.Trim();
                }
            }
            else if (e.PropertyName == PropertySupport.ExtractPropertyName(() => IsCloudStorageEnabled))
            {
                IsPublishToServerEnabled = IsEditable && IsCloudStorageEnabled && IsUserAuthenticated;
            }
            else if (e.PropertyName == PropertySupport.ExtractPropertyName(() => IsUserAuthenticated))
            {
                IsPublishToServerEnabled = IsEditable && IsCloudStorageEnabled && IsUserAuthenticated;
            }
        }

        Common.Models.EonLocalContent contentInfo;
        /// <summary>
        /// Never returns null: the first read creates an empty EonLocalContent through the setter.
        /// That raises the ContentInfo branch of OnPropertyChanged, which loads the empty values
        /// into the form.
        /// </summary>
        public Common.Models.EonLocalContent ContentInfo
        {
            get
            {
                if (contentInfo == null)
                {
                    ContentInfo = new Common.Models.EonLocalContent();
                }

                return contentInfo;
            }

            set
            {
                if (value != contentInfo)
                {
                    this.ValidateProperty(() => this.ContentInfo, value);
                    contentInfo = value;
                    this.RaisePropertyChanged(() => this.ContentInfo);
                }
            }
        }

        string contentInfoJson;
        public string ContentInfoJson
        {
            get { return contentInfoJson; }
            set
            {
                if (value != contentInfoJson)
                {
                    this.ValidateProperty(() => this.ContentInfoJson, value);
                    contentInfoJson = value;
                    this.RaisePropertyChanged(() => this.ContentInfoJson);
                }
            }
        }

        AxControl2 talmeZo;
        public AxControl2 TalmeZo
        {
            get { return talmeZo; }
            set
            {
                if (value != talmeZo)
                {
                    this.ValidateProperty(() => this.TalmeZo, value);

                    // The old control is stopped asynchronously, and Shutdown runs in
                    // OnTalmeZoStopCompleted once the stop finishes. A control that is already
                    // disposed or disposing is skipped, since calling into it would fail.
                    if (talmeZo != null && !talmeZo.IsDisposed && !talmeZo.Disposing)
                    {
                        talmeZo.OnStartComplete -= OnTalmeZoStartCompleted;
                        talmeZo.OnEvent -= OnTalmeZoEvent;
                        talmeZo.OnStopComplete += OnTalmeZoStopCompleted;
                        talmeZo.Stop2(0);
                    }

                    // The setter stops the previous control but attaches no handlers to the new
                    // one; OnViewLoaded subscribes them after assigning it.
                    talmeZo = value;
                    this.RaisePropertyChanged(() => this.TalmeZo);
                }
            }
        }

        string simulationFile = "";
        /// <summary>
        /// SimulationFile, ThumbnailSource and Keywords compare ignoring case, so a change only in
        /// letter case raises no notification. Name and Description compare case-sensitively.
        /// </summary>
        public string SimulationFile
        {
            get { return simulationFile; }
            set
            {
                if (string.Compare(value, simulationFile, true) != 0)
                {
                    this.ValidateProperty(() => this.SimulationFile, value);
                    simulationFile = value;
                    this.RaisePropertyChanged(() => this.SimulationFile);
                }
            }
        }

        string thumbnailSource;
        public string ThumbnailSource
        {
            get { return thumbnailSource; }
            set
            {
                if (string.Compare(value, thumbnailSource, true) != 0)
                {
                    this.ValidateProperty(() => this.ThumbnailSource, value);
                    thumbnailSource = value;
                    this.RaisePropertyChanged(() => this.ThumbnailSource);
                }
            }
        }

        string name;
        string thumbnailFilename;
        public string Name
        {
            get { return name; }
            set
            {
                if (string.Compare(value, name) != 0)
                {
                    this.ValidateProperty(() => this.Name, value);
                    name = value;
                    this.RaisePropertyChanged(() => this.Name);
                }
            }
        }

        /// <summary>
        /// Defaults to Object, so a fresh form already passes the Unknown type check in import.
        /// </summary>
        EContentType contentType = EContentType.Object;

        public EContentType ContentType
        {
            get { return contentType; }
            set
            {
                if (value != contentType)
                {
                    this.ValidateProperty(() => this.ContentType, value);
                    contentType = value;
                    this.RaisePropertyChanged(() => this.ContentType);
                }
            }
        }

        string description;
        public string Description
        {
            get { return description; }
            set
            {
                if (string.Compare(value, description) != 0)
                {
                    this.ValidateProperty(() => this.Description, value);
                    description = value;
                    this.RaisePropertyChanged(() => this.Description);
                }
            }
        }

        string keywords;
        public string Keywords
        {
            get { return keywords; }
            set
            {
                if (string.Compare(value, keywords, true) != 0)
                {
                    this.ValidateProperty(() => this.Keywords, value);
                    keywords = value;
                    this.RaisePropertyChanged(() => this.Keywords);
                }
            }
        }

        bool isTalmeZoReady;
        /// <summary>
        /// The private setter means only OnViewLoaded and OnTalmeZoStartCompleted change this
        /// value.
        /// </summary>
        public bool IsTalmeZoReady
        {
            get { return isTalmeZoReady; }
            private set
            {
                if (isTalmeZoReady != value)
                {
                    this.ValidateProperty(() => this.IsTalmeZoReady, value);
                    isTalmeZoReady = value;
                    this.RaisePropertyChanged(() => this.IsTalmeZoReady);
                }
            }
        }

        #region Event handler

        /// <summary>
        /// The control must be created and attached to the host before the arguments are read,
        /// because the setup that follows uses it. Start2 then starts it asynchronously, and
        /// IsTalmeZoReady turns true in OnTalmeZoStartCompleted.
        /// </summary>
        public void OnViewLoaded(object sender, RoutedEventArgs e)
        {
            MainWindow view = sender as MainWindow;

            if (view != null)
            {
                view.TalmeZoHost.Child = TalmeZo = new AxControl2();
            }

            // Each recognized option in App.Args sets its property, which raises OnPropertyChanged
            // at once. A content option therefore fills the form during this call, and the line
            // after it reads the parsed SimulationFile.
            ProcessCommandLineArguments(App.Args);

            TalmeZo.SimulationFile = this.SimulationFile;
            TalmeZo.PrototypebaseURL = Common.Configurations.PrototypesPath;
            TalmeZo.OnStartComplete += OnTalmeZoStartCompleted;
            TalmeZo.OnEvent += OnTalmeZoEvent;

            // Reset before Start2, so bindings see the control as not ready until
            // OnTalmeZoStartCompleted sets the value again.
            IsTalmeZoReady = false;
            TalmeZo.Start2(0);
        }
        /// <summary>
        /// Detaches itself so it runs once per start. It sends the content's Filename to the
        /// control as a PrototypeName event when one is set. IsTalmeZoReady turns true even when no
        /// filename was sent.
        /// </summary>
        private void OnTalmeZoStartCompleted(object sender, EventArgs e)
        {
            if (TalmeZo != null)
            {
                TalmeZo.OnStartComplete -= OnTalmeZoStartCompleted;

                if (ContentInfo != null && !string.IsNullOrWhiteSpace(contentInfo.Filename))
                {
                    object varData = ContentInfo.Filename;

                    TalmeZo.SendEvent("PrototypeName", ref varData);
                }

                IsTalmeZoReady = true;
            }
        }
        private void OnTalmeZoEvent(object sender, _IControlEvent_OnEventEvent e)
        {
            if (TalmeZo == null) { return; }
        }
        #endregion

        #region Command line processing
        /// <summary>
        /// Options are applied in the order they appear in Args, each through its property setter,
        /// and a trailing '=' in an option name means a value is required. Convert.ToBoolean
        /// accepts only "True" or "False" in any letter case, and the integer conversions accept
        /// only numbers; other text throws. Arguments that Parse does not recognize are returned by
        /// it and ignored here.
        /// </summary>
        internal void ProcessCommandLineArguments(string[] Args)
        {
            if (Args != null && Args.Length > 0)
            {
                Mono.Options.OptionSet p = new Mono.Options.OptionSet();

                p.Add("s|sim=", "The {SIMULATION_FILE} to be load.", (string v) => SimulationFile = v)          //Simulation file
                 .Add("c|content=", "The {DATA} to be displayed.", (string v) => ContentInfo = JsonConvert.DeserializeObject<Common.Models.EonLocalContent>(v))
                 .Add("r|readOnly=", "The {READ_ONLY} attribute.", (string v) => IsReadOnly = Convert.ToBoolean(v))
                 .Add("pri|primary=", "List of available {PRIMARY} categories.", (string v) => PrimaryCategories = JsonConvert.DeserializeObject<EonCategoryCollection>(v))
                 .Add("sec|secondary=", "List of available {SECONDARY} categories.", (string v) => SecondaryCategories = JsonConvert.DeserializeObject<EonCategoryCollection>(v))
                 .Add("uid|userId=", "The {USER_ID} attribute.", (string v) => UserId = Convert.ToInt32(v))
                 .Add("auth|authenticated=", "If the user is {AUTHENTICATED} or not.", (string v) => IsUserAuthenticated = Convert.ToBoolean(v))
                 .Add("cloud|cloudStorage=", "Check if {CLOUD_STORAGE} is enabled or not.", (string v) => IsCloudStorageEnabled = Convert.ToBoolean(v))
                 .Add("hwnd|handleWindow=", "{HANDLE} of target window.", (string v) => TargetHwnd = Convert.ToInt64(v));

                p.Parse(Args);
            }
        }
        #endregion

        long targetHwnd;
        /// <summary>
        /// Handle of the window that receives the WM_COPYDATA message on import. It stays 0 when no
        /// hwnd option was given.
        /// </summary>
        public long TargetHwnd
        {
            get { return targetHwnd; }
            set
            {
                if (value != targetHwnd)
                {
                    this.ValidateProperty(() => this.TargetHwnd, value);
                    targetHwnd = value;
                    this.RaisePropertyChanged(() => this.TargetHwnd);
                }
            }
        }

        bool isReadOnly;
        public bool IsReadOnly
        {
            get { return isReadOnly; }
            set
            {
                if (value != isReadOnly)
                {
                    this.ValidateProperty(() => this.IsReadOnly, value);
                    isReadOnly = value;
                    this.RaisePropertyChanged(() => this.IsReadOnly);
                }
            }
        }

        int userId = -1;
        /// <summary>
        /// Stays -1 until a userId option is parsed. It is used only as the author when
        /// IsUserAuthenticated is true.
        /// </summary>
        public int UserId
        {
            get { return userId; }
            set
            {
                if (value != userId)
                {
                    this.ValidateProperty(() => this.UserId, value);
                    userId = value;
                    this.RaisePropertyChanged(() => this.UserId);
                }
            }
        }

        bool isUserAuthenticated;
        public bool IsUserAuthenticated
        {
            get { return isUserAuthenticated; }
            set
            {
                if (value != isUserAuthenticated)
                {
                    this.ValidateProperty(() => this.IsUserAuthenticated, value);
                    isUserAuthenticated = value;
                    this.RaisePropertyChanged(() => this.IsUserAuthenticated);
                }
            }
        }

        bool isCloudStorageEnabled;
        public bool IsCloudStorageEnabled
        {
            get { return isCloudStorageEnabled; }
            set
            {
                if (value != isCloudStorageEnabled)
                {
                    this.ValidateProperty(() => this.IsCloudStorageEnabled, value);
                    isCloudStorageEnabled = value;
                    this.RaisePropertyChanged(() => this.IsCloudStorageEnabled);
                }
            }
        }

        bool isEditable = true;
        /// <summary>
        /// Starts true while IsReadOnly starts false, matching the opposite pairing that
        /// OnPropertyChanged maintains.
        /// </summary>
        public bool IsEditable
        {
            get { return isEditable; }
            set
            {
                if (value != isEditable)
                {
                    this.ValidateProperty(() => this.IsEditable, value);
                    isEditable = value;
                    this.RaisePropertyChanged(() => this.IsEditable);
                }
            }
        }

        bool isPublishToServerEnabled;
        public bool IsPublishToServerEnabled
        {
            get { return isPublishToServerEnabled; }
            set
            {
                if (value != isPublishToServerEnabled)
                {
                    this.ValidateProperty(() => this.IsPublishToServerEnabled, value);
                    isPublishToServerEnabled = value;
                    this.RaisePropertyChanged(() => this.IsPublishToServerEnabled);
                }
            }
        }

        EonCategoryCollection primaryCategories;
        public EonCategoryCollection PrimaryCategories
        {
            get { return primaryCategories; }
            set
            {
                if (value != primaryCategories)
                {
                    this.ValidateProperty(() => this.PrimaryCategories, value);
                    primaryCategories = value;
                    RaisePropertyChanged(() => this.PrimaryCategories);
                }
            }
        }

        EonCategoryCollection secondaryCategories;
        public EonCategoryCollection SecondaryCategories
        {
            get { return secondaryCategories; }
            set
            {
                if (value != secondaryCategories)
                {
                    this.ValidateProperty(() => this.SecondaryCategories, value);
                    secondaryCategories = value;
                    RaisePropertyChanged(() => this.SecondaryCategories);
                }
            }
        }

        ObservableCollection<EonCategory> dynamicSecondaryCategories = new ObservableCollection<EonCategory>();
        /// <summary>
        /// Holds only the children of SelectedPrimaryCategory, matched by ParentID, and is rebuilt
        /// each time that selection changes.
        /// </summary>
        public ObservableCollection<EonCategory> DynamicSecondaryCategories
        {
            get { return dynamicSecondaryCategories; }
            set
            {
                if (value != dynamicSecondaryCategories)
                {
                    this.ValidateProperty(() => this.DynamicSecondaryCategories, value);
                    dynamicSecondaryCategories = value;
                    RaisePropertyChanged(() => this.DynamicSecondaryCategories);
                }
            }
        }

        EonCategory selectedPrimaryCategory;
        public EonCategory SelectedPrimaryCategory
        {
            get { return selectedPrimaryCategory; }
            set
            {
                if (value != selectedPrimaryCategory)
                {
                    this.ValidateProperty(() => this.SelectedPrimaryCategory, value);
                    selectedPrimaryCategory = value;
                    RaisePropertyChanged(() => this.SelectedPrimaryCategory);
                }
            }
        }

        EonCategory selectedSecondaryCategory;
        /// <summary>
        /// Set from ContentInfo's categories or by the user. When it is non-null, its name rather
        /// than the primary's is added on import.
        /// </summary>
        public EonCategory SelectedSecondaryCategory
        {
            get { return selectedSecondaryCategory; }
            set
            {
                if (value != selectedSecondaryCategory)
                {
                    this.ValidateProperty(() => this.SelectedSecondaryCategory, value);
                    selectedSecondaryCategory = value;
                    RaisePropertyChanged(() => this.SelectedSecondaryCategory);
                }
            }
        }

        bool publishToServer;
        /// <summary>
        /// On import, this sets bit 2 of the copy-data flags and turns on the agreement and privacy
        /// checks.
        /// </summary>
        public bool PublishToServer
        {
            get { return publishToServer; }
            set
            {
                if (value != publishToServer)
                {
                    this.ValidateProperty(() => this.PublishToServer, value);
                    publishToServer = value;
                    RaisePropertyChanged(() => this.PublishToServer);
                }
            }
        }

        bool acceptLicenseAgreement;
        public bool AcceptLicenseAgreement
        {
            get { return acceptLicenseAgreement; }
            set
            {
                if (value != acceptLicenseAgreement)
                {
                    this.ValidateProperty(() => this.AcceptLicenseAgreement, value);
                    acceptLicenseAgreement = value;
                    RaisePropertyChanged(() => this.AcceptLicenseAgreement);
                }
            }
        }

        EPrivacySettings privacySetting = EPrivacySettings.Public;
        /// <summary>
        /// Defaults to Public, so the Unknown privacy check in import fails only if Unknown is set
        /// explicitly. The value is also sent as wParam of the copy-data message.
        /// </summary>
        public EPrivacySettings PrivacySetting
        {
            get { return privacySetting; }
            set
            {
                if (value != privacySetting)
                {
                    this.ValidateProperty(() => this.PrivacySetting, value);
                    privacySetting = value;
                    RaisePropertyChanged(() => this.PrivacySetting);
                }
            }
        }
    }
}
