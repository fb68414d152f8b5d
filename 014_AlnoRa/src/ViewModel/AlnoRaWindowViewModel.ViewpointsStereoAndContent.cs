/*
 * Part of the main editor window's view model: command handlers and bindable flags for stereo,
 * camera viewpoints, the embedded web browser, the local content repository and content import.
 * Many handlers set IsTalmeZoInFocus and then forward the request to the engine controller,
 * reading shared state such as SelectedViewpoint, ViewMakerUserData and the stereo flags.
 * Repository items reach the scene through LoadContentIntoActiveScene. Updates and default items
 * go through AddToDownloadQueue, which takes the item out of the local list and starts its
 * download. Imports launch ImportContentTool.exe as a separate process with JSON arguments escaped
 * by EscapeArgument. Files in other formats first pass through a converter executable that writes
 * the .eop and per-platform .emp files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Controls;
using AlnoRa.Controller;
using Microsoft.Win32;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using AlnoRa.Model;
using LorveVio.SharedComponent.ViewModel;
using CylaDor.ExperienceServices;
using Newtonsoft.Json;
using AlnoRa.Properties;
using AlnoRa.View;
using LorveVio.SharedComponent;
using GongSolutions.Wpf.DragDrop;
using LorveVio.SharedComponent.Model;
using CylaDor.ExperienceServices.CreatorServices;
using log4net;

namespace AlnoRa.ViewModel
{
    internal partial class AlnoRaWindowViewModel : LorveVioMainWindowViewModel, IDropTarget, IDragSource
    {
        #region properties
        /// <summary>
        /// Each command property has a private or internal setter, so only this class, or this
        /// assembly for the internal ones, can replace the command instance the view binds to.
        /// </summary>
        public ICommand OpenStereoOptimizerCommand { get; private set; }
        public ICommand OpenFarClipConfigurationCommand { get; private set; }
        public ICommand SetZeroParallaxToSelectedObjCommand { get; private set; }
        public ICommand StereoOnOffCommand { get; private set; }
        public ICommand SwitchStereoSimulationCommand { get; private set; }
        #endregion

        #region Web Operations
        public ICommand RemoveContentFromLocalRepositoryCommand { get; private set; }
        public ICommand ViewContentDetailsAtLocalRepositoryCommand { get; private set; }
        public ICommand AddContentIntoSceneCommand { get; private set; }
        public ICommand AddDefaultContenttoDownloadQueueCommand { get; private set; }
        public ICommand UpdateLocalContentCommand { get; private set; }
        public ICommand AddDownloadedContentIntoSceneCommand { get; private set; }
        public ICommand OnlineSearchCommand { get; internal set; }

        public ICommand LoginCommand { get; internal set; }

        public ICommand LogoutCommand { get; internal set; }
        public ICommand AddGateCommand { get; private set; }

        public ICommand ShowExperienceJournalCommand { get; private set; }

        public ICommand WebBrowserGoBackCommand { get; private set; }
        public ICommand WebBrowserGoForwardCommand { get; private set; }
        public ICommand WebBrowserGoHomeCommand { get; private set; }
        public ICommand WebBrowserRefreshCommand { get; private set; }
        /// <summary>
        /// A navigation failure is caught and logged at debug level only, so pressing the button
        /// never surfaces an error to the user.
        /// </summary>
        private void WebBrowserGoBack(System.Windows.Controls.WebBrowser browser)
        {
            try
            {
                browser.GoBack();
            }
            catch (Exception error)
            {
                log.Debug("Unable to execute GoBack command of a web browser!", error);
            }
        }
        /// <summary>
        /// The try body only returns true, so this check always lets the command run. The bindable
        /// LorveVioWebBrowserCanGoBack flag, refreshed after each navigation, holds the browser's
        /// real history state.
        /// </summary>
        private bool WebBrowserCanGoBack(System.Windows.Controls.WebBrowser browser)
        {
            try
            {
                return true;
            }
            catch (Exception error)
            {
                log.Debug("Unable to check whether GoBack command can be executed or not!", error);
            }
            return false;
        }
        private void WebBrowserGoForward(System.Windows.Controls.WebBrowser browser)
        {
            try
            {
                browser.GoForward();
            }
            catch (Exception error)
            {
                log.Debug("Unable to execute GoForward command of a web browser!", error);
            }
        }
        /// <summary>
        /// Called after the browser navigates. It copies the browser's own back and forward
        /// availability into the bindable properties below, whose setters raise PropertyChanged
        /// only when the value actually changes.
        /// </summary>
        public void OnLorveVioWebBrowserNavigated(System.Windows.Controls.WebBrowser browser)
        {
            this.LorveVioWebBrowserCanGoBack = browser.CanGoBack;
            this.LorveVioWebBrowserCanGoForward = browser.CanGoForward;
        }
        public bool LorveVioWebBrowserCanGoBack
        {
            get
            {
                return _LorveVioWebBrowserCanGoBack;
            }
            set
            {
                if (value != _LorveVioWebBrowserCanGoBack)
                {
                    _LorveVioWebBrowserCanGoBack = value;
                    OnPropertyChanged("LorveVioWebBrowserCanGoBack");
                }
            }
        }
        public bool LorveVioWebBrowserCanGoForward
        {
            get
            {
                return _LorveVioWebBrowserCanGoForward;
            }
            set
            {
                if (value != _LorveVioWebBrowserCanGoForward)
                {
                    _LorveVioWebBrowserCanGoForward = value;
                    OnPropertyChanged("LorveVioWebBrowserCanGoForward");
                }
            }
        }
        /// <summary>
        /// Like WebBrowserCanGoBack, this returns true and leaves the real forward state to
        /// LorveVioWebBrowserCanGoForward.
        /// </summary>
        private bool WebBrowserCanGoForward(System.Windows.Controls.WebBrowser browser)
        {
            try
            {
                return true;
            }
            catch (Exception error)
            {
                log.Debug("Unable to check whether GoForward command can be executed or not!", error);
            }
            return false;
        }
        private void WebBrowserRefresh(System.Windows.Controls.WebBrowser browser)
        {
            try
            {
                browser.Refresh();
            }
            catch (Exception error)
            {
                log.Debug("Unable to reload current viewed page!", error);
            }
        }
        /// <summary>
        /// Home is the creator login page under the configured web URL setting. If the setting
        /// makes the Uri constructor or Navigate throw, the error is logged and the browser stays
        /// where it was.
        /// </summary>
        private void WebBrowserGoHome(System.Windows.Controls.WebBrowser browser)
        {
            try
            {
                Uri destURL = new Uri(Settings.Default.EonExpWebUrl + "/Login/CreatorLogin.aspx", UriKind.RelativeOrAbsolute);
                browser.Navigate(destURL);
            }
            catch (Exception error)
            {
                log.Debug("Unable to go destination homepage!", error);
            }
        }
        #endregion Web Operations

        #region Environment

        public ICommand LoadInteractiveShapeCommand { get; private set; }
        public ICommand OpenColorChooserCommand { get; private set; }
        public ICommand SceneBackgroundCommand { get; private set; }
        public ICommand ObjectBackgroundCommand { get; private set; }
        public ICommand PlaceObjectsOnGridCommand { get; private set; }
        public ICommand OpenAnnotationSettingCommand { get; private set; }

        #endregion Environment

        public ICommand StartDownloadCommand { get; internal set; }
        public ICommand PauseDownloadCommand { get; internal set; }
        public ICommand AddToMyContentCommand { get; internal set; }
        public ICommand NewEnvironmentCommand { get; private set; }
        public ICommand OpenEnvironmentCommand { get; private set; }
        public ICommand SaveEnvironmentCommand { get; private set; }
        public ICommand SaveAsEnvironmentCommand { get; private set; }
        public ICommand PublishEnvironmentCommand { get; private set; }
        public ICommand PlanVirtualTourCommand { get; private set; }
        public ICommand MeetNowCommand { get; private set; }
        public ICommand ViewEEPProfileCommand { get; private set; }
        public ICommand ShowHelpCommand { get; private set; }
        public ICommand SubmitBugReportCommand { get; private set; }
        public ICommand CloseWindowCommand { get; internal set; }
        public ICommand CheckForUnsaveCommand { get; internal set; }
        public ICommand ShowApplicationSettingsCommand { get; internal set; }
        public ICommand ShowActivateLicenseKeyCommand { get; internal set; }
        public ICommand ShowLicenseToolCommand { get; internal set; }
        public ICommand ShowAboutUsCommand { get; internal set; }
        public ICommand CheckForProductUpdateCommand { get; internal set; }
        public ICommand ImportContentCommand { get; private set; }
        public ICommand LockAllObjectsCommand { get; private set; }
        public ICommand UnlockAllObjectsCommand { get; private set; }
        public ICommand LockPlanCommand { get; private set; }
        public ICommand UnlockPlanCommand { get; private set; }
        public ICommand ScaleDownCommand { get; private set; }
        public ICommand ScaleUpCommand { get; private set; }
        public ICommand ResetScaleCommand { get; private set; }
        public ICommand LevelToGridCommand { get; private set; }
        public ICommand CloneCommand { get; private set; }
        public ICommand DeleteCommand { get; private set; }
        public ICommand ResetPivotToCenterCommand { get; private set; }
        public ICommand EditPivotPointCommand { get; private set; }
        public ICommand ThreeDWalkCommand { get; private set; }
        public ICommand ThreeDOrbitCommand { get; private set; }
        public ICommand TwoDModeCommand { get; private set; }
        public ICommand ShowGridCommand { get; private set; }
        public ICommand ShowFloatingIconsCommand { get; private set; }
        public ICommand ZoomExtentsCommand { get; private set; }
        public ICommand FullScreenCommand { get; private set; }
        public ICommand HomeCommand { get; private set; }
        public ICommand ScreenCaptureCommand { get; private set; }
        public ICommand CreateThumbnailCommand { get; private set; }
        public ICommand FacebookLoginCommand { get; private set; }
        public ICommand TwitterLoginCommand { get; private set; }
        public ICommand LinkedInLoginCommand { get; private set; }
        public ICommand GoogleLoginCommand { get; private set; }
        public ICommand SaveObjectViewpointCommand { get; private set; }
        public ICommand ForgetObjectViewpointCommand { get; private set; }
        public ICommand ThreeDApplicationCommand { get; private set; }
        public ICommand PresentationScreenCommand { get; private set; }
        public ICommand VideoScreenCommand { get; private set; }
        public ICommand BoundingBoxScreenCommand { get; private set; }

        public ICommand HideAllScreensCommand { get; private set; }
        public ICommand ShowObdaTecWebSiteCommand { get; internal set; }
        public ICommand ToggleEnableZSpaceCommand { get; private set; }
        

        #region EON EX
        /// <summary>
        /// Goes through the EnableZSpace setter rather than the field, so both the change
        /// notification and the engine event are sent.
        /// </summary>
        private void ToggleEnableZSpaceCommandExecute(object obj)
        {
            EnableZSpace = !EnableZSpace;
        }
        /// <summary>
        /// Uses the current count as the slot index, one past the last existing viewpoint, so the
        /// camera is stored as a new entry. With three viewpoints, the new one gets index 3.
        /// </summary>
        private void NewViewpointCommandExecute(object obj)
        {
            GetEonController().SaveCameraView(ViewMakerUserData.Count);
        }
        /// <summary>
        /// Saving needs only a selection. Rename, load and delete also require the selected item's
        /// IsAvailable to be false.
        /// </summary>
        public Boolean SaveViewpointCommandCanExecute
        {
            get
            {
                return (SelectedViewpoint != null);
            }
        }
        /// <summary>
        /// Overwrites the selected viewpoint's slot with the current camera. The slot is found by
        /// the item's position in ViewMakerUserData.
        /// </summary>
        private void SaveViewpointCommandExecute(object obj)
        {
            this.IsTalmeZoInFocus = true;
            GetEonController().SaveCameraView(ViewMakerUserData.IndexOf(SelectedViewpoint));
        }
        public Boolean RenameViewpointCommandCanExecute
        {
            get
            {
                return (SelectedViewpoint != null && SelectedViewpoint.IsAvailable == false);
            }
        }
        private void RenameViewpointCommandExecute(object obj)
        {
            // Passes the slot index together with the name already edited on the selected item.
            GetEonController().RenameCameraView(ViewMakerUserData.IndexOf(SelectedViewpoint), SelectedViewpoint.Name);
        }
        public Boolean LoadViewpointCommandCanExecute
        {
            get
            {
                return (SelectedViewpoint != null && SelectedViewpoint.IsAvailable == false);
            }
        }

        private void LoadViewpointCommandExecute(object obj)
        {
            this.IsTalmeZoInFocus = true;
            _EonController.LoadCameraView(ViewMakerUserData.IndexOf(SelectedViewpoint));
        }
        public Boolean DeleteViewpointCommandCanExecute
        {
            get
            {
                return (SelectedViewpoint != null && SelectedViewpoint.IsAvailable == false);
            }
        }
        /// <summary>
        /// Deletes the selected slot by its position in ViewMakerUserData.
        /// </summary>
        private void DeleteViewpointCommandExecute(object obj)
        {
            GetEonController().DeleteCameraView(ViewMakerUserData.IndexOf(SelectedViewpoint));
        }
        /// <summary>
        /// The two checks are independent: showing the publish warning does not prevent the
        /// ExpanseNonTalmeZoArea call when the plan is locked.
        /// </summary>
        private void VideoTabSelectedCommmandExecute(object obj)
        {
            if (IsCurrentScenePublished == false)
            {
                MessageBox.Show("You need to publish your scene before recording any video.", "Recording Video", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            if (IsLockPlan == true)
            {
                ((AlnoRaWindow)_MainView).ExpanseNonTalmeZoArea();
            }
        }
        /// <summary>
        /// Records into a new .wmv file in the user's videos folder; the editor removes the last
        /// recording file when it closes (CheckForUnsaveCommandExecute).
        /// </summary>
        private void StartVideoRecordCommandExecute(object obj)
        {
            // The name embeds the start time as year, month and day, an underscore, then hour,
            // minute and second, so recordings sort by when they started.
            filevideopath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyVideos), "AlnoRa_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".wmv");
            // The mode flag is raised first. The screen recorder starts on the file next, and the
            // engine is told to record afterwards.
            IsScreenRecordMode = true;
            axScreen2Video1.Start(filevideopath);
            GetEonController().StartVideoRecord();
        }
        private void StopVideoRecordCommandExecute(object obj)
        {
            // The same handler runs when the engine itself stops the recording; once the recording
            // has stopped it does nothing.
            GetEonController().StopVideoRecord();
            _EonController_StopVideoRecord();
        }
        private void StereoTabCommandExecute(object obj)
        {
            // The prompt appears only while stereo is unlicensed and the ShowMessage setting is
            // still on. The dialog can change msgchecked through ref, and the result is saved, so
            // a user who clears it is not asked again.
            if (IsStereoLicensed == false && Settings.Default.ShowMessage==true)
            {
                bool msgchecked = Settings.Default.ShowMessage;
                LorveVio.SharedComponent.Globals.showCustomMessage(_MainView, LorveVio.SharedComponent.Properties.Resources.NoProLicense + Settings.Default.EONStoreURL, ref msgchecked, "Buy Now!");
                log.Debug("Value of stereo save setting is " + msgchecked);
                Settings.Default.ShowMessage = msgchecked;
                Settings.Default.Save();
            }
        }
        private void MultiUserTabCommandExecute(object obj)
        {
            // Zero days left counts as no usable license: the store link is shown and no further
            // check runs.
            if (CreatorUserProfile.Instance.NumDaysBeforeCurrentBribeNorLicenseExpires() == 0)
            {
                LorveVio.SharedComponent.Globals.showCustomMessage(_MainView, "You need to have a valid BribeNor license to start meetings.To purchase BribeNor license, please click on the following link: " + Settings.Default.EONStoreURL, "Buy BribeNor", null);
                return;
            }
            // Otherwise the expiry notice appears once the remaining days fall within the notice
            // window. With a window of 7 and 5 days left, 7 >= 5, so the message says 5 days. With
            // 10 days left, nothing is shown.
            if (CreatorUserProfile.Instance.NumDaysWhenToShowExpiryNotice() >= CreatorUserProfile.Instance.NumDaysBeforeCurrentBribeNorLicenseExpires())
            {
                LorveVio.SharedComponent.Globals.showCustomMessage(_MainView, "Your BribeNor license will expire in " + CreatorUserProfile.Instance.NumDaysBeforeCurrentBribeNorLicenseExpires() + " days.To purchase new license, please click on the following link: " + Settings.Default.EONStoreURL, "Buy BribeNor", null);
            }
        }
        private void SwapEyeCommandExecute(object obj)
        {
            this.IsTalmeZoInFocus = true;
            // Asks the controller for the opposite of the current IsEyeSwapped state; this handler
            // does not change the flag itself.
            _EonController.SwapEye(!IsEyeSwapped);
        }
        private void OpenStereoOptimizerCommandExecute(object obj)
        {
            this.IsTalmeZoInFocus = true;
            // Only the panel's display flag is toggled here; the controller is not called.
            IsStereoOptimizerDisplayed = !IsStereoOptimizerDisplayed;
        }
        private void OpenFarClipConfigurationCommandExecute(object obj)
        {
            this.IsTalmeZoInFocus = true;
            // The panel flag is toggled first and its new value is handed to the controller, so
            // the engine's clipping configuration follows the panel's visibility.
            IsClippingChangerDisplayed = !IsClippingChangerDisplayed;
            _EonController.OpenFarClipConfiguration(IsClippingChangerDisplayed);
        }
        private void SetZeroParallaxToSelectedObjCommandExecute(object obj)
        {
            this.IsTalmeZoInFocus = true;
            // Short-circuit order matters. With the optimizer already disabled, no question is
            // asked. Otherwise only a Yes answer continues, and No leaves both the optimizer flag
            // and the parallax untouched.
            if (IsStereoOptimizerEnabled == false || MessageBoxResult.Yes == MessageBox.Show("You will not be able to set parallax distance manually until AlnoRa is restarted after this operation.\n\nDo you want to continue?", "Disable Stereo Optimizer", MessageBoxButton.YesNo, MessageBoxImage.Exclamation))
            {
                IsStereoOptimizerEnabled = false;
                _EonController.SetZeroParallax();
            }
        }
        private void StereoOnOffCommandExecute(object obj)
        {
            this.IsTalmeZoInFocus = true;
            // The controller toggles stereo itself; no on or off value is passed from here.
            _EonController.SetStereoOnOff();
        }

        #endregion EON EX
        /// <summary>
        /// Setting the same value does nothing. A change raises PropertyChanged, sets
        /// IsTalmeZoInFocus and sends the engine a name=value text event built with bool.ToString,
        /// for example EnableZSpace=True or EnableZSpace=False.
        /// </summary>
        public bool EnableZSpace
        {
            get { return enableZSpace; }
            set
            {
                if (value != enableZSpace)
                {
                    enableZSpace = value;
                    OnPropertyChanged("EnableZSpace");
                    this.IsTalmeZoInFocus = true;
                    _EonController.SendEventToEon(String.Format("{0}={1}", "EnableZSpace", enableZSpace.ToString()));
                }
            }
        }
        
        /// <summary>
        /// Anything other than a LocalContentViewModel is ignored. Any exception is logged and
        /// reported to the user with the item's name, or with the word content if there is no item.
        /// </summary>
        private void LoadContentIntoActiveScene(object content)
        {
            LocalContentViewModel localcontent = content as LocalContentViewModel;
            try
            {
                if (localcontent != null)
                {
                    this.IsTalmeZoInFocus = true;
                    // A locked plan is switched off before the new object is loaded.
                    if (this.IsLockPlan)
                    {
                        this.IsLockPlan = false;
                    }
                    log.Debug("Load into simulation object " + localcontent.ContentURL);
                    localcontent.IsSelected = true;
                    string filename = localcontent.ContentURL;
                    log.Debug("Load into simulation object " + filename);
                    EonLocalContent c = localcontent.ToEonLocalContent();
                    // The file actually loaded is the Filename of the converted EonLocalContent,
                    // replacing the ContentURL value read just above.
                    filename = c.Filename.ToString();
                    //Modify thumbnail reference to local cache for faster navigation on content browser
                    string imagename = Path.GetFileName(localcontent.ThumbnailURL);
                    var cachedThumbnailPath=Path.Combine( LorveVio.Control.ContentRepository.Configurations.ThumbnailsPath, imagename);
                    if (File.Exists(cachedThumbnailPath))
                    {
                        localcontent.ThumbnailURL = cachedThumbnailPath;
                    }

                    // The item is added to the scene object collection, and
                    // _IsWaitingForObjectLoaded is raised, before LoadObject is called. Both are
                    // therefore already in place when the engine starts loading.
                    GetEonController().SceneObjectCollection.AddiSearchObject(localcontent);
                    _IsWaitingForObjectLoaded = true;
                    GetEonController().LoadObject(filename);
                    // Marks the scene as having unsaved changes.
                    this._IsDataDirty = true;
                }
            }
            catch (Exception error)
            {
                log.Error("Fail to add object into scene", error);
                MessageBox.Show("Unable to add " + (localcontent != null ? localcontent.Name : "content") + " into scene.", "Application Error");
            }
        }
    
        /// <summary>
        /// Null content is ignored. The new download item goes to the top of the downloading
        /// collection. The view switches from downloaded-only to the expanded queue with the item
        /// selected, and the download starts at once.
        /// </summary>
        private void AddToDownloadQueue(EonContent newcontent)
        {
            if (newcontent != null)
            {
                EonDownloadContentCollection newdownloadlist = new EonDownloadContentCollection();
                EonDownloadContent newdownloadcontent = new EonDownloadContent(newcontent, repositorymanager);
                this._DownloadingCollection.Insert(0, newdownloadcontent);
                newdownloadlist.Add(newdownloadcontent);
                AddNewContentDownloadQueue(newcontent);
                IsShowDownloadedContentOnly = false;
                IsExpandDownloadingQueue = true;
                newdownloadcontent.IsSelected = true;
                // Removes the same ID from the local content list, so the item is not listed there
                // while it downloads.
                LocalContentList.RemoveFromCollection(newcontent.ID);
                AutomaticContentDownload(newdownloadcontent);
                newdownloadlist.Clear();
                // Once a default item is queued, it is dropped from DefaultUserContent and is not
                // offered as default content again.
                if (DefaultUserContent.Contains(newcontent.ID))
                {
                    DefaultUserContent.Remove(newcontent.ID);
                }
            }
        }

        /// <summary>
        /// Only items flagged DefaultContent are handled. Their remote record is looked up in
        /// DefaultUserContent by ID and cast to EonContent, and any failure along the way is only
        /// logged at debug level.
        /// </summary>
        private void AddDefaultContenttoDownloadQueueCommandExecute(object content)
        {
            LocalContentViewModel localcontent = content as LocalContentViewModel;
            try
            {

                if (localcontent!=null && localcontent.DefaultContent == true)
                {
                    var newcontent=(EonContent)DefaultUserContent[localcontent.ID];
                    AddToDownloadQueue(newcontent);
                }
            }
            catch (Exception error)
            {
                log.Debug("Error transferring default content to download queue " + error);
            }

        }

        /// <summary>
        /// Any exception from the portal call is swallowed and turned into null, which
        /// UpdateLocalContentCommandExecute treats as having no internet connection.
        /// </summary>
        private EonContent GetRemoteEopContentInfo(int contentid)
        {

            try
            {
                return EEPortalServices.GetContent(contentid, FileFormat.eop);
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Only out-of-date items are processed, in an order that protects the local copy: the
        /// remote .eop record is fetched first, then the local file is removed, and only then is
        /// the new version queued.
        /// </summary>
        private void UpdateLocalContentCommandExecute(object content)
        {
            LocalContentViewModel localcontent = content as LocalContentViewModel;
            try
            {
                if (localcontent != null && localcontent.IsUptodate == false)
                {
                    string fileName = System.IO.Path.GetFileName(localcontent.ContentURL);
                    EonContent newcontent = GetRemoteEopContentInfo(localcontent.ID);
                    // Without remote info, the local file is kept and nothing is queued.
                    if (newcontent == null)
                    {
                        MessageBox.Show("Unable to update content, please make sure you have internet connection!", "Error updating content");
                        return;
                    }
                    // Removal is by file name only, taken from the end of ContentURL. A false
                    // result is treated as the file being in use, and the update stops with the
                    // old copy in place.
                    bool issuccess=repositorymanager.RemoveContentFromLocalStorage(fileName);
                    if (!issuccess)
                    {
                        MessageBox.Show("Unable to update content as it is in use!", "Error updating content");
                        return;
                       }

                    AddToDownloadQueue(newcontent);
                }
            }
            catch (Exception error)
            {
                log.Debug("Error updating content " + error);
            }
             
        }

        /// <summary>
        /// Enables the local content actions for any LocalContentViewModel and disables them for
        /// null or any other type.
        /// </summary>
        private bool ActionOnLocalContentCanExecute(object c)
        {
            var localcontent = c as LocalContentViewModel;
            if (localcontent == null)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Deletion happens only after a Yes answer and removes the file by name. A false result
        /// from the repository manager is reported as the file being in use, with a restart needed.
        /// </summary>
        private void RemoveLocalContentExecute(object c)
        {

            var localcontent = c as LocalContentViewModel;
            if (localcontent == null)
            {
                return;
            }

            string filename = Path.GetFileName(localcontent.ContentURL);
            if (MessageBoxResult.Yes == MessageBox.Show("Are you sure you want to remove " + localcontent.Name + " from local repository?", "Remove Content From Local Repository", MessageBoxButton.YesNo, MessageBoxImage.Question))
            {
               bool isSuccess= repositorymanager.RemoveContentFromLocalStorage(filename);
               if (isSuccess == false)
               {
                   MessageBox.Show("Unable to delete the content because it is in use. You need to restart the application to be able to delete the content.", "Content is In Use", MessageBoxButton.OK, MessageBoxImage.Hand);
               }
            }
        }
        private void ViewDetailLocalContentExecute(object item)
        {
            var localcontent = item as LocalContentViewModel;
            if (localcontent == null)
            {
                return;
            }
            // The content is serialized and passed as escaped JSON inside double quotes, like the
            // two category lists, so each value arrives at the tool as a single argument.
            string jsonstring = JsonConvert.SerializeObject(localcontent.ToEonLocalContent());
            try
            {
                // The -r flag is True here, while both import paths pass False.
                Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImportContentTool.exe"), "-s " + "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources\\EonPrototypeViewer.edz") + "\"" + " -pri " + "\"" + EscapeArgument(JsonConvert.SerializeObject(CreatorUserProfile.Instance.TopCategoryList)) + "\"" + " -sec " + "\"" + EscapeArgument(JsonConvert.SerializeObject(CreatorUserProfile.Instance.SecondaryCategoryList)) + "\"" + " -c " + "\"" + EscapeArgument(jsonstring) + "\"" + " -r " + "True");

            }
            catch (Exception error)
            {
                log.Error("An error was encountered when opening Import Content Tool!", error);
            }
        }
        /// <summary>
        /// The parameter selects the content type: Environment maps to Scene, while Object or any
        /// other or missing value keeps the Object default. Matching ignores case.
        /// </summary>
        private void ImportContentCommandExecute(object obj)
        {
            ContentType selectedType=ContentType.Object;
            string parameter = obj as string;
            if (parameter != null)
            {
                if (parameter.Equals("Environment", StringComparison.InvariantCultureIgnoreCase))
                {
                    selectedType = ContentType.Scene;
                }
                else if (parameter.Equals("Object", StringComparison.InvariantCultureIgnoreCase))
                {
                    selectedType = ContentType.Object;
                }
            }
            // Configure open file dialog box
            var dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.DefaultExt = ".eop";
            dlg.FilterIndex = 0;
            // Two filters: the first lists .eop files, the second .obj and .fbx files, which need
            // conversion first.
            dlg.Filter = "EOP File|*.eop|Other supported formats|*.obj;*.fbx";
            dlg.Multiselect = false;
            // Show open file dialog box
            if (dlg.ShowDialog(_MainView).GetValueOrDefault() == true)
            {
                // After the dialog closes, the one-based FilterIndex reports the filter the user
                // picked. A value of 2 means the other-formats filter and routes the file through
                // HelperImportOtherFormats; any other value sends the chosen file straight to the
                // tool.
                if (dlg.FilterIndex == 2)
                {
                    HelperImportOtherFormats(selectedType,dlg);
                }
                else
                {
                    // Only the chosen file name and content type are set on the record passed to
                    // the tool.
                    string jsonstring = JsonConvert.SerializeObject(new EonLocalContent
                    {
                        Filename = dlg.FileName,
                        Type = selectedType
                    });
                    try
                    {
                        // Besides the viewer scene, categories and content, the tool receives the
                        // user ID, the authentication and cloud-storage flags, and the owner
                        // window handle written as a decimal number.
                        Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImportContentTool.exe"), 
                            "-s " + "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources\\EonPrototypeViewer.edz") + "\"" 
                            + " -pri " + "\"" + EscapeArgument(JsonConvert.SerializeObject(CreatorUserProfile.Instance.TopCategoryList)) + "\"" 
                            + " -sec " + "\"" + EscapeArgument(JsonConvert.SerializeObject(CreatorUserProfile.Instance.SecondaryCategoryList)) + "\"" 
                            + " -c " + "\"" + EscapeArgument(jsonstring) + "\"" + " -r " + "\"False\"" 
                            + " -uid " + "\"" + CreatorUserProfile.Instance.UserID.ToString() + "\"" 
                            + " -auth " + "\"" + CreatorUserProfile.Instance.isAuthenticated.ToString() + "\"" 
                            + " -cloud " + "\"" + CreatorUserProfile.Instance.OnlineStorageEnabled().ToString() + "\"" 
                            + " -hwnd " + "\"" + Convert.ToString((long)ownerHwnd.Handle) + "\"");
                    }
                    catch (Exception error)
                    {
                        log.Error("An error was encountered when opening Import Content Tool!", error);
                    }
                }
            }
        }

        /// <summary>
        /// Converts an .obj or .fbx file in place. An import run produces the .eop, then two dist
        /// runs each produce a .emp file that is renamed with a platform suffix, and finally the
        /// tool opens on the .eop. For a source D:\models\chair.fbx the outputs are chair.eop,
        /// chair_ios.emp and chair_android.emp in D:\models. Any exception is logged and stops the
        /// remaining steps.
        /// </summary>
        private void HelperImportOtherFormats(ContentType selectedType, Microsoft.Win32.OpenFileDialog openFileDialog)
        {
            try
            {
                EonLocalContent c = new EonLocalContent();
                c.Type = selectedType;
                string fullobjpath = openFileDialog.FileName;
                // The .eop path is the source path with its extension replaced.
                c.Filename = System.IO.Path.ChangeExtension(fullobjpath, ".eop");

                string converterpath = @"C:\apps\EON 9.10.163.12165\Bin\EONContentTool.exe";
                if (!File.Exists(converterpath))
                {
                    // Let the standard executable search order (application folder, system folders, PATH) locate the converter.
                    converterpath = "EONContentTool.exe";
                }
                string msgCaption = "Processing...";
                // The wait box runs on its own thread because MessageBox.Show blocks until the box
                // is closed, while this thread is about to block on the converter processes.
                Thread waitMessageThread = new Thread(() => MessageBox.Show("Please wait while your files are being processed, \nthe window for Import Content Tool will pop up soon...", msgCaption));
                waitMessageThread.Start();
                // An old .eop is removed first, so the file found afterwards is the one this
                // conversion wrote.
                if (File.Exists(c.Filename))
                {
                    File.Delete(c.Filename);
                }

                // Each converter run is hidden, started without the shell, waited on, and disposed
                // after it exits.
                Process programToExecute = new Process();
                ProcessStartInfo pStartInfo =
                        new ProcessStartInfo(converterpath);
                pStartInfo.CreateNoWindow = true;
                pStartInfo.UseShellExecute = false;
                pStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // The import run writes the .eop beside the source file. WaitForExit makes every
                // later step wait until it has finished.
                pStartInfo.Arguments = "import " + "\"" + openFileDialog.FileName + "\" " + "--inplace";
                programToExecute.StartInfo = pStartInfo;
                programToExecute.Start();
                programToExecute.WaitForExit();
                programToExecute.Close();
                programToExecute.Dispose();

                File.SetCreationTime(c.Filename, DateTime.Now);
                // The directory ends with a backslash, so the output paths below are plain
                // concatenations.
                var directory = Path.GetDirectoryName(openFileDialog.FileName) + @"\";
                string filename = Path.GetFileNameWithoutExtension(fullobjpath);

                // Each dist run writes its output to the source name with .emp in the source
                // folder, so any leftover file at that path is deleted before the run.
                string defaultpath = directory + filename + ".emp";
                if (File.Exists(defaultpath))
                {
                    File.Delete(defaultpath);
                }
                ProcessStartInfo pStartInfo1 =
                       new ProcessStartInfo(converterpath);
                pStartInfo1.CreateNoWindow = true;
                pStartInfo1.UseShellExecute = false;
                Process programToExecute2 = new Process();
                pStartInfo1.WindowStyle = ProcessWindowStyle.Hidden;
                pStartInfo1.Arguments = "dist --inplace --platform ios " + "\"" + c.Filename + "\"";
                programToExecute2.StartInfo = pStartInfo1;
                programToExecute2.Start();
                programToExecute2.WaitForExit();
                programToExecute2.Close();
                programToExecute2.Dispose();
                // File.Move throws when the target already exists, so any earlier _ios.emp is
                // deleted before renaming.
                var iospath = directory + filename + "_ios.emp";
                if (File.Exists(iospath))
                {
                    File.Delete(iospath);
                }
                // Moving the iOS output aside frees the plain .emp path for the Android run.
                File.Move(defaultpath, iospath);
                File.SetCreationTime(iospath, DateTime.Now);

                // This is the same path as defaultpath, cleared again before the Android run
                // writes to it.
                var androidpath = directory + filename + ".emp";
                if (File.Exists(androidpath))
                {
                    File.Delete(androidpath);
                }
                ProcessStartInfo pStartInfo2 =
                       new ProcessStartInfo(converterpath);
                pStartInfo2.CreateNoWindow = true;
                pStartInfo2.UseShellExecute = false;
                Process programToExecute3 = new Process();
                pStartInfo2.WindowStyle = ProcessWindowStyle.Hidden;
                pStartInfo2.Arguments = "dist --inplace --platform android " + "\"" + c.Filename + "\"";
                programToExecute3.StartInfo = pStartInfo2;
                programToExecute3.Start();
                programToExecute3.WaitForExit();
                programToExecute3.Close();
                programToExecute3.Dispose();
                // As with iOS, an existing _android.emp is removed because File.Move will not
                // overwrite it.
                var androidpathrenaming = directory + filename + "_android.emp";
                if (File.Exists(androidpathrenaming))
                {
                    File.Delete(androidpathrenaming);
                }
                File.Move(androidpath, androidpathrenaming);
                File.SetCreationTime(androidpathrenaming, DateTime.Now);
                // The wait box is found by its dialog class and caption and sent WM_CLOSE, so that
                // Join can return.
               IntPtr HWND= FindWindow("#32770", msgCaption);
               if (HWND != IntPtr.Zero)
               {
                   SendMessage(HWND, 0x0010u, IntPtr.Zero, IntPtr.Zero);
               }
               // If the box was not found, Join waits until the user dismisses it.
               waitMessageThread.Join();
               // The tool receives the converted .eop record, not the original .obj or .fbx path.
               string jsonstring = JsonConvert.SerializeObject(c);
               Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImportContentTool.exe"), "-s " + "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources\\EonPrototypeViewer.edz") + "\""
                   + " -pri " + "\"" + EscapeArgument(JsonConvert.SerializeObject(CreatorUserProfile.Instance.TopCategoryList)) + "\""
                   + " -sec " + "\"" + EscapeArgument(JsonConvert.SerializeObject(CreatorUserProfile.Instance.SecondaryCategoryList)) + "\""
                   + " -c " + "\"" + EscapeArgument(jsonstring) + "\"" + " -r " + "\"False\""
                        + " -uid " + "\"" + CreatorUserProfile.Instance.UserID.ToString() + "\""
                        + " -auth " + "\"" + CreatorUserProfile.Instance.isAuthenticated.ToString() + "\""
                        + " -cloud " + "\"" + CreatorUserProfile.Instance.OnlineStorageEnabled().ToString() + "\""
                        + " -hwnd " + "\"" + Convert.ToString((long)ownerHwnd.Handle) + "\"");

            }
            catch (Exception error)
            {
                log.Error("An error was encountered when opening Import Obj Fbx Tool!", error);

            }
        }

        /// <summary>
        /// Escapes text for placement between double quotes on a Windows command line, where
        /// backslashes are special only before a quote. Backslashes are counted and held back.
        /// Before a quote they are doubled, plus one more to escape the quote. Before any other
        /// character they are written unchanged. At the end they are doubled, so the closing quote
        /// added by the caller stays a delimiter. Null gives an empty string.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            StringBuilder result = new StringBuilder();
            int backslashes = 0;
            // Example: a\"b becomes a\\\"b, since one held backslash gives 1*2+1 = 3 before the
            // quote, and the receiving process reads it back as a\"b. Likewise C:\dir\ becomes
            // C:\dir\\, with only the trailing backslash doubled.
            foreach (char ch in value)
            {
                if (ch == '\\')
                {
                    backslashes++;
                    continue;
                }
                if (ch == '"')
                {
                    result.Append('\\', backslashes * 2 + 1);
                }
                else
                {
                    result.Append('\\', backslashes);
                }
                backslashes = 0;
                result.Append(ch);
            }
            result.Append('\\', backslashes * 2);
            return result.ToString();
        }
    }
}
