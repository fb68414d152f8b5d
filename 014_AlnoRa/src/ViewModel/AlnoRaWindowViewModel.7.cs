using System.ComponentModel;
using System.IO;
using System.Windows;
using System;

using AlnoRa.Controller;

using CylaDor.ExperienceServices;
using CylaDor.ExperienceServices.CreatorServices;
using GongSolutions.Wpf.DragDrop;

using LorveVio.SharedComponent.Model;
using LorveVio.SharedComponent.Model.Media;
using LorveVio.SharedComponent.ViewModel;

using SceneUtils = BribeNor.UI.SharedComponent.Utilities.SceneUtils;

namespace AlnoRa.ViewModel
{
    partial class AlnoRaWindowViewModel : LorveVioMainWindowViewModel, IDropTarget, IDragSource
    {
        #region Declare class properties/members

        /// <summary>
        /// 3 is import (1) plus publish (2).
        /// </summary>
        public enum EWindowMessages : int
        {
            EWM_IMPORTCONTENT           = 1,
            EWM_PUBLISHCONTENT          = 2,
            EWM_IMPORTANDPUBLISHCONTENT = 3
        }

        public delegate void LoginExecutedHandler(object sender, object args);
        public delegate void MeetNowExecutedHandler(int contentid, int userID);

        #endregion

