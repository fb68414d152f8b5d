/*
 * Handles the main window's file and application commands: opening, creating, saving and
 * publishing 3D scenes through the Eon controller, plus meetings, social login, help, licensing,
 * updates and shutdown. Actions that would replace the scene first call
 * SaveCurrentPlanBeforeAction, which sets _IsSaveBeforeActionFailed for the caller to check right
 * away. OpenEnvironment then loads the plan on a BackgroundWorker and, when loading completes,
 * updates the title, recent documents and, for published scenes, portal metadata. Saving goes
 * through SaveCurrentEnvironment, which clears _IsDataDirty on success. The lock commands set that
 * shared flag, while new, open and meeting clear it, and the close check reads it.
 */
#region

using System;
using System.Linq;
using System.Net;
using System.Web;
using System.Windows;
using System.Windows.Navigation;
using System.Xml.Serialization;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using System.ServiceModel;
using System.Windows.Controls;
using Microsoft.Win32;
using AlnoRa.Controller;
using AlnoRa.Model;
using AlnoRa.View;
using BribeNor;
using Alvavel.Libs.SceneFileManager;
using SolneTro;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;
using LorveVio.SharedComponent;
using LorveVio.SharedComponent.Model;
using LorveVio.SharedComponent.View;
using LorveVio.SharedComponent.ViewModel;
using log4net;
using Microsoft.VisualBasic.ApplicationServices;
using Newtonsoft.Json;
using System.Threading;
using CylaDor.ExperienceServices;
using CylaDor.ExperienceServices.CreatorServices;
using GongSolutions.Wpf.DragDrop;
#endregion

using Configurations = LorveVio.Control.ContentRepository.Configurations;

namespace AlnoRa.ViewModel
{
    internal partial class AlnoRaWindowViewModel : LorveVioMainWindowViewModel, IDropTarget, IDragSource
    {
        #region Eon Client Methods

        #region OpenEnvironmentCommand

        /// <summary>
        /// Does nothing without a controller, asks about pending changes, offers a single .eos file
        /// and hands the chosen path to OpenEnvironment; a cancelled dialog leaves the current
        /// scene untouched.
        /// </summary>
        private void OpenEnvironmentCommandExecute(object obj)
        {
            //check if a plan/scene has been loaded in EON and for unsaved changes.
            if (_EonController == null)
            {
                return;
            }
            // Declining to save still goes on to the open dialog and discards the unsaved
            // changes; a failed or cancelled save stops here.
            SaveCurrentPlanBeforeAction(obj);
            if (_IsSaveBeforeActionFailed)
            {
                return;
            }

            // Create OpenFileDialog

            var dlg = new OpenFileDialog
            {
                FileName = "",
                DefaultExt = ".eos",
                Filter = "LorveVio Scene (*.eos)|*.eos",
                InitialDirectory = "Resources",
                Multiselect = false
            };

            // Display OpenFileDialog by calling ShowDialog method
            var result = dlg.ShowDialog(_MainView);

            // Get the selected file name and display in a TextBox
            if (result == true)
            {
                // The flag is cleared before loading so the old scene's edits are dropped; after
                // the history is cleared, ExpJournalEnabled always comes out false here.
                _IsDataDirty = false;
                // Clear the travel history
                _SceneTravelHistory.Clear();
                ExpJournalEnabled = _SceneTravelHistory.Count > 0;
                // Open document
                string filename = dlg.FileName;

                //correct path
                string path = filename.StartsWith("\\\\") ? "\\" + filename.Replace("\\\\", "\\") : filename.Replace("\\\\", "\\");


                // The path above has every doubled backslash collapsed; a network path loses one
                // leading backslash in that step and gets it back from the prefix, so
                // \\server\share\a.eos stays \\server\share\a.eos. The loading window is started
                // before the load because OpenEnvironment hands planloadwindow to the controller
                // and its success handler uses it directly.
                StartLoadingWindow();
                OpenEnvironment(path);
            }
        }
        #endregion

        #region Status Message

        /// <summary>
        /// Raises the change notification on every assignment, even when the text is unchanged.
        /// </summary>
        public string StatusMessage
        {
            get { return _StatusMessage; }
            set
            {
                _StatusMessage = value;
                OnPropertyChanged("StatusMessage");
            }
        }

        #endregion

        #region OpenEnvironment Methods

