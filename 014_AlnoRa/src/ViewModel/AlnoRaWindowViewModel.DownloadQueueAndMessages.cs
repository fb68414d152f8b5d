/*
 * Syncs locally stored content metadata with the portal, runs the login, logout, scene-editing and
 * download-queue commands, takes content sent by other processes through WM_COPYDATA, and switches
 * between mono and stereo rendering. Most commands act by setting view-model flags and sending
 * text events to the engine through _EonController. Background work (validation, login, uploads)
 * runs on BackgroundWorker instances, and results are handled in their completion callbacks or
 * returned through e.Result. Small nested handler classes bundle the owner view model with a
 * request object so that a window's Closed event can finish the request once the user has picked a
 * URL or scene. A stereo change that needs a login is postponed: a one-shot LoginExecuted
 * subscription retries it after the next successful sign-in.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Text;
using System.ServiceModel;
using log4net;
using Microsoft.Practices.Prism.Commands;
using ActiproSoftware.Windows.Controls.Ribbon;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using GongSolutions.Wpf.DragDrop;
using AxQuavoTro;
using LorveVio.SharedComponent.Controller;
using LorveVio.SharedComponent.Model;
using LorveVio.SharedComponent.View;
using LorveVio.SharedComponent.ViewModel;
using LorveVio.SharedComponent.Quiz.Models;
using LorveVio.SharedComponent.Model.Media;
using LorveVio.SharedComponent.Profile;
using LorveVio.SharedComponent.Utilities;
using Alvavel.Libs.SceneFileManager;
using Alvavel.Libs.SceneFileManager.Utilities;
using Alvavel.Libs.Utilities;
using CylaDor.ExperienceServices;
using CylaDor.ExperienceServices.CreatorServices;
using CylaDor.ExperienceServices.UploadService;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;
using AlnoRa.Controller;
using AlnoRa.Model;
using AlnoRa.Properties;
using AlnoRa.View;
using AlnoRa.Utilities;

using EonContent = CylaDor.ExperienceServices.CreatorServices.EonContent;
using FileFormat = CylaDor.ExperienceServices.CreatorServices.FileFormat;
using ColiseumType = CylaDor.ExperienceServices.CreatorServices.ColiseumType;
using Configurations = LorveVio.Control.ContentRepository.Configurations;

namespace AlnoRa.ViewModel
{
    partial class AlnoRaWindowViewModel : LorveVio.SharedComponent.ViewModel.LorveVioMainWindowViewModel, GongSolutions.Wpf.DragDrop.IDropTarget, GongSolutions.Wpf.DragDrop.IDragSource
    {
        /// <summary>
        /// Plain record that groups a model's numeric ID with the paths to its scene file and
        /// thumbnail and its content info text.
        /// </summary>
        private class ModelItem
        {
            public int ID;
            public string xmlfilepath;
            public string thumbnailimagepath;
            public string modelcontentinfo;
        };

        /// <summary>
        /// One logger for the whole class, named after the declaring type, so entries from every
        /// partial file share a category.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Static, so every instance shares it; it starts unsignaled, so the first WaitOne blocks
        /// until something calls Set.
        /// </summary>
        private static AutoResetEvent _TempSceneSaved = new AutoResetEvent(false);

        #region Override Logically

        /// <summary>
        /// Runs on a BackgroundWorker thread and puts into e.Result the local entries whose remote
        /// copy has changed or whose local file fails its checksum. Metadata that differs only in
        /// name, description, type or category is refreshed in place and not reported.
        /// </summary>
        private void validateworker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // Loads a snapshot of every locally stored entry, so entries saved while the loop runs
            // are not seen in this pass.
            List<EonLocalContent> eopcollection = RepositoryManager.Instance.LoadAllEopMetadataFromLocalStorage();
            List<EonLocalContent> badcontentlist = new List<EonLocalContent>();
            
            // Each entry needs a portal round trip, which is why cancellation is checked once per
            // item and not only at the start.
            foreach (EonLocalContent eopcontent in eopcollection)
            {
                var worker = sender as BackgroundWorker;

                // On cancellation the method returns without setting e.Result, so the completion
                // handler gets no partial list.
                if (worker != null && (worker.CancellationPending == true) && (worker.WorkerSupportsCancellation == true))
                {
                    return;
                }

                // Only entries with a non-blank Source that is not a file URI are checked; content
                // imported from disk has no portal copy to compare against.
                if (!String.IsNullOrEmpty(eopcontent.Source) && !String.IsNullOrEmpty(eopcontent.Source.Trim()) && !(new Uri(eopcontent.Source).IsFile))
                {
                    EonContent fulleopcontent = null;
                    try
                    {
                        // If the fetch fails, the exception is logged at Debug level and
                        // fulleopcontent stays null, so the check below skips the item.
                        fulleopcontent = CylaDor.ExperienceServices.EEPortalServices.GetContent(eopcontent.RemoteID, FileFormat.EON);
                    }
                    catch (Exception ex)
                    {
                        log.Debug("Exception when checking the Content Details of the object", ex);
                    }

                    try
                    {
                        // An ID of zero or less is treated as "not on the portal", and the local
                        // entry is left alone.
                        if (fulleopcontent != null && fulleopcontent.ID > 0)
                        {
                            bool downloadcontent = false;
                            // Metadata differences take precedence: when name, description, type
                            // or categories differ, only the metadata is re-saved, and the URL
                            // check in the else-if is not reached during this pass.
                            if (fulleopcontent.Name != eopcontent.Name || fulleopcontent.Description != eopcontent.Description ||
                                !ContentConversion.CompareType(fulleopcontent.ColiseumType, eopcontent.Type) || !ContentConversion.CompareCategory(
                                fulleopcontent.Categories, eopcontent.Categories))
                            {
                                EonLocalContent localcontent = ContentConversion.ConvertFromAlvavelContent(fulleopcontent);
                                RepositoryManager.Instance.SaveContentMetadataToLocalStorage(localcontent);
                            }
                            else if (fulleopcontent.ContentURL != eopcontent.Source || fulleopcontent.ThumbnailURL != eopcontent.ThumbnailSource)
                            {
                                downloadcontent = true;
                            }

                            // Entries flagged for download skip the checksum step; it would only
                            // repeat the verdict.
                            if (downloadcontent)
                            {
                                badcontentlist.Add(eopcontent);
                            }
                            else
                            {
                                // A file that is missing from the prototypes folder is not
                                // reported here; only files that exist are checked.
                                string filepath = Path.Combine(Configurations.PrototypesPath, eopcontent.Filename);
                                if (File.Exists(filepath))
                                {
                                    // The checksum is checked against the entry's Source, so a
                                    // file that is corrupt or only partly written is reported even
                                    // though its metadata is current.
                                    if (!DownloadValidator.ValidateChecksum(filepath, eopcontent.Source))
                                    {
                                        badcontentlist.Add(eopcontent);
                                    }
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.Debug("Exception when validating the object", ex);
                    }
                }
            }

            // Reached only when the loop was not cancelled; the list may be empty when every entry
            // passed.
            e.Result = badcontentlist;
        }

        /// <summary>
        /// Builds a local metadata record from a portal record. Only the first category is copied,
        /// so the portal record must have at least one category.
        /// </summary>
        private EonLocalContent ConverttoLocalContent(CylaDor.ExperienceServices.CreatorServices.EonContent content)
        {
            EonLocalContent localcontent = new EonLocalContent();
            localcontent.RemoteID = content.ID;
            // Example: a portal record with categories A and B produces a local entry whose only
            // category is A.
            localcontent.Categories.Add(content.Categories[0].Name);
            localcontent.Thumbnail = content.ThumbnailURL;
            // Only AnimatedCollaborator maps to ANIMATED_COLLABORATOR; ModelOnly and every other
            // portal type become ANIMATED_MODEL.
            switch (content.ColiseumType)
            {
                case ColiseumType.AnimatedCollaborator:
                    localcontent.Type = ContentType.ANIMATED_COLLABORATOR;
                    break;
                case ColiseumType.ModelOnly:
                    localcontent.Type = ContentType.ANIMATED_MODEL;
                    break;
                default:
                    localcontent.Type = ContentType.ANIMATED_MODEL;
                    break;
            }
            localcontent.Name = content.Name;
            localcontent.Thumbnail = content.ThumbnailURL;
            localcontent.Description = content.Description;
            localcontent.Content_Length = content.FileSize;
            return localcontent;
        }

        /// <summary>
        /// Adds the user's default content to the local list, but only for items that
        /// CompareToGetPurchasedContent returns from the given collection.
        /// </summary>
        private void AddDefaultContentstoMyContent(EonContentCollection defaultusercontent)
        {
            // The comparison runs first, so any item it leaves out is neither converted nor
            // recorded in DefaultUserContent.
            EonContentCollection compresultcoll = CompareToGetPurchasedContent(defaultusercontent);

            foreach (EonContent singledefaultcontent in compresultcoll)
            {
                EonLocalContent localcontent = ConverttoLocalContent(singledefaultcontent);
                LocalContentList.AddToCollectionDefaultContent(localcontent);
                // DefaultUserContent is keyed by the portal ID, so default items can later be
                // looked up by their remote ID.
                DefaultUserContent.Add(singledefaultcontent.ID, singledefaultcontent);
            }
            // The view is refreshed once after the loop, not once per item, so filtering and
            // sorting run a single time.
            _LocalContentCollectionView.Refresh();
        }
        #endregion

        #region Commands


        /// <summary>
        /// Enabled only while signed out, with a non-empty user name and a password that is not
        /// blank or whitespace only.
        /// </summary>
        private bool LoginCommandCanExecute(object obj)
        {
            return !IsAuthenticated && !string.IsNullOrEmpty(InputUserName) && !string.IsNullOrWhiteSpace(InputPassword);
        }

        /// <summary>
        /// Takes the credentials from the login window (Cancel leaves everything as it was) and
        /// signs in on a worker; its RunWorkerCompletedEventArgs go on to LoginExecuted.
        /// </summary>
        private void LoginCommandExecute(object obj)
        {
            Login login = new Login();
            login.Owner = _MainView;
            System.Web.ClientServices.Providers.ClientFormsAuthenticationCredentials credentials;
            try
            {
                credentials = login.GetCredentials();
            }
            catch (Exception)
            {
                // GetCredentials throws when Cancel is clicked.
                return;
            }
            // Copying the credentials into the bound properties lets the CanExecute rule below
            // judge them exactly as it judges values typed into the ribbon.
            InputUserName = credentials.UserName;
            InputPassword = credentials.Password;
            // A blank name or password from the dialog ends the command here, and no worker is
            // started.
            if (!LoginCommandCanExecute(obj))
                return;

            // Authentication blocks on the network, so it runs on a worker to keep the UI thread
            // responsive.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += delegate(object sender, DoWorkEventArgs e)
            {
                e.Result = CreatorUserProfile.Instance.Authenticate(credentials.UserName, credentials.Password, credentials.RememberMe);
            };
            worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
            {
                // A worker exception or a false result ends silently: nothing is cached and
                // OnLoginSucceeded is not raised.
                if (e.Error == null && Convert.ToBoolean(e.Result))
                {
                    // The credential is cached only after the portal has accepted it.
                    CachedCredential = new LorveVioCredential { Username = credentials.UserName, Password = credentials.Password };
                    OnLoginSucceeded(e);
                }
            };
            worker.RunWorkerAsync();
        }

        /// <summary>
        /// Signs out and returns the window to guest state, clearing every download-related queue
        /// so nothing from the previous account carries over.
        /// </summary>
        private void LogoutCommandExecute(object obj)
        {
            CreatorUserProfile.Instance.Logout();
            // The online queue is saved right after the profile's Logout call, before the
            // in-memory queues below are cleared, so it is written while they still hold the
            // account's items.
            SaveOnlineQueue();
            // Reads the user name from the profile after the profile's Logout call has run.
            _webcontrol.LogOutHomePage(CreatorUserProfile.Instance.Username);
            UserName = "Guest";
            IsAuthenticated = false;
            IsSimulationLoaded = true; // don't allow open file
            OnPropertyChanged("UserName");
            // empty existing download queue
            _DownloadingCollection.Clear();
            // Collapses the queue panel, which would otherwise show an empty list.
            IsExpandDownloadingQueue = false;
            listAddDirecttoScene.Clear();
            StoredModelDownloadQueue.Clear();
            // to further avoid passing in other modes
            CreatorUserProfile.Instance.isAuthenticated = false;
        }

        /// <summary>
        /// When the command is disabled, a reason is shown only for run mode or a missing login; in
        /// any other disabled state it returns silently.
        /// </summary>
        private void AddGateCommandExecute(object obj)
        {
            if (!IsAddGateEnabled)
            {
                if (IsLockPlan)
                    MessageBox.Show("Sorry, you cannot add a gate when you are in run mode.", "Add Gate", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                else if (!IsAuthenticated)
                    MessageBox.Show("Sorry, you need to login to your account to be able to add a gate into current scene.", "Add Gate", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            if (ExperienceSceneBrowser != null)
            {
                try
                {
                    // Only one scene browser is open at a time; any error from closing the
                    // previous one is ignored so a new one can still open.
                    ExperienceSceneBrowser.Close();
                }
                catch { }
            }
            ExperienceSceneBrowser = new AlnoRa.View.LorveVioSceneBrowser();
            ExperienceSceneBrowserViewModel vm = new ExperienceSceneBrowserViewModel();
            ExperienceSceneBrowser.Owner = this._MainView;
            vm.RequestClose += ExperienceSceneBrowser.Close;
            ExperienceSceneBrowser.DataContext = vm;
            // The gate is added only when the browser closes with a scene selected; closing it
            // without a choice leaves the scene as it was.
            ExperienceSceneBrowser.Closed += delegate
            {
                if (vm.SelectedScene != null && _EonController != null)
                {
                    IsTalmeZoInFocus = true;
                    ((CreatorEonController)_EonController).AddGate(vm.SelectedScene);
                }
            };
            ExperienceSceneBrowser.Show();
            // Marks the document dirty as soon as the browser opens, whether or not a gate is
            // added afterwards.
            _IsDataDirty = true;
        }

        private void LoadInteractiveShapeCommandExecute(object obj)
        {
            var param = obj as ObjectValueCommandParameter;

            if (IsLockPlan)
            {
                MessageBox.Show("Sorry, you cannot add an interactive shape when you are in run mode.", "Add Gate", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            IsTalmeZoInFocus = true;
            Image source = (param as ValueCommandParameter<object>).Value as Image;
            // The engine gets the Image element's Name as the identifier of the shape to load, so
            // that name must match a shape the engine knows.
            _EonController.SendEventToEon("LoadClickableObject=" + source.Name);
        }

        private bool LoadInteractiveShapeCommandCanExecute(object obj)
        {
            return !IsLockPlan;
        }

        private void OpenColorChooserCommandExecute(object obj)
        {
            AlnoRaWindowViewModel_ChangeBackgroundColor();
        }

        private void SceneBackgroundCommandExecute(object obj)
        {
            var param = obj as CheckableCommandParameter;
            // IsChecked is a nullable bool, so the engine receives the text "True" or "False"
            // after the equals sign.
            _EonController.SendEventToEon("IsSceneBackgroundColor=" + param.IsChecked);
            IsSceneBackgroundColor = param.IsChecked.Value;

            // Turning the scene background on also applies the same checked state to the object
            // background, so both become true; turning it off leaves the object background
            // unchanged.
            if (param.IsChecked.Value)
                ObjectBackgroundCommandExecute(obj);
        }

        private void ObjectBackgroundCommandExecute(object obj)
        {
            var param = obj as CheckableCommandParameter;
            _EonController.SendEventToEon("IsObjectBackgroundColor=" + param.IsChecked);
            IsObjectBackgroundColor = param.IsChecked.Value;
        }

        private void PlaceObjectsOnGridCommandExecute(object obj)
        {
            var param = obj as CheckableCommandParameter;
            _EonController.SendEventToEon("PlaceObjectsOnGrid=" + param.IsChecked);
            IsPlaceObjectsOnGrid = param.IsChecked.Value;
        }

        private void OpenAnnotationSettingCommandExecute(object obj)
        {
            IsTalmeZoInFocus = true;
            (this._EonController as CreatorEonController).RequestAnnotationSetting();
        }
        #endregion

        #region MessageHandler

        /// <summary>
        /// Captures the WM_COPYDATA message for receiving sent objects from LorveVio Portal
        /// </summary>
        public IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Only WM_COPYDATA is acted on; every message, handled or not, returns zero without
            // setting handled, so other hooks still see it.
            switch (msg)
            {
                case WindowsMessageHelper.WM_COPYDATA:
                    // The payload string is JSON for one content record, and it is deserialized
                    // before the flags are read.
                    WindowsMessageHelper.COPYDATASTRUCT cds = (WindowsMessageHelper.COPYDATASTRUCT)Marshal.PtrToStructure(lParam, typeof(WindowsMessageHelper.COPYDATASTRUCT));
                    EonLocalContent content = Newtonsoft.Json.JsonConvert.DeserializeObject<EonLocalContent>(cds.lpData);

                    // The sender adds 1024 to the flag bits in dwData. Example: dwData = 1024 +
                    // (EWM_IMPORTCONTENT | EWM_PUBLISHCONTENT) leaves both bits set, so the same
                    // message both imports and publishes.
                    long flags = (long)cds.dwData - 1024;
                    // determines if we download the content
                    if ((flags & (long)EWindowMessages.EWM_IMPORTCONTENT) == (long)EWindowMessages.EWM_IMPORTCONTENT)
                    {
                        // The import runs synchronously on the UI thread before any publish work
                        // starts.
                        RepositoryManager.Instance.ImportContentToLocalStorage(content);
                        RepositoryManager.Instance.SaveContentMetadataToLocalStorage_CurrentUserOnly(content);
                    }
                    // determines if we upload the content
                    if ((flags & (long)EWindowMessages.EWM_PUBLISHCONTENT) == (long)EWindowMessages.EWM_PUBLISHCONTENT)
                    {
                        // Uploading goes to a worker so the sending process's SendMessage call is
                        // not held up for the length of the upload.
                        BackgroundWorker worker = new BackgroundWorker();
                        worker.DoWork += delegate (object sender, DoWorkEventArgs args)
                        {
                            ContentUploader cu = new Utilities.ContentUploader();
                            // The privacy setting travels through the worker argument and not
                            // through wParam, which is only valid while this message is being
                            // handled.
                            args.Result = cu.UploadEOP(content, (PrivacySettingType)args.Argument);
                        };
                        worker.RunWorkerCompleted += delegate (object sender, RunWorkerCompletedEventArgs args)
                        {
                            if (args.Error != null)
                            {
                                log.Error("Unable to upload content", args.Error);
                                MessageBox.Show("Error uploading content to LorveVio Portal.", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                            }
                            // Metadata is saved whether or not the upload failed, so the local
                            // record is written in both cases.
                            RepositoryManager.Instance.SaveContentMetadataToLocalStorage_CurrentUserOnly(content);
                        };

                        // wParam carries the privacy setting as an integer enum value.
                        worker.RunWorkerAsync(((PrivacySettingType)(int)wParam));
                    }
                    break;
            }
            return IntPtr.Zero;
        }
        #endregion


        #region Communications Commands

        private void ShowExperienceJournalCommandExecute(object obj)
        {
            // ShowExperienceJournal may return null, for example when no journal can be shown, and
            // nothing else happens then.
            ExpTravelJournal popup = base.ShowExperienceJournal();
            if (popup != null)
            {
                ExpTravelJournalViewModel viewModel = popup.DataContext as ExpTravelJournalViewModel;
                if (viewModel != null)
                {
                    // Work is deferred to the popup's Closed event so that the choice is read
                    // after the user confirms it.
                    popup.Closed += delegate
                    {
                        if (viewModel.SelectedScene != null)
                        {
                            // PopTo removes the history entries above the chosen scene and returns
                            // it, which is why the count is checked again afterwards.
                            LoadSceneRequest(_SceneTravelHistory.PopTo(viewModel.SelectedScene.ID));
                            _EonController.SendEventToEon("GateTravelResponse=" + true);
                            // The journal stays enabled only while history entries remain after
                            // the pop.
                            ExpJournalEnabled = _SceneTravelHistory.Count > 0;
                        }
                    };
                }
            }
        }
        #endregion

        #region Download Queue

        public string SearchText
        {
            get { return _SearchText; }
            set
            {
                // Every assignment, even of the same text, refreshes the view so its filter runs
                // again with the new search text.
                _SearchText = value;
                LocalContentCollectionView.Refresh();
            }
        }   
        #endregion

        #region Download Queue Commands

        /// <summary>
        /// Any parameter that is not an EonDownloadContent is ignored.
        /// </summary>
        private void StartDownloadCommandExecute(object obj)
        {
            EonDownloadContent download = obj as EonDownloadContent;
            if (download != null)
                DownloadMonitor.Instance.StartDownload(download);
        }

        /// <summary>
        /// Pausing is done through the item's own stop command, so progress is kept by the item and
        /// not by this view model.
        /// </summary>
        private void PauseDownloadCommandExecute(object obj)
        {
            EonDownloadContent download = obj as EonDownloadContent;
            if (download != null)
                download.StopDownloadCommandExecute(null);
        }

        private void AddToMyContentCommandExecute(object obj)
        {
            AddToViewSelectedJob();
        }

        /// <summary>
        /// The download collection's own commands act on its selected items; the null argument
        /// means no explicit item is passed.
        /// </summary>
        internal void StartSelectedJob()
        {
            _DownloadingCollection.StartDownloadCommandExecute(null);
        }

        internal void StopSelectedJob()
        {
            _DownloadingCollection.StopDownloadCommandExecute(null);
        }

        /// <summary>
        /// The queue panel is collapsed once adding has emptied the collection.
        /// </summary>
        internal void AddToViewSelectedJob()
        {
            _DownloadingCollection.AddToMyContentCommandExecute(null);
            if (_DownloadingCollection.Count == 0)
                IsExpandDownloadingQueue = false;
        }

        internal void DeleteSelectedDownloadJob()
        {
            _DownloadingCollection.DeleteDownloadCommandExecute(null);
        }

        /// <summary>
        /// Adds a finished download straight into the open scene, leaving run mode first because
        /// content cannot be placed while the plan is locked.
        /// </summary>
        private void AddDownloadedContent3DScene(object content)
        {
            EonDownloadContent download = content as EonDownloadContent;
            if (download != null)
            {
                IsTalmeZoInFocus = true;

                if (IsLockPlan)
                    IsLockPlan = false;

                // The item is marked selected because the collection command below acts on the
                // selected items.
                download.IsSelected = true;
                // The returned list replaces listAddDirecttoScene, so items from an earlier add
                // are dropped from it.
                listAddDirecttoScene = _DownloadingCollection.AddToMySceneCommandExecute(null);

                if (_DownloadingCollection.Count == 0)
                    IsExpandDownloadingQueue = false;
            }
        }
        #endregion

        #region Webpage Communications

        /// <summary>
        /// Delegates to the purchased-content check, which rebuilds the queue from the portal.
        /// </summary>
        internal void RefreshDownloadingQueue()
        {
            CheckForPurchasedContent();
        }
        #endregion

        #region General Methods

        /// <summary>
        /// Must run before ownerHwnd is used; EnsureHandle creates the Win32 handle even if the
        /// window has not been shown yet.
        /// </summary>
        internal void PassingView(AlnoRa.View.AlnoRaWindow AlnoRaWindow)
        {
            _MainView = AlnoRaWindow;
            ownerHwnd = new HandleRef(_MainView, new WindowInteropHelper(_MainView).EnsureHandle());
        }

        /// <summary>
        /// Handles a few key functions for Drag & Drop functionality
        /// </summary>
        /// <param name="dropInfo">Bearer of information on the events of the drop target</param>
        void GongSolutions.Wpf.DragDrop.IDropTarget.DragOver(GongSolutions.Wpf.DragDrop.DropInfo dropInfo)
        {
            // Accepts local content that is not default content and is up to date, or any download
            // item. The Highlight adorner and Move effect are set only outside run mode, so
            // nothing else sets them here.
            if ((dropInfo.Data is AlnoRa.Model.LocalContentViewModel && !(dropInfo.Data as AlnoRa.Model.LocalContentViewModel).DefaultContent && (dropInfo.Data as AlnoRa.Model.LocalContentViewModel).IsUptodate) ||
                dropInfo.Data is AlnoRa.Model.EonDownloadContent)
            {
                if (!IsLockPlan)
                {
                    dropInfo.DropTargetAdorner = DropTargetAdorners.Highlight;
                    dropInfo.Effects = System.Windows.DragDropEffects.Move;
                }
            }
        }

        /// <summary>
        /// The local-content conditions are checked again on drop because the data type alone does
        /// not prove them.
        /// </summary>
        void GongSolutions.Wpf.DragDrop.IDropTarget.Drop(GongSolutions.Wpf.DragDrop.DropInfo dropInfo)
        {
            if (dropInfo.Data is AlnoRa.Model.LocalContentViewModel)
            {
                AlnoRa.Model.LocalContentViewModel lcontent = (dropInfo.Data as AlnoRa.Model.LocalContentViewModel);

                if (lcontent != null && !lcontent.DefaultContent && lcontent.IsUptodate)
                {
                    LoadContentIntoActiveScene(lcontent);
                }
            }
            else if (dropInfo.Data is AlnoRa.Model.EonDownloadContent)
            {
                AlnoRa.Model.EonDownloadContent content = dropInfo.Data as AlnoRa.Model.EonDownloadContent;
                // A download item is added only when it converts to portal content; ToEonContent
                // returning null blocks the drop.
                if (content != null && content.ToEonContent() != null)
                {
                    AddDownloadedContent3DScene(content);
                }
            }
        }

        /// <summary>
        /// Only finished downloads start a drag. For other items dragInfo gets no data, so no drag
        /// begins.
        /// </summary>
        public void StartDrag(GongSolutions.Wpf.DragDrop.DragInfo dragInfo)
        {
            if (dragInfo.SourceItem is AlnoRa.Model.EonDownloadContent)
            {
                AlnoRa.Model.EonDownloadContent content = dragInfo.SourceItem as AlnoRa.Model.EonDownloadContent;
                if (content != null && content.Status == Model.DownloadingStatus.Finished)
                {
                    dragInfo.Effects = System.Windows.DragDropEffects.Copy | System.Windows.DragDropEffects.Move;
                    dragInfo.Data = content;
                }
            }
        }

        public override bool IsInQuizSessionMode
        {
            get { return base.IsInQuizSessionMode; }
            set
            {
                // Focus and the base setter run only on an actual change, so setting the same
                // value again does nothing.
                if (_IsInQuizSessionMode != value)
                {
                    IsTalmeZoInFocus = true;
                    base.IsInQuizSessionMode = value;
                }
            }
        }
        #endregion

        #region Stereo And Monoscopic Simulation

        /// <summary>
        /// One-shot retry after login: a failed login or a worker error keeps the subscription, and
        /// the first successful login removes it and applies the postponed mode.
        /// </summary>
        private void LoginExecuted_ChangeStereoMode(object sender, Object args)
        {
            System.ComponentModel.RunWorkerCompletedEventArgs e = args as System.ComponentModel.RunWorkerCompletedEventArgs;
            if (e == null || e.Error != null || (!Convert.ToBoolean(e.Result)))
                return;

            LoginExecuted -= LoginExecuted_ChangeStereoMode;
            ChangeStereoMode(_DelayStereoMode);
        }

        /// <summary>
        /// Returns false when nothing changed or when a stereo license is missing, and true when
        /// the mode was applied or a restart was started. UNDEFINED means use the engine's current
        /// setting.
        /// </summary>
        public bool ChangeStereoMode(LorveVio.SharedComponent.ViewModel.StereoMode stereoMode)
        {
            if (LorveVio.SharedComponent.ViewModel.StereoMode.UNDEFINED == stereoMode)
            {
                stereoMode = (LorveVio.SharedComponent.ViewModel.StereoMode)EonEngineUtils.StereoMode;
            }

            // Returns before any license check when the mode is already active. If
            // LockPlanOnPlanLoaded is set, the requested mode is then replaced by the current one.
            if (CurrentRenderingMode == stereoMode)
                return false;

            // lock play mode on stereo
            if (LockPlanOnPlanLoaded)
                stereoMode = CurrentRenderingMode;

            // Every mode other than MONO needs a license: first the profile's stereo flag, then,
            // only if that is off, an offline check.
            if (LorveVio.SharedComponent.ViewModel.StereoMode.MONO != stereoMode)
            {
                bool licensevalidoffline = true;
                if (!CreatorUserProfile.Instance.StereoEnabled())
                {
                    licensevalidoffline = Alvavel.Libs.Utilities.AlvavelStandaloneDynLoad.Instance.ValidateStereoLicense();
                }
                // check stereo license validity
                if (!licensevalidoffline)
                {
                    LorveVio.SharedComponent.CustomMessageBox msgbox = new LorveVio.SharedComponent.CustomMessageBox();
                    CustomMessageBoxViewModel vm = (CustomMessageBoxViewModel)msgbox.DataContext;
                    vm.TitleBarCaption = "Stereo License";
                    vm.YesButtonLabel = "OK";
                    vm.YesButtonVisibility = Visibility.Visible;
                    vm.YesButtonCommand = new DelegateCommand<Object>(MessageBox_Close);
                    vm.NoButtonVisibility = Visibility.Collapsed;
                    vm.CancelButtonVisibility = Visibility.Collapsed;
                    vm.CheckBoxVisibility = Visibility.Hidden;
                    StringBuilder builder = new StringBuilder();
                    builder.Append("Unable to detect a valid stereo license.");
                    builder.Append(" Please contact our sales or support team to resolve this issue.");
                    // The Login button and its hint are added only for signed-out users, since
                    // only signing in can pick up a license activated on the portal.
                    if (!CreatorUserProfile.Instance.isAuthenticated)
                    {
                        vm.NoButtonLabel = "Login";
                        vm.NoButtonVisibility = Visibility.Visible;
                        vm.NoButtonCommand = new DelegateCommand<Object>(MessageBox_Login);
                        builder.Append("\nIf you activated the license in LorveVio Portal, ");
                        builder.Append("please login to your LorveVio account.");
                    }
                    vm.MessageBoxText = builder.ToString();

                    // A true dialog result postpones the change: the requested mode is kept in
                    // _DelayStereoMode and applied by LoginExecuted_ChangeStereoMode after
                    // sign-in.
                    bool? showresult = msgbox.ShowDialog();
                    if (showresult.HasValue && showresult.Value)
                    {
                        LoginExecuted += LoginExecuted_ChangeStereoMode;
                        _DelayStereoMode = stereoMode;
                        IsSimulationLoaded = true; // don't allow open file
                    }
                    // Returns false on the dialog path too, whatever button closed it, because no
                    // mode was applied.
                    return false;
                }
            }

            // Switching into or out of STEREO needs a new engine control, unless run mode was
            // locked when the plan loaded. Example: MONO to STEREO restarts the engine; switching
            // between two modes neither of which is STEREO only updates the running engine.
            bool reinitializeengine = (!LockPlanOnPlanLoaded &&
                (LorveVio.SharedComponent.ViewModel.StereoMode.STEREO == CurrentRenderingMode ||
                LorveVio.SharedComponent.ViewModel.StereoMode.STEREO == stereoMode));

            // re initialize EON Player in ALC_LAYER mode
            if (reinitializeengine)
            {
                // Records whether run mode was on before stopping the engine, and passes that to
                // StopCurrentTalmeZo.
                LockPlanOnPlanLoaded = IsLockPlan;
                SkipFullscreenDialog = true;
                StopCurrentTalmeZo(LockPlanOnPlanLoaded);
                _IsLockPlan = false;
                OnPropertyChanged("IsLockPlan");
                // The new control replaces the old one in the host window before it is
                // initialized, so the engine starts inside the visible window.
                AxQuavoTro.AxControl2 newControl = new AxQuavoTro.AxControl2();
                AlnoRa.View.AlnoRaWindow mainWindow = _MainView as AlnoRa.View.AlnoRaWindow;
                mainWindow.eonhostwindow.Child = newControl;
                // The start-complete handler is chosen by the target mode, so the window finishes
                // setup in the right mode once the engine reports it has started.
                if (stereoMode == LorveVio.SharedComponent.ViewModel.StereoMode.MONO)
                {
                    newControl.OnStartComplete += mainWindow.talmeZoControl_OnStartComplete;
                }
                else
                {
                    newControl.OnStartComplete += mainWindow.talmeZoControl_OnStartStereoComplete;
                }
                InitializeTalmeZo(newControl, stereoMode);
            }
            else
            {
                // Without a restart, the stereo flag, the current mode and the engine's setting
                // are all updated together so they stay in step.
                IsStereoSimulation = (!(LorveVio.SharedComponent.ViewModel.StereoMode.MONO == stereoMode));
                CurrentRenderingMode = stereoMode;
                _EonController.SetStereoMode((int)stereoMode);
                _EonController.EnableStereo(IsStereoSimulation);
            }
            return true;
        }

        #endregion


        private void RefreshLocalContentView()
        {
            LocalContentCollectionView.Refresh();
        }

        /// <summary>
        /// Writes the startup-update preference to the application settings; the method is static
        /// and does not touch any instance state.
        /// </summary>
        private static void SetCheckForUpdateAtStartup(bool autocheckatstartup)
        {
            Settings.Default.CheckForUpdateStartUp = autocheckatstartup;
        }

        /// <summary>
        /// BeginInvoke queues the shutdown on the UI dispatcher, so this returns at once and can be
        /// called from a worker thread.
        /// </summary>
        private void StartInstaller(string filepath)
        {
            App.Current.Dispatcher.BeginInvoke(new Action<string>(this.ForceShutdownandStartInstaller), new object[] { filepath });
        }

        private void EnableCheckUpdate()
        {
            IsCheckUpdateEnabled = true;
        }

        /// <summary>
        /// Carries the owner and the chosen settings so that a plain event handler can pass them to
        /// the controller when the engine asks for them.
        /// </summary>
        private sealed class AnnotationSettingHandler
        {
            public AlnoRaWindowViewModel owner;
            public AlnoRa.Model.AnnotationSetting config;

            public void OnAnnotationSettingRequested(object sender, EventArgs e)
            {
                (owner._EonController as CreatorEonController).SetAnnotationSetting(config);
            }
        }

        /// <summary>
        /// Finishes a hyperlink request when the browser window closes; a blank URL means the user
        /// cancelled, and nothing is sent.
        /// </summary>
        private sealed class HyperlinkRequestHandler
        {
            public AlnoRaWindowViewModel owner;
            public EONHyperlink request;

            /// <summary>
            /// Only the file-name part of the URL appears in the confirmation, but the full URL is
            /// stored in the request.
            /// </summary>
            public void OnBrowserClosed(object sender, EventArgs e)
            {
                if (!String.IsNullOrEmpty(owner.browserwindowvm.URLString) && !String.IsNullOrWhiteSpace(owner.browserwindowvm.URLString))
                {
                    request.Path = owner.browserwindowvm.URLString;
                    (owner._EonController as CreatorEonController).ResponseLoadHyperlink(request);
                    MessageBox.Show("You have successfully assigned the hyperlink " + Path.GetFileName(request.Path) + " to the selected object.",
                         "Assign Hyperlink", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// Finishes a YouTube request on browser close. The URL must identify a single video,
        /// otherwise nothing is sent to the engine.
        /// </summary>
        private sealed class YoutubeRequestHandler
        {
            public AlnoRaWindowViewModel owner;
            public EONYoutube request;

            public void OnBrowserClosed(object sender, EventArgs e)
            {
                if (!String.IsNullOrEmpty(owner.browserwindowvm.URLString) && !String.IsNullOrWhiteSpace(owner.browserwindowvm.URLString))
                {
                    request.Path = owner.browserwindowvm.URLString;
                    // IsolateVideo decides whether the URL points to one video; when it fails, an
                    // error is shown and the request is dropped.
                    bool isolatedvideo = request.IsolateVideo();
                    if (!isolatedvideo)
                    {
                        MessageBox.Show("You have not selected a video. Please navigate to a specific video before confirming.", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    string fakename = "Fake name! - YouTube";
                    int end = fakename.IndexOf(" - YouTube");
                    request.setName(fakename.Substring(0, end));
                    (owner._EonController as CreatorEonController).ResponseLoadYoutube(request);
                    MessageBox.Show("You have successfully assigned this YouTube video to the selected object.", "Assign Youtube video", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// Finishes a Qwiki request on browser close, accepting only direct article URLs, with or
        /// without a "#/" segment after "q/".
        /// </summary>
        private sealed class QWikiRequestHandler
        {
            public AlnoRaWindowViewModel owner;
            public EONQWiki request;

            public void OnBrowserClosed(object sender, EventArgs e)
            {
                if (!String.IsNullOrEmpty(owner.browserwindowvm.URLString) && !String.IsNullOrWhiteSpace(owner.browserwindowvm.URLString))
                {
                    // be strict only accepting direct links!
                    bool haslang = true;
                    // The longer marker is checked first, because any URL containing
                    // "qwiki.com/q/#/" also contains "qwiki.com/q/".
                    if (owner.browserwindowvm.URLString.IndexOf("qwiki.com/q/#/") == -1)
                    {
                        if (owner.browserwindowvm.URLString.IndexOf("qwiki.com/q/") == -1)
                        {
                            MessageBox.Show("You have not selected a Qwiki audio article. Please navigate to one before confirming.", "Error", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return;
                        }
                        haslang = false;
                    }
                    request.Path = owner.browserwindowvm.URLString;
                    (owner._EonController as CreatorEonController).ResponseLoadQWiki(request);

                    // extract the needed qwiki article name
                    int start = owner.browserwindowvm.URLString.IndexOf("qwiki.com/q/");
                    // 14 and 12 are the lengths of "qwiki.com/q/#/" and "qwiki.com/q/". Example:
                    // for ".../qwiki.com/q/#/Moon" the start index moves past the marker and the
                    // title shown is "Moon".
                    start += haslang ? 14 : 12;
                    MessageBox.Show("You have successfully assigned the Qwiki article \"" + owner.browserwindowvm.URLString.Substring(start, owner.browserwindowvm.URLString.Length - start) + "\" to the selected object",
                        "Assign Youtube video", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// Holds the gate being edited and the owner view model, so a later Closed handler can tell
        /// which gate to update.
        /// </summary>
        private sealed class GateUpdateContext
        {
            public Guid gateId;
            public AlnoRaWindowViewModel owner;
        }

        /// <summary>
        /// Retargets an existing gate when the scene browser closes; closing without a selection,
        /// or with no controller, leaves the gate unchanged.
        /// </summary>
        private sealed class GateUpdateHandler
        {
            public AlnoRaWindowViewModel.GateUpdateContext context;
            public ExperienceSceneBrowserViewModel vm;

            public void OnSceneBrowserClosed(object sender, System.EventArgs e)
            {
                if (vm.SelectedScene != null && context.owner._EonController != null)
                {
                    context.owner.IsTalmeZoInFocus = true;
                    (context.owner._EonController as CreatorEonController).UpdateGate(context.gateId, vm.SelectedScene);
                }
            }
        }

        private sealed partial class WikiRequestHandler
        {
            /// <summary>
            /// Same pairing as the other request handlers: the owner gives access to the browser
            /// window's URL and the controller, and the request is what gets filled in.
            /// </summary>
            public AlnoRaWindowViewModel owner;
            public EONWiki request;
        }
    }
}