        #region Presentation Module
        #region Object Preview Module
        #region Wiki Section
        private void LoadFromWiki()
        {
            EONWiki request = new EONWiki();
            LoadFromWiki(request);
            // The article is assigned only when Executed fires with a non-blank browser URL, which
            // becomes the request path.
            request.Executed += delegate(object sender, EventArgs e)
            {
                if (!String.IsNullOrEmpty(browserwindowvm.URLString) && !String.IsNullOrWhiteSpace(browserwindowvm.URLString))
                {
                    request.Path = browserwindowvm.URLString;
                    (_EonController as CreatorEonController).ResponseLoadWiki(request);
                    System.Windows.MessageBox.Show("You have successfully assigned the Wikipedia article \"" + System.IO.Path.GetFileName(request.Path) + "\" to the selected object", "Assign Wikipedia", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                }
            };
        }
        #endregion

        #region Presentation Section

        private void LoadFromPresentation()
        {
            BrowsePresentationDialogViewModel vm = new BrowsePresentationDialogViewModel();
            LoadFromPresentation(vm);

            vm.Executed += delegate(object sender, EventArgs e)
            {
                // A presentation must be an existing directory, while a video or sound track must
                // be an existing file; otherwise nothing is assigned and no message appears.
                if (vm.Response != null && !String.IsNullOrEmpty(vm.Response.Path) && Directory.Exists(vm.Response.Path))
                {
                    (_EonController as CreatorEonController).ResponseLoadPresentation(vm.Response);
                    System.Windows.MessageBox.Show("You have successfully assigned the presentation " + vm.Response.Name + " to the selected object", "Assign Presentation", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                }
            };
        }
        #endregion

        #region Video Section

        private void LoadFromVideo()
        {
            BrowseVideoDialogViewModel vm = new BrowseVideoDialogViewModel();
            LoadFromVideo(vm);
            
            vm.Executed += delegate(object sender, EventArgs e)
            {
                // An empty path or a missing video file drops the dialog result without a message.
                if (vm.Response != null && !String.IsNullOrEmpty(vm.Response.Path) && File.Exists(vm.Response.Path))
                {
                    (_EonController as CreatorEonController).ResponseLoadVideo(vm.Response);
                    System.Windows.MessageBox.Show("You have successfully assigned the video " + vm.Response.Name + " to the selected object", "Assign Video", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                }
            }; 
        }
        #endregion

        #region Sound Track Section

        private void LoadFromAudio()
        {
            AlnoRa.Model.Media.EONAudio request = new AlnoRa.Model.Media.EONAudio();
            LoadFromAudio(request);

            request.Executed += delegate(object sender, EventArgs e)
            {
                // An empty path or a missing audio file drops the request without a message.
                if (!String.IsNullOrEmpty(request.Path) && File.Exists(request.Path))
                {
                    (_EonController as CreatorEonController).ResponseLoadAudio(request);
                    System.Windows.MessageBox.Show("You have successfully assigned the sound track " + System.IO.Path.GetFileName(request.Path) + " to the selected object", "Assign Sound Track", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                }
            };
        }

        #endregion
        #endregion

        #region SceneTab Selection Changed

        private void OnTapSelectionChanged_VirtualTourPlanner()
        {
            VirtualTourPlannerViewModel vm = new VirtualTourPlannerViewModel(_EonController);
            ShowTourPlanner(vm);

            // The new scene order is pushed to the controller only on closing, and only if the
            // planner reports a change.
            vm.Closing += new EventHandler(delegate(object s, EventArgs args)
            {
                if (vm.IsOrderChange)
                {
                    (_EonController as CreatorEonController).SceneObjectCollection.UpdateEONonCollectionChangeOrder();
                }
            });
        }

        void AddGateExecuted(object o, EventArgs e)
        {
            // o is expected to be the scene browser view model that raised the event.
            ExperienceSceneBrowserViewModel vm = o as ExperienceSceneBrowserViewModel;
            if (vm.SelectedScene != null)
                if (_EonController != null)
                {
                    IsTalmeZoInFocus = true;
                    (_EonController as CreatorEonController).AddGate(vm.SelectedScene);
                }
        }
        #endregion
        #endregion

        #region Load Presentation

        /// <summary>
        /// Fetches the content record and downloads the scene on a worker thread, then opens it in
        /// the completion handler.
        /// </summary>
        private void DownloadAndOpenScene(int contentID)
        {
            int userID = 0;
            BackgroundWorker bgw = new BackgroundWorker();

            bgw.DoWork += new DoWorkEventHandler(delegate(object sender, DoWorkEventArgs e)
            {
                log.Debug("[Loading scene - " + contentID + "] - Access Experience Server for Scene URL");

                int id = (int)e.Argument;
                string scenePath = string.Empty;
                EonContent content = EEPortalServices.GetContent(id, FileFormat.EonScene);

                log.Debug("[Loading scene - " + contentID + "] - Download Scene into local storage");

                // Only Scene-type content is downloaded; any other type leaves scenePath empty,
                // and the completion handler reports that as a failure.
                if (content != null && content.ColiseumType == ColiseumType.Scene)
                {
                    SceneUtils.DownloadContent(content, SceneUtils.ContentFormat.Default, ref scenePath);
                }

                int.TryParse(content.UserName, out userID);
                // Result is the local scene path, or empty when nothing was downloaded.
                e.Result = scenePath;
            });

            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate(object sender, RunWorkerCompletedEventArgs e)
            {
                // Only on an exception is the previous scene reloaded from the travel history, so
                // the history must hold at least one entry here; the empty-path case below does
                // not reload.
                if (e.Error != null)
                {
                    log.Error("Fail to download scene from EEP", e.Error);
                    System.Windows.MessageBox.Show("Unable to load into 3D Scene", "Download Fail", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    CloseLoadingWindow();
                    LoadSceneRequest(_SceneTravelHistory.Pop());
                    StatusMessage = "Fail";
                    return;
                }

                StatusMessage = "Loaded";

                string scenePath = e.Result as string;
                if (String.IsNullOrEmpty(scenePath))
                {
                    log.Error("Fail to download scene from EEP", e.Error);
                    System.Windows.MessageBox.Show("Unable to load into 3D Scene", "Download Fail", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    CloseLoadingWindow();
                    return;
                }

                log.Debug("[Loading scene - " + contentID + "] - Opening scene, parse plan.xml and download resource");
                OpenEnvironment(scenePath, false, contentID);
                // The download count rises only after a non-empty path has been handed to
                // OpenEnvironment.
                EEPortalServices.IncreaseContentDownloadCount(CreatorUserProfile.Instance.UserID, contentID);
            });

            bgw.RunWorkerAsync(contentID);
        }

        #endregion
    }
}