        /// <summary>
        /// Maps a category name to the name of its top-level ancestor. Only the first secondary
        /// entry with that name and a non-zero ParentID is used. Example: secondary "Cars" (parent
        /// 3), secondary id 3 (parent 1) and top-level id 1 "Transport" (parent 0) give parent 3,
        /// then 1; id 1 is missing from the secondary list, so the top list is searched and
        /// "Transport" is returned.
        /// </summary>
        private string RetrieveParentCategory(string categoryname)
        {
            int parentid = -1;
            foreach (var item in CreatorUserProfile.Instance.SecondaryCategoryList)
            {
                if (item.Name.Equals(categoryname) && item.ParentID != 0)
                {
                    parentid = item.ParentID;
                    break;
                }
            }
            

            // Still -1 when no secondary entry has this name with a parent, so the name is
            // returned unchanged.
            if(parentid==-1)
            {
                return categoryname;
            }

            bool found = false;
            bool FoundSecondaryCategory = false;
            var parent = parentid;
            var foundname = "";
            // Parents are looked up in the secondary list first. Once an id is not found there,
            // the search moves to the top-level list and never goes back. The loop ends when an
            // item with ParentID 0 is reached, or when an id is found in neither list, in which
            // case the name passed in is returned.
            while (!found)
            {
                // Reset on each pass so a miss in the secondary list can be told apart from a hit
                // that moved parent up a level.
                var foundParent = false;
                if (!FoundSecondaryCategory)
                {
                    foreach (var item in CreatorUserProfile.Instance.SecondaryCategoryList)
                    {
                        if (item.ID.Equals(parent))
                        {
                            if (item.ParentID == 0)
                            {
                                found = true;
                                foundname = item.Name;
                                foundParent = true;
                                break;
                            }
                            parent = item.ParentID;
                            foundParent = true;
                            break;
                            
                        }
                    }
                }


               

                if(!foundParent)
                {
                    FoundSecondaryCategory = true;

                    foreach (var item in CreatorUserProfile.Instance.TopCategoryList)
                    {
                        if (item.ID.Equals(parent))
                        {
                            foundParent = true;
                            if (item.ParentID == 0)
                            {
                                found = true;
                                foundname = item.Name;
                                break;
                            }

                            parent = item.ParentID;
                            break;
                            
                        }
                    }
                    if (!foundParent)
                    {
                        foundname = categoryname;
                        break;
                    }
                }
            }
            return foundname;

        }

        /// <summary>
        /// Fetches the portal record for the remote id in EOS format and copies it into the scene
        /// metadata only when the returned ID matches the one asked for.
        /// </summary>
        private void RetrievePortalContentInformation(EoSInformation eosinfo,int remotesceneid)
        {
            try
            {
                var result = EEPortalServices.GetContent(remotesceneid,FileFormat.EOS);
                if (remotesceneid == result.ID)
                {
                    eosinfo.SceneMetadata.Name = result.Name;
                    eosinfo.SceneMetadata.Description = result.Description;
                    eosinfo.SceneMetadata.Keywords = result.Keyword;
                    eosinfo.SceneMetadata.LessonObjective = result.LessonObjective;
                    eosinfo.SceneMetadata.LessonTarget = result.LessonTarget;
                    eosinfo.SceneMetadata.RemoteID = result.ID;
                    // Categories are replaced by a single entry, the top-level ancestor of the
                    // first portal category; any further portal categories are ignored.
                    eosinfo.SceneMetadata.Categories.Clear();
                    var categoryCollection = result.Categories;
                    if (categoryCollection.Count > 0)
                    {
                        eosinfo.SceneMetadata.Categories.Add(RetrieveParentCategory(categoryCollection[0].Name));
                    }


                    // The thumbnail is downloaded over the local snapshot file only when the two
                    // file names differ, so a changed image under the same name is not fetched.
                    var thumbnailurl = new Uri(result.ThumbnailURL);
                    if (!Path.GetFileName(eosinfo.CurrentSnapshotURL).Equals(Path.GetFileName(thumbnailurl.LocalPath)))
                    {
                        var myWebClient = new WebClient();
                        myWebClient.DownloadFile(result.ThumbnailURL, eosinfo.CurrentSnapshotURL);
                    }
                }
            }
            catch (Exception ex)
            {
                //couldn't connect to portal : keep the remote id.
                log.Debug("Error connecting to portal to get updated scene information ! "+ex);
                // On any failure, including the thumbnail download, the remote id is still stored
                // so the scene stays marked as published; fields copied before the failure keep
                // their new values.
                eosinfo.SceneMetadata.RemoteID = remotesceneid;
            }
           

        }


