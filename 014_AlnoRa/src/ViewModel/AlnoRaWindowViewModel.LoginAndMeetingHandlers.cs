/*
 * Downloads a scene by content ID on a BackgroundWorker and opens it when the download is done.
 * The worker asks the portal for the content in scene format, saves it to local storage only if
 * the content is a scene, and returns the local path. On completion, an exception shows a message,
 * closes the loading window, reloads the last entry from _SceneTravelHistory and sets the status
 * to "Fail". An empty path shows the message and closes the window without reloading. Otherwise
 * the scene is opened and its download count is raised for the current user.
 */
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

        public enum EWindowMessages : int
        {
            EWM_IMPORTCONTENT           = 1,
            EWM_PUBLISHCONTENT          = 2,
            EWM_IMPORTANDPUBLISHCONTENT = 3
        }

        public delegate void LoginExecutedHandler(object sender, object args);
        public delegate void MeetNowExecutedHandler(int contentid, int userID);

        #endregion


        #region Load Presentation

        private void DownloadAndOpenScene(int contentID)
        {
            int userID = 0;
            BackgroundWorker bgw = new BackgroundWorker();

            bgw.DoWork += new DoWorkEventHandler(delegate(object sender, DoWorkEventArgs e)
            {
                log.Debug("[Loading scene - " + contentID + "] - Access Experience Server for Scene URL");

                // The argument is the contentID passed to RunWorkerAsync; the captured contentID
                // is also used in the log messages.
                int id = (int)e.Argument;
                string scenePath = string.Empty;
                EonContent content = EEPortalServices.GetContent(id, FileFormat.EonScene);

                log.Debug("[Loading scene - " + contentID + "] - Download Scene into local storage");

                // For content that is not a scene, scenePath stays empty, so the completion
                // handler takes the empty-path branch.
                if (content != null && content.ColiseumType == ColiseumType.Scene)
                {
                    SceneUtils.DownloadContent(content, SceneUtils.ContentFormat.Scene, out scenePath);
                }

                int.TryParse(content.UserName, out userID);
                e.Result = scenePath;
            });

            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(delegate(object sender, RunWorkerCompletedEventArgs e)
            {
                if (e.Error != null)
                {
                    log.Error("Fail to download scene from EEP", e.Error);
                    System.Windows.MessageBox.Show("Unable to load into 3D Scene", "Download Fail", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
                    CloseLoadingWindow();
                    // Only the exception branch goes back to the previous scene; the empty-path
                    // branch below just closes the loading window.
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
                // Runs only after OpenEnvironment has been called, so a download that fails never
                // counts.
                EEPortalServices.IncreaseContentDownloadCount(CreatorUserProfile.Instance.UserID, contentID);
            });

            bgw.RunWorkerAsync(contentID);
        }

        #endregion
    }
}