        /// <summary>
        /// Starts loading a scene and returns at once, before the plan is loaded. The extension
        /// check is case-sensitive, so a name ending in ".EOS" is rejected and the loading window
        /// is closed.
        /// </summary>
        private void OpenEnvironment(string vFilename, bool bAddToRecentDocument = true, int remoteid =-1)
        {
            if (!vFilename.EndsWith(".eos"))
            {
                MessageBox.Show("File is not a valid LorveVio scene file!", "Error", MessageBoxButton.OK, MessageBoxImage.Stop);
                if(planloadwindow!=null){
                    planloadwindow.Close();
                    planloadwindow = null;
                }
                return;
            }

            // OpenPlan runs on a worker thread. Because the worker is created on the UI thread,
            // RunWorkerCompleted comes back on that thread, where the handler can change window
            // state.
            var eonLoad = new BackgroundWorker();
            eonLoad.DoWork += delegate {
                                           log.Debug("Open existing plan file "+vFilename);
                                       _EonController.OpenPlan(vFilename, planloadwindow);
                                       };
             
            eonLoad.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
                                              {
                                                  // Any exception thrown by OpenPlan arrives here as
                                                  // e.Error; the loading window is closed before the
                                                  // error box is shown.
                                                  if (e.Error != null)
                                                  {
                                                      // handle the error
                                                      if(planloadwindow!=null){
                                                        planloadwindow.Close();
                                                        planloadwindow = null;
                                                      }
                                                      MessageBox.Show("Unable to open the 3D Scene", "Open Scene Error",MessageBoxButton.OK,MessageBoxImage.Exclamation);
                                                      log.Error("Exception when opening scene",e.Error);
                                                  }
                                                  else
                                                  {
                                                      // The entry takes its name and description from the
                                                      // scene metadata read after the load, not from the
                                                      // file name.
                                                      if (bAddToRecentDocument)
                                                      {
                                                          DocumentReferenceGenerator.AddDocumentReference(RecentDocuments, CurrentEoSInformation.SceneMetadata.Name, CurrentEoSInformation.SceneMetadata.Description, vFilename, DocumentReferenceGenerator.DocumentType.EonSimulation);
                                                      }
                                                      // Recorded only when the load succeeded.
                                                      previousopenfile = vFilename;
                                                      IsTalmeZoInFocus = true;
                                                      WindowTitle = CurrentEoSInformation.SceneMetadata.Name + " - " + MainTitle;
                                                      planloadwindow.Title = "Loading Scene - " + CurrentEoSInformation.SceneMetadata.Name;
                                                      CurrentSnapshotURL = CurrentEoSInformation.CurrentSnapshotURL;
                                                      // Only a positive id triggers the portal refresh, so
                                                      // the default of -1 skips it; the portal call runs
                                                      // on the UI thread.
                                                      if(remoteid>0){
                                                         RetrievePortalContentInformation(CurrentEoSInformation, remoteid);
                                                      }
                                                      
                                                      
                                                      // The loading window is left open here with a status
                                                      // text; this method does not close it on success.
                                                      planloadwindow.UpdateStatus("Loading resources...");
                                                  }
                                              };
            StatusMessage = "Opening " + Path.GetFileName(vFilename) + "...";
            eonLoad.RunWorkerAsync();

            // Focus is set both now and again when the load completes.
            IsTalmeZoInFocus = true;
        }

        #endregion

        #region NewEnvironmentCommand

        /// <summary>
        /// Resets the editor to an empty plan named "Scene1". It clears the dirty flag and travel
        /// history, and turns both background-colour options off in the view model and in Eon
        /// through events, so the two agree.
        /// </summary>
        private void SimulationCleanUp()
        {

            if (_EonController == null)
            {
                return;
            }
            IsTalmeZoInFocus = true;
            //load simulation
            log.Debug("Load new plan");


            CurrentSnapshotURL = "";
            ((CreatorEonController)_EonController).InitilizeNewPlan();
            _currentfilename = "Scene1";
            WindowTitle = _currentfilename + " - " + MainTitle;
            _IsDataDirty = false;
            // Clear the travel history
            _SceneTravelHistory.Clear();
            ExpJournalEnabled = _SceneTravelHistory.Count > 0;
            IsObjectBackgroundColor = false;
            IsSceneBackgroundColor = false;
            _EonController.SendEventToEon("IsObjectBackgroundColor=false");
            _EonController.SendEventToEon("IsSceneBackgroundColor=false");
        }

        /// <summary>
        /// previousopenfile is cleared first, so it stays null even when the save step then stops
        /// the command.
        /// </summary>
        private void NewEnvironmentCommandExecute(object obj)
        {
            previousopenfile = null;
            //check if a plan/scene has been loaded in EON and for unsaved changes.
            SaveCurrentPlanBeforeAction(obj);
            if (_IsSaveBeforeActionFailed)
            {
                return;
            }

            SimulationCleanUp();
        }

        /// <summary>
        /// True only when the user chose to save and the save returned false; reset at the start of
        /// each SaveCurrentPlanBeforeAction call.
        /// </summary>
        private bool _IsSaveBeforeActionFailed;

        /// <summary>
        /// Returns true only when a save was made and succeeded. It returns false when there are no
        /// changes, on a No answer, without a save licence, or on failure, so callers read
        /// _IsSaveBeforeActionFailed rather than the return value to decide whether to go on.
        /// Answering No, or lacking a licence, lets the caller continue and discard the changes.
        /// </summary>
        private bool SaveCurrentPlanBeforeAction(object obj)
        {
            _IsSaveBeforeActionFailed = false;
            if (_IsDataDirty)
            {
                if (CreatorUserProfile.Instance.SaveEnabled())
                {
                    string msg = "Do you want to save changes to the current scene?";

                    if (MessageBox.Show(msg, "AlnoRa", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) ==
                        MessageBoxResult.Yes)
                    {
                        _IsSaveBeforeActionFailed = !SaveCurrentEnvironment(false);
                        return !_IsSaveBeforeActionFailed;
                    }
                }
                else
                {
                    string msg = "Your current license does not allow you to save changes to the current scene. ";
                    MessageBox.Show(msg, "AlnoRa", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }

            return false;
        }

        #endregion

        #region FileExportCommand

        /// <summary>
        /// Requires a thumbnail before saving. It also prompts when the scene has unsaved changes
        /// and its author differs from the current user id as text. Yes captures the current view
        /// and lets the save go on; No selects the camera tab and stops the save.
        /// </summary>
        private bool ValidateCurrentSceneInfor()
        {
            //force the thumbnail to be set.
            if (!_EonController.EOSInformation.IsThumbnailAvailable() ||
                (_IsDataDirty && _EonController.EOSInformation.SceneMetadata.Author != CreatorUserProfile.Instance.UserID.ToString()))
            {
                //open a window prompting to snapshot the current view as the thumbnail and startup view. 
                var snapscurrentviewresult = MessageBox.Show("The current view will be recorded as startup view and primary thumbnail for this scene. Do you want to continue?", "Thumbnail Required", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);

                if (snapscurrentviewresult == MessageBoxResult.Yes)
                {
                    CreateThumbnailCommandExecute(null);
                    return true;
                }
                else
                {
                    IsCameraTabSelected = true;
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// A scene counts as published when its remote id is above zero.
        /// </summary>
        public bool IsCurrentScenePublished
        {
            get { return _EonController.EOSInformation.SceneMetadata.RemoteID > 0; }
        }

        /// <summary>
        /// Forwards the add-gate request to the same command the UI uses, with no parameter.
        /// </summary>
        private void AlnoRaWindowViewModel_AddGateRequest()
        {
            AddGateCommandExecute(null);
        }

        private void AlnoRaWindowViewModel_EditVirtualTourPlan()
        {
            PlanVirtualTourCommandExecute(null);
        }

        /// <summary>
        /// Closes any open planner first, ignoring errors, so one planner remains. The new window
        /// works on the controller's scene object collection, and when it closes with a changed
        /// order that order is pushed to Eon. The window is modeless.
        /// </summary>
        private void PlanVirtualTourCommandExecute(object obj)
        {
            if(VirtualTourPlannerWindow!=null){
            try
            {
                VirtualTourPlannerWindow.Close();
            }
            catch{}
            }
            VirtualTourPlannerWindow = new VirtualTourPlannerWindow();
            VirtualTourPlannerWindow.Owner = _MainView;
            var vm = new VirtualTourPlannerViewModel(((CreatorEonController)_EonController).SceneObjectCollection);
            VirtualTourPlannerWindow.DataContext = vm;
            vm.RequestClose += VirtualTourPlannerWindow.Close;
            VirtualTourPlannerWindow.Closed += delegate(object sender,EventArgs e)
                                                   {
                                                       if (vm.IsOrderChange)
                                                       {
                                                           ((CreatorEonController)_EonController).SceneObjectCollection.UpdateEONonCollectionChangeOrder();
                                                       }
                                                   };
            VirtualTourPlannerWindow.Show();
        }

        /// <summary>
        /// Returns false without a save licence or when the controller is not a
        /// CreatorEonController. Otherwise it fills in empty metadata (for example, a blank name
        /// becomes "Untitled") and starts SavePlan. The outcome arrives in TempScenePlanSaved,
        /// which is subscribed first so the callback is not missed.
        /// </summary>
        private bool SaveSceneToTempPath()
        {
            if (!CreatorUserProfile.Instance.SaveEnabled())
            {
                return false;
            }
            var controller = _EonController as CreatorEonController;
            if (controller == null)
            {
                return false;
            }


            IsTalmeZoInFocus = true;

            var metadata = controller.EOSInformation.SceneMetadata;
            if (String.IsNullOrWhiteSpace(metadata.Name))
            {
                metadata.Name = "Untitled";
            }
            if (String.IsNullOrWhiteSpace(metadata.Description))
            {
                metadata.Description = "No description available!";
            }
            if (metadata.Categories.Count == 0)
            {
                metadata.Categories.Add("Miscellaneous");
            }
            controller.FileSaved += TempScenePlanSaved;
            controller.SavePlan();
            return true;
        }

        /// <summary>
        /// On success, writes an .eos file with a random name into the scene's working directory
        /// and points the controller's current path at it. A failed plan save is thrown so it
        /// reaches the same log entry. The finally block unsubscribes, so each temp save is handled
        /// by exactly one callback.
        /// </summary>
        private void TempScenePlanSaved(bool value, EoSInformation info)
        {
            var controller = _EonController as CreatorEonController;
            // Built before the try block so the catch can name the target file in the log.
            var tosavepath = Path.Combine(info.WorkingDirectory, Path.GetRandomFileName() + ".eos");

            try
            {
                if (value)
                {
                    var fileSaveHandler = new EoSFile();
                    fileSaveHandler.Save(info, tosavepath);
                    controller.CurrentEnvironmentPath = tosavepath;
                }
                else
                {
                    throw new Exception("Failed to save plan.xml!");
                }
            }
            catch (Exception e)
            {
                log.Error("Failed to save file " + tosavepath + " with information from " + controller.EOSInformation,e);
            }
            finally
            {
                controller.FileSaved -= TempScenePlanSaved;
            }
        }



        #endregion

        #region Meeting

        /// <summary>
        /// A remote id of -1 means the scene has never been published, so the user is asked to
        /// publish instead.
        /// </summary>
        private void MeetNowCommandExecute(object obj)
        {
            if (CurrentEoSInformation.SceneMetadata.RemoteID == -1)
            {
                MessageBox.Show("Please publish your scene first before starting a meeting.", "Meet Now Prerequisite",MessageBoxButton.OK,MessageBoxImage.Information);
            }
            else
            {
                MeetNow(CurrentEoSInformation.SceneMetadata.RemoteID);
            }
        }

        private void ViewEEPProfileCommandExecute(object obj)
        {
            _webcontrol.NavigateUserProfile();
        }
        #endregion

        #region SaveAsEnvironmentCommand

        /// <summary>
        /// Save As always opens the dialog with an empty path, so a new location is chosen.
        /// </summary>
        private void SaveAsEnvironmentCommandExecute(object obj)
        {
            SaveCurrentEnvironment(true);
        }

        #endregion

        #region SaveEnvironmentCommand

        private void SaveEnvironmentCommandExecute(object obj)
        {
            SaveCurrentEnvironment(false);
        }

      
        /// <summary>
        /// Publishing takes the same path as a plain save; the save dialog handles both.
        /// </summary>
        private void PublishEnvironmentCommandExecute(object obj)
        {
            SaveCurrentEnvironment(false);
        }

        /// <summary>
        /// Needs a save licence, a controller and a valid thumbnail before showing the save/publish
        /// dialog. It returns true only when the dialog reports a successful save; the publish
        /// outcome does not affect the result.
        /// </summary>
        private bool SaveCurrentEnvironment(bool IsSaveAsNew)
        {
            if (!CreatorUserProfile.Instance.SaveEnabled())
            {
                MessageBox.Show("You need to have a valid AlnoRa license to save and publish your content.", "License Error", MessageBoxButton.OK,MessageBoxImage.Stop);
                return false;
            }

            if (_EonController == null)
            {
                return false;
            }
            IsTalmeZoInFocus = true;
            if (!ValidateCurrentSceneInfor())
            {
                return false;
            }

            if (IsLockPlan)
            {
                // Change option
                IsLockPlan = false;
            }
            ((CreatorEonController)_EonController).SetStartupPos();

            var controller = _EonController as CreatorEonController;
            EOSFileSaveDialog savewindow;

            // The dialog starts with no path for Save As, for a scene never saved, or for a file
            // whose full path lies under Configurations.EnvironmentsPath; such files are never
            // overwritten in place.
            if (IsSaveAsNew || string.IsNullOrEmpty(_EonController.CurrentEnvironmentPath) || Path.GetFullPath(_EonController.CurrentEnvironmentPath).Contains(Configurations.EnvironmentsPath))
            {
                savewindow = new EOSFileSaveDialog(ref controller, string.Empty);
            }
            else
            {
                savewindow = new EOSFileSaveDialog(ref controller, _EonController.CurrentEnvironmentPath);
            }

            savewindow.Title = "Save/Publish Scene";
            savewindow.Owner = _MainView;

            savewindow.ShowDialog();

            // The remote id is read after the dialog, so a scene published in that dialog
            // qualifies; private scenes get no share link.
            if (CurrentEoSInformation.SceneMetadata.RemoteID != -1 && savewindow.PublishSuccessed && !savewindow.IsScenePrivate)
            {
                ShowNotification(savewindow.ShareLink);
            }

            // The recent-documents entry uses the path chosen in the dialog, which may differ from
            // the one it was opened with.
            if (savewindow.SaveSuccessed)
            {
                _IsDataDirty = false;
                DocumentReferenceGenerator.AddDocumentReference(RecentDocuments,
                                                                CurrentEoSInformation.SceneMetadata.Name,
                                                                CurrentEoSInformation.SceneMetadata.Description,
                                                                savewindow.SaveFilePath,
                                                                DocumentReferenceGenerator.DocumentType.EonSimulation);
                WindowTitle = _EonController.EOSInformation.SceneMetadata.Name + " - " + MainTitle;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Shows the share link; if the user asks to meet and the scene has a remote id, a meeting
        /// starts straight away.
        /// </summary>
        private void ShowNotification(string url)
        {
            var nofitication = new UploadSceneNotification(url);
            nofitication.Owner = _MainView;
            nofitication.ShowNotification();
            if (nofitication.ToMeetNow && CurrentEoSInformation.SceneMetadata.RemoteID != -1)
            {
                MeetNow(CurrentEoSInformation.SceneMetadata.RemoteID);
            }
        }


        /// <summary>
        /// Handlers are kept in _MeetNowExecuted, which MeetNow raises.
        /// </summary>
        public event MeetNowExecutedHandler MeetNowExecuted
        {
            add { _MeetNowExecuted += value; }
            remove { _MeetNowExecuted -= value; }
        }

        #endregion

        #region SimulationViewpointCommand

        /// <summary>
        /// Clears the dirty flag even when nobody handles the event. The delegate is copied to a
        /// local before the call so it cannot become null between the check and the invocation; it
        /// receives the scene id and the current user id.
        /// </summary>
        private void MeetNow(int remoteSceneId)
        {
            int usrid = CreatorUserProfile.Instance.UserID;
            _IsDataDirty = false;

            if (_MeetNowExecuted == null)
            {
                return;
            }
            else
            {
                MeetNowExecutedHandler handler = _MeetNowExecuted;
                handler(remoteSceneId,usrid);
            }
        }

        #endregion

        #region ShowHelpCommand

        /// <summary>
        /// Reuses the startup window as help, with its show-on-startup option hidden; it is
        /// modeless.
        /// </summary>
        private void ShowHelpCommandExecute(object obj)
        {
            StartupWindow sw = new StartupWindow { ShowUponStatup = { Visibility = Visibility.Collapsed }, Title = "AlnoRa - Customize your 3D Scene", Owner = _MainView };
            sw.Show();
        }
        #endregion

        #region Feedback, support & bugs

        /// <summary>
        /// Modal bug-report window given the Log folder under the application data path and the
        /// cached user name.
        /// </summary>
        private void SubmitBugCommandExecute(object obj)
        {
            BugReportWindow window = new BugReportWindow(Path.Combine(App.GetCurrentApplicationData(), "Log"),
                                                         Properties.Settings.Default.CacheUserName);
            window.ShowDialog();
        }

        #endregion

        #region EXP BROWSER METHODS
        /// <summary>
        /// Each social login builds its start page from the configured web URL and differs only in
        /// the page name.
        /// </summary>
        private void GoogleLoginCommandExecute(object obj)
        {
            string firstRequest = Properties.Settings.Default.EonExpWebUrl + "/Login/google-login.aspx?firstrequest=true";
            SocialMediaLoginExecute(firstRequest);
        }

        /// <summary>
        /// Opens a browser window on the login URL and checks every property change of its view
        /// model for a "?finalid=" marker in the current URL. The first match passes the text
        /// before the first '+' to SocialNetworkLogin; alreadyDoneId keeps it to once per window.
        /// Each call replaces browserwindow and browserwindowvm.
        /// </summary>
        private void SocialMediaLoginExecute(string loginUrl)
        {
          
            bool alreadyDoneId = false;
            
                //model init
                browserwindow = new BrowserWindow();
                browserwindowvm = new BrowserWindowViewModel(browserwindow);
                //bind events
                browserwindowvm.URLString = loginUrl;
                browserwindowvm.IsEditMode = false;
                browserwindow.Owner = _MainView;
                
                browserwindowvm.PropertyChanged += delegate(object sender, PropertyChangedEventArgs e)
                                                       {
                                                           //when a change is detected, verify that it'not a login
                                                           string currentUrl = browserwindowvm.URLString;
                                                           // The marker is 9 characters long, hence the +9
                                                           // below; for "...?finalid=abc+xyz" the id passed on
                                                           // is "abc".
                                                           int finalIdIndex = currentUrl.IndexOf("?finalid=");
                                                           if (finalIdIndex != -1 && !alreadyDoneId)
                                                           {
                                                               //use the fact that this routing data is set through querystring and not clean url
                                                               var browsercontrol = browserwindowvm.BrowserControl;
                                                               // The window is closed after the next page finishes
                                                               // loading, not at once.
                                                               browsercontrol.LoadCompleted += new LoadCompletedEventHandler(delegate(object sender2, System.Windows.Navigation.NavigationEventArgs e2) 
                                                                                                             {
                                                                                                                 browserwindow.Close();
                                                                                                             });

                                                               string[] userInfo = currentUrl.Substring(finalIdIndex + 9).Split(new char[]{'+'});
                                                               alreadyDoneId = true;
                                                               SocialNetworkLogin(userInfo[0]);
                                                           }
                                                       };
                //bind close request event
                browserwindowvm.RequestClose += browserwindow.Close;
                browserwindow.DataContext = browserwindowvm;
                //start model and delegate
                browserwindow.Show();
            
        }

        private void LinkedInLoginCommandExecute(object obj)
        {
            string firstRequest = Properties.Settings.Default.EonExpWebUrl + "/Login/linkedin-login.aspx?firstrequest=true";
            SocialMediaLoginExecute(firstRequest);
        }

        private void TwitterLoginCommandExecute(object obj)
        {
            string firstRequest = Properties.Settings.Default.EonExpWebUrl + "/Login/twitter-login.aspx?firstrequest=true";
            SocialMediaLoginExecute(firstRequest);
        }

        private void FacebookLoginCommandExecute(object obj)
        {
            string firstRequest = Properties.Settings.Default.EonExpWebUrl + "/Login/facebook-login.aspx?firstrequest=true";
            SocialMediaLoginExecute(firstRequest);
        }
        #endregion

        #region GOT RID OF

        /// <summary>
        /// Tells Eon to store the camera view for the selected object; unlike the lock commands,
        /// this does not mark the scene as changed.
        /// </summary>
        private void SaveObjectViewpointCommandExecute(object obj)
        {
            if (_EonController == null)
            {
                return;
            }
            _EonController.SendEventToEon("SaveObjectViewpoint");
            MessageBox.Show("This viewpoint has correctly been set for the selected object.");
        }

        private void ForgetObjectViewpointCommandExecute(object obj)
        {
            if (_EonController == null)
            {
                return;
            }
            _EonController.SendEventToEon("ForgetObjectViewpoint");
            MessageBox.Show("This object's custom viewpoint has been discarded.");
        }

        #endregion

        #region ShowObdaTecWebsiteCommand

        /// <summary>
        /// Opens the configured website through the shell; any failure is ignored.
        /// </summary>
        private void ShowObdaTecWebSiteCommandExecute(object obj)
        {
            try
            {
                Process.Start(new ProcessStartInfo(Properties.Settings.Default.ObdaTecWebUrl) { UseShellExecute = true });
            }
            catch {}
        }

        #endregion

        #region END APPLICATION

        /// <summary>
        /// Expects the window's closing CancelEventArgs; with any other argument the close cannot
        /// be stopped. With a licence, Cancel or a failed save stops the close, and No closes
        /// without saving. Without a licence, only No stops it. Cleanup runs only when closing goes
        /// ahead.
        /// </summary>
        private void CheckForUnsaveCommandExecute(object obj)
        {
            CancelEventArgs cancelargs = (obj as CancelEventArgs);

            if (_IsDataDirty)
            {
                //show message

                if (CreatorUserProfile.Instance.SaveEnabled())
                {
                    MessageBoxResult saveresult = MessageBox.Show("Do you want to save the work first before closing?",
                                                                  "Unsaved scene",
                                                                  MessageBoxButton.YesNoCancel,
                                                                  MessageBoxImage.Exclamation);

                    if (saveresult == MessageBoxResult.Cancel)
                    {
                        if (cancelargs!=null)
                            cancelargs.Cancel = true;
                        
                        return;
                    }

                    if (saveresult == MessageBoxResult.Yes)
                    {
                        if (!SaveCurrentEnvironment(false))
                        {
                            if (cancelargs != null)
                                cancelargs.Cancel = true;
                            return;
                        }
                    }
                }
                else
                {
                    MessageBoxResult saveresult = MessageBox.Show("You need to have a valid license to save your scene. The current scene will be discarded if you close the application.\nDo you want to continue to close?",
                                                                  "Unsaved scene",
                                                                  MessageBoxButton.YesNo,
                                                                  MessageBoxImage.Exclamation);

                    if (saveresult == MessageBoxResult.No)
                    {
                        if (cancelargs != null)
                            cancelargs.Cancel = true;
                        return;
                    }
                }
            }

            //Stop the background tasks: AppUpdate, EEPAuthenticate
            if(validateworker!=null && validateworker.IsBusy)
            {
                // CancelAsync only requests cancellation; the worker has to notice it.
                validateworker.CancelAsync();
            }

            SaveOnlineQueue();

            //Remove temporary files
            try
            {
                if (!String.IsNullOrWhiteSpace(filevideopath) &&File.Exists(filevideopath))
                {
                    File.Delete(filevideopath);
                }
            }
            catch (Exception)
            {
                //Ignore it. Mostly like the file is taken by a non terminated process.
            }
        }
        /// <summary>
        /// Raises the close request only when something is subscribed to it.
        /// </summary>
        private void CloseWindowCommandExecute(object obj)
        {
            if(_RequestClose!=null){
            _RequestClose();
            }
        }

        #endregion

        #region Tools Executions

        private void ShowApplicationSettingsCommandExecute(object obj)
        {
            var uset = new UserSettings {Owner = _MainView};
            uset.ShowDialog();
        }

        /// <summary>
        /// Activation is refused until the user is logged in; after a successful activation that
        /// asks for it, the user is logged in again.
        /// </summary>
        private void ShowActivateLicenseKeyCommandExecute(object obj)
        {
            if (!IsAuthenticated)
            {
                MessageBox.Show("Please login before activate your license", "Login required", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                IsSimulationLoaded = true;
                return;
            }
            var w = new ActivateLicenseWindow();
            w.Owner = _MainView;
            w.ShowDialog();

            if (w.autoLog)
            {
                // relogin credential
                this.ReLogIn();
            }
        }
        /// <summary>
        /// Starts the installer at the given path and then requests the window close.
        /// </summary>
        private void ForceShutdownandStartInstaller(string filenamepath)
        {
            var myprocess = new Process { StartInfo = { FileName = filenamepath } };
            myprocess.Start();
            CloseWindowCommandExecute(null);
        }
        private void ShowLicenseToolCommandExecute(object obj)
        {
            Globals.ExecuteLicenseTool();
        }
        /// <summary>
        /// The About box is modeless; when it closes, launching the installer takes priority over
        /// starting the download.
        /// </summary>
        private void ShowAboutUsCommandExecute(object obj)
        {
            var aboutbox = new AboutBox(autoupdate,PoweredByEon);
            aboutbox.Owner = _MainView;
            aboutbox.DialogClose += (AboutBox aboutboxwindow) =>
                                        {
                                            if (aboutboxwindow.LaunchInstaller)
                                                autoupdate.ShowDownloadCompleteNotification();
                                            else if (aboutboxwindow.ActivateDownload)
                                                autoupdate.ShowDownloadUpdate();
                                        };
            aboutbox.Show();
        }
        /// <summary>
        /// Brings an open update window to the front instead of opening a second one.
        /// </summary>
        private void CheckForProductUpdateCommandExecute(object obj)
        {
            if (autoupdate.ActiveUpdateWindow != null)
            {
                autoupdate.ActiveUpdateWindow.Activate();
            }
            else
            {
                autoupdate.ShowCheckForUpdates(false); //don't close window
            }
        }
        #endregion

        /// <summary>
        /// BeginInvoke queues the message and returns before it is shown; the message is owned by
        /// the main view.
        /// </summary>
        private void OnLicenseToolExited(object sender, EventArgs e)
        {
            // Make sure we run this on the main thread.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action<Window, string, string, string>(Globals.showCustomMessage), _MainView, "Please Re-start AlnoRa if you have installed a new license.", null, null);
        }

        #region LOCK/UNLOCK 3D Objects
        /// <summary>
        /// Marks the scene as changed so that closing, opening or starting a new scene prompts to
        /// save.
        /// </summary>
        private void LockAllObjectsCommandExecute(object obj)
        {
            if (_EonController == null)
            {
                return;
            }
            IsTalmeZoInFocus = true;
            log.Debug("Lock all objects");

            //go through all Xmldata objects and lock them all. C++ EON will listen for any datachange
            //and will take care of loading the proper locked properties.
            ((CreatorEonController)_EonController).LockAllObjects();
            _IsDataDirty = true;
        }

        private void UnlockAllObjectsCommandExecute(object obj)
        {
            if (_EonController == null)
            {
                return;
            }
            IsTalmeZoInFocus = true; log.Debug("Unlock all objects");

            //go through all Xmldata objects and unlock them all. C++ EON will listen for any datachange
            //and will take care of loading the proper unlocked properties.
            ((CreatorEonController)_EonController).UnlockAllObjects();
            _IsDataDirty = true;
        }

        #endregion

        /// <summary>
        /// Raises the notification only when the value actually changes; the two flags below follow
        /// the same rule.
        /// </summary>
        public SceneObject SelectedObject
        {
            get
            {
                return _SelectedObject;
            }
            set
            {
                if (this._SelectedObject != value)
                {
                    this._SelectedObject = value;
                    this.OnPropertyChanged("SelectedObject");
                }
            }
        }

        public bool IsObjectSelected
        {
            get { return _IsObjectSelected; }
            set
            {
                if (_IsObjectSelected != value)
                {
                    _IsObjectSelected = value;
                    OnPropertyChanged("IsObjectSelected");
                }
            }
        }

        public bool IsSelectedObjectLocked
        {
            get { return _IsSelectedObjectLocked; }
            set
            {
                if (_IsSelectedObjectLocked != value)
                {
                    _IsSelectedObjectLocked = value;
                    OnPropertyChanged("IsSelectedObjectLocked");
                }
            }
        }


        /// <summary>
        /// Sender must be an element inside a window shown with ShowDialog, because WPF only lets a
        /// modal window take a DialogResult; false becomes the value ShowDialog returns.
        /// </summary>
        private void MessageBox_Close(object sender)
        {
            Window window = Window.GetWindow(sender as DependencyObject);
            window.DialogResult = false;
            window.Close();
        }

        /// <summary>
        /// Same as MessageBox_Close, but ShowDialog returns true.
        /// </summary>
        private void MessageBox_Login(object sender)
        {
            Window window = Window.GetWindow(sender as DependencyObject);
            window.DialogResult = true;
            window.Close();
        }

        #endregion

        
      
    }
}
