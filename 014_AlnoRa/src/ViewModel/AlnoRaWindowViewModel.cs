/*
 * Runs the main window's link to the embedded 3D engine control, called TalmeZo here. It starts
 * and stops that control, and it turns the events of the CreatorEonController it creates into
 * windows, dialogs, saved settings and bound properties. The constructor resolves the simulation
 * file paths, wires the updater, the filtered content lists and the commands, and then starts a
 * validation worker. InitializeTalmeZo must run before any handler that reads _EonController,
 * because it picks the simulation file and stereo mode and then builds and subscribes that
 * controller. StopCurrentTalmeZo can save the scene to a temporary .eos file, using a FileSaved
 * callback and a wait handle, before it shuts the engine down. A screen recording ends with a file
 * watcher that waits for the finished video and then opens the upload dialog on its own STA
 * thread.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Linq;
using AlnoRa.Utilities;
using Microsoft.Practices.Prism.Commands;
using System.Windows.Input;
using Alvavel.Libs.SceneFileManager;
using CylaDor.ExperienceServices;
using CylaDor.ExperienceServices.CreatorServices;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.DocumentManagement;
using AlnoRa.Controller;
using AlnoRa.Model;
using AlnoRa.ScreenRecording;
using AlnoRa.View;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;
using LorveVio.SharedComponent.Controller;
using LorveVio.SharedComponent.Model;
using LorveVio.SharedComponent.Model.Media;
using LorveVio.SharedComponent.Utilities;
using LorveVio.SharedComponent.View;
using LorveVio.SharedComponent.ViewModel;
using GongSolutions.Wpf.DragDrop;

using Configurations = LorveVio.Control.ContentRepository.Configurations;

namespace AlnoRa.ViewModel
{
    /// <summary>
    /// Model for the main window of AlnoRa.
    /// The MainWindow.xaml file uses its data binding to this class
    /// in order to display the correct status on the GUI, this is 
    /// also used to store the current application data as it runs. 
    /// </summary>
    internal partial class AlnoRaWindowViewModel : LorveVioMainWindowViewModel, IDropTarget, IDragSource 
    {
        /// <summary>
        /// opens a window to upload the recording video onto the server
        /// </summary>
        private void UploadSceneRecording()
        {
            //get the share link for the scene
            string SceneShareLink=string.Empty;
            // Only the portal lookup is guarded here. Any exception falls back to a general portal
            // page link built from the EonExpWebUrl setting.
            try
            {
                // Zero means the scene has no portal record.
                int remoteID = 0;
                // When RemoteID is not above zero, remoteID stays 0 and no share link is asked
                // for. SceneShareLink then stays empty instead of taking the fallback, because the
                // fallback runs only on an exception.
                if (_EonController.EOSInformation.SceneMetadata.RemoteID > 0)
                {
                    remoteID = _EonController.EOSInformation.SceneMetadata.RemoteID;
                }
                if (remoteID > 0)
                {
                    // The share link is asked for on behalf of the signed-in user's ID. A failure
                    // in the service ends up in the catch below.
                    SceneShareLink = EEPortalServices.RetrieveSceneShareURL(AlnoRa.Controller.CreatorUserProfile.Instance.UserID, remoteID);
                }

            }
            catch (Exception e)
            {
                // This is logged at Debug level only, because the upload can still go on with the
                // fallback link.
                AlnoRaWindowViewModel.log.Debug("Error getting portal share link " + e);
                // The fallback is the portal's models page under the configured web root.
                SceneShareLink = AlnoRa.Properties.Settings.Default.EonExpWebUrl + "/eon-models/main.aspx";
            }
            //open upload window
            try
            {
                // The upload dialog is filled in ahead with the scene's name, description and
                // keywords from the loaded metadata.
                UploadVideo uploadvideowindow = new UploadVideo(_EonController.EOSInformation.SceneMetadata.Name, _EonController.EOSInformation.SceneMetadata.Description,_EonController.EOSInformation.SceneMetadata.Keywords);
                // filevideopath is the same recording path that FileSystemWatcherVideoUploading
                // matched before it started this method.
                uploadvideowindow.FileVideoPath = filevideopath;
                // The share link may be empty here, when the scene has no RemoteID.
                uploadvideowindow.LorveVioPortalShareLink = SceneShareLink;
                // Topmost keeps the dialog above the main window, because it has no Owner set on
                // this separate thread.
                uploadvideowindow.Topmost = true;
                // ShowDialog blocks this STA thread until the user closes the dialog. The watcher
                // thread that called Join blocks as well.
                uploadvideowindow.ShowDialog();
                // YoutubeURL stays null when nothing was published. Only a published video leads
                // to the notice and to the portal update.
                if (uploadvideowindow.YoutubeURL != null)
                {
                    //notify user the video has been uploaded on youtube
                    NotifyUserYoutubeUpload(uploadvideowindow.YoutubeURL.ToString());
                    //send to EON Portal scene
                    SetVideoURLEEPScene(uploadvideowindow.YoutubeURL.ToString());
                }
            }

            catch (Exception e)
            {
                // Failures are only logged, so the user gets no message when the dialog cannot
                // open.
                AlnoRaWindowViewModel.log.Error("Error on opening an upload video window!", e);
            }
        }

        //when local content has been loaded, subscribe to collection changed event
        private void LocalContentList_LocalContentLoaded()
        {
            // From now on, each change to the local library raises PropertyChanged for
            // LocalContentList through LocalContentList_CollectionChanged.
            LocalContentList.CollectionChanged += LocalContentList_CollectionChanged;
        }

        //open window
        private void StartLoadingWindow()
        {
            // One loading window is made and reused. While planloadwindow holds a window,
            // _EonController_ObjectAdded does not mark the scene dirty.
            try
            {
                // A new window is built only when the field is null. Otherwise the existing window
                // is shown again with its handlers already attached.
                if (planloadwindow == null)
                {
                    //open new plan loading window
                    planloadwindow = new PlanLoadingWindow();
                    // The same title is used whether the scene comes from disk or from the portal.
                    planloadwindow.Title = "Downloading Scene...";
                    // Setting the Owner keeps the loading window above the main view and ties it
                    // to the main view's lifetime.
                    planloadwindow.Owner = _MainView;
                    //disconnect on close
                    planloadwindow.Closed +=new EventHandler(planloadwindow_Closed);
                    //stop downloading on cancel
                    planloadwindow.CancelButtonClicked +=new PlanLoadingWindow.CancelButtonClickedHandler(planloadwindow_CancelButtonClicked);
                }
                // Show is not modal, so the caller goes on opening or downloading the scene while
                // the window is up.
                planloadwindow.Show();
            }
            catch (Exception e)
            {
                // A failure to show the notice is only logged, so loading goes on without it.
                AlnoRaWindowViewModel.log.Debug("Error loading plan window load notification " + e);
            }
        }

        /// <summary>
        /// This event is triggered by a system command (fired when we want to open a new file),
        /// it receives the file to open packaged as a document reference and
        /// sends it to be opened to OpenEnvironment.
        /// </summary>
        /// <param name="sender"> Sender of the command </param>
        /// <param name="e">EventArgs with parameter data relevant to the FileOpenCommand.
        /// this includes an IDocumentReference, this is used by Creator to package the file that needs to be opened
        /// </param>
        public void FileOpenCommand_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // Only a document reference is handled. Any other parameter makes the command do
            // nothing.
            if (e.Parameter is IDocumentReference)
            {
                // A newly opened file starts clean. The travel history is emptied, so
                // ExpJournalEnabled is set to false, because the count is now 0.
                _IsDataDirty = false;
                _SceneTravelHistory.Clear();
                this.ExpJournalEnabled = _SceneTravelHistory.Count > 0;
                // LocalPath turns the reference's file Uri into a file system path for
                // OpenEnvironment.
                string path = ((IDocumentReference)e.Parameter).Location.LocalPath;
                // The loading window is shown before OpenEnvironment, so it is already up while
                // the scene loads.
                StartLoadingWindow();
                OpenEnvironment(path, true, -1);
            }
        }

        /// <summary>
        /// Called once the plan has been saved; writes the scene into a temporary .eos file
        /// and releases the thread waiting for the save to finish.
        /// </summary>
        /// <param name="value">True if the plan was saved successfully</param>
        /// <param name="info">This is passed through as a reference, it is the file information for the scene</param>
        private void TempScenePlanSavedSwitch(bool value, EoSInformation info)
        {
            // This assumes the controller is a CreatorEonController. Any other type leaves controller
            // null and the next call throws.
            AlnoRa.Controller.CreatorEonController controller = _EonController as AlnoRa.Controller.CreatorEonController;
            // The startup position is stored in the scene information before that information is
            // written to the file.
            controller.SetStartupPos();

            // The path is declared outside the try, so that the catch can put it in the log
            // message.
            string NewScenePath;
            // The temporary file gets a random name in the scene's working directory, for example
            // "k3bq1x0z.t2m.eos". Each save makes a new file, so earlier temporary files are never
            // overwritten.
            NewScenePath = Path.Combine(info.WorkingDirectory, Path.GetRandomFileName() + ".eos");
            // The outer try/finally makes sure this handler is removed from FileSaved even when
            // saving or logging throws. The next save then does not call it twice.
            try
            {
                try
                {
                    // value is the success flag that the controller reports for saving plan.xml.
                    if (value)
                    {
                        // EoSFile writes the whole EoSInformation, which includes the plan that
                        // was just saved, into a single .eos file.
                        EoSFile file = new EoSFile(); 
                        // Save the current scene into a temporary scene 
                        file.Save(info, NewScenePath);
                        // After a successful write, both the controller and previousopenfile point
                        // to the temporary file. Later reopen or save steps then work from it.
                        controller.CurrentEnvironmentPath = NewScenePath;
                        previousopenfile = NewScenePath;
                    }
                    else
                    {
                        // A failed plan save is turned into an exception, so that it is logged by
                        // the same catch as a failed file write.
                        throw new Exception("Failed to save plan.xml!");
                    }
                }
                catch (Exception e)
                {
                    // The error is logged and the method goes on, so the waiting thread is still
                    // released below.
                    AlnoRaWindowViewModel.log.Error("Failed to save file " + NewScenePath + " with information from " + controller.EOSInformation, e);
                }
            }
            finally
            {
                //unsubscribe
                controller.FileSaved -=
                    new CreatorEonController.FileSavedHandler(TempScenePlanSavedSwitch);
            }
            //continue
            _TempSceneSaved.Set();
        }

        /// <summary>
        /// Stops the simulation (TalmeZo) running if possible.
        /// Also saves the current simulation data into a temp file
        /// </summary>
        /// <param name="bSave">Whether the current scene is saved into a temp file before stopping</param>
        /// <remarks>Important to use - changing IsTalmeZoInFocus to true is essential here as we need the save command completed.</remarks>
        public void StopCurrentTalmeZo(bool bSave=true)
        {
            // With no engine control there is nothing to stop, and the call does nothing.
            if (talmeZoControl != null)
            {
                // zSpace output is turned off before shutdown, so that the setter's side effects
                // run while the engine still exists.
                if (EnableZSpace)
                {
                    EnableZSpace = false;
                }
                // A save is tried only for a scene that has objects and that runs an editing
                // simulation. The viewer simulations chosen in InitializeTalmeZo set
                // SimulationHasEditFeature to false, so they are never saved here.
                if (SceneObjectCollectionView.IsEmpty == false && SimulationHasEditFeature)
                {
                    // This is logged even when bSave is false and no save follows.
                    log.Debug("Save the current scene into temp file");
                    // Without a CreatorEonController the save is skipped and shutdown goes on.
                    CreatorEonController controller = _EonController as CreatorEonController;
                    if (controller != null)
                    {
                        // The event is reset before SavePlan is called, so the WaitOne below waits
                        // for this save's Set and not one left over from an earlier save.
                        _TempSceneSaved.Reset();
                        //We must make sure to re-assert that the TalmeZo file is in focus incase the user was attempting to save etc
                        IsTalmeZoInFocus = true;
                        // With bSave false, the focus is still moved, but no save is made and
                        // there is no wait.
                        if (bSave)
                        {
                            //Setting user input data here.
                            EonLocalContent metadata = controller.EOSInformation.SceneMetadata;
                            // A blank name becomes "Untitled" before saving. The metadata object
                            // is changed in place, so the loaded scene keeps these defaults.
                            if (string.IsNullOrWhiteSpace(metadata.Name)) { metadata.Name = "Untitled"; }
                            // A blank description gets a placeholder text in the same way.
                            if (string.IsNullOrWhiteSpace(metadata.Description)) { metadata.Description = "No description available!"; }
                            // A scene with no category gets "Miscellaneous". Scenes that already
                            // have categories are left as they are.
                            if (metadata.Categories.Count == 0) { metadata.Categories.Add("Miscellaneous"); }

                            //save current scene to a temp file
                            controller.FileSaved += new CreatorEonController.FileSavedHandler(TempScenePlanSavedSwitch);
                            // When saving finishes, the controller raises FileSaved. That calls
                            // TempScenePlanSavedSwitch, which writes the .eos file and sets
                            // _TempSceneSaved.
                            controller.SavePlan();
                            // This blocks for up to 5 seconds until TempScenePlanSavedSwitch sets
                            // _TempSceneSaved. If the save never reports back, shutdown goes on anyway,
                            // with or without a temp file.
                            _TempSceneSaved.WaitOne(5000);
                        }
                    }
                }

                // Cleanup failures are logged and not passed on. In that case IsSimulationLoaded
                // may stay true.
                try
                {
                    // The simulation's own cleanup runs first, while the control and the
                    // controller still exist.
                    SimulationCleanUp();
                    // The collection view and the control reference are dropped before
                    // TalmeZoShutdown. Later calls then see talmeZoControl as null and skip the whole
                    // shutdown.
                    _SceneObjectCollectionView = null;
                    // Because talmeZoControl is now null, IsTalmeZoInFocus returns false and a
                    // second call to this method does nothing.
                    talmeZoControl = null;
                    if (_EonController != null)
                    {
                        // The controller is told to shut the engine down. The false argument is
                        // passed as it stands.
                        _EonController.TalmeZoShutdown(false);
                    }
                    // Bound UI that depends on a loaded simulation is switched off here.
                    IsSimulationLoaded = false;
                }
                catch (Exception e)
                {
                    // The exception is logged with its message, and the caller never sees it.
                    AlnoRaWindowViewModel.log.Error("Unable to clean the current eon simulation", e);
                }
            }
        }

        /// <summary>
        /// Sets up the searched-for functions from TalmeZo
        /// </summary>
        /// <param name="talmezo"> The TalmeZo control to use </param>
        /// <param name="mode"> The stereo mode to start with </param>
        public void InitializeTalmeZo(AxQuavoTro.AxControl2 talmezo, StereoMode mode)
        {
            // The field is set first, because everything below and IsTalmeZoInFocus work through
            // talmeZoControl.
            talmeZoControl = talmezo;
            if (talmezo != null)
            {
                EonVersion = new Version(string.Join(".", (object[])talmezo.Version));
            }
            // An undefined mode falls back to the stereo mode stored in EonEngineUtils.
            if (mode == StereoMode.undefined)
            {
                // The stored value is cast straight to StereoMode, so it must hold a valid member
                // of that enum.
                mode = (StereoMode)EonEngineUtils.StereoMode;
            }
            
            
            //turn to --enableGL 1, if hardware is available
            EonEngineUtils.EnableGL = 1;
            // The shader language is set together with EnableGL before the engine starts.
            EonEngineUtils.ShaderLanguage = 1;

            // Editing is on by default. Only the viewer branches below turn it off.
            SimulationHasEditFeature = true;
            //start talmezo
            talmeZoControl.SimulationFile = CREATORSIM;
            //This is a little convoluted as we want the EOS passed as a cmd arg to be set before passing the sim file if 
            //it is a lock scenario. We cannot guarantee the eos has been set through the Plan Loaded event
            //if hardware is available, set to side by side mode
            UpdateZSpaceHardwareStatus();
            // Both hardware flags are refreshed here, because the branch below depends on
            // IsZSpaceHardwarePresent and IsLeonar3doHardwarePresent.
            UpdateLeonar3doHardwareStatus();
            //if the scene is an eos viewer scene
            if (IsLockPlan || LockPlanOnPlanLoaded)
            {
                // zSpace is checked first, so with both kinds of hardware present the zSpace
                // branch wins. In that branch, LockPlanOnPlanLoaded on its own changes nothing,
                // and the creator simulation and mode are kept.
                if (IsZSpaceHardwarePresent)
                {
                    // Only a lock plan that is already set switches to the mobile viewer.
                    if (IsLockPlan)
                    {
                        // This viewer simulation replaces the creator simulation for a locked
                        // scene on zSpace.
                        talmeZoControl.SimulationFile = IBENCHMOBILEEOSVIEWERSIM;
                        // zSpace always runs side by side, whatever mode came in.
                        mode = StereoMode.sxs;
                        SimulationHasEditFeature = false;
                    }
                }
                else if (IsLeonar3doHardwarePresent)
                {
                    // As above, only a lock plan that is already set switches to the desk viewer.
                    if (IsLockPlan)
                    {
                        // This is the viewer simulation used for Leonar3do hardware.
                        talmeZoControl.SimulationFile = IDESKEOSVIEWERSIM;
                        // the following 4 lines set the initial stereo mode of the EOS viewer.
                        // if the user has explicitly set a stereo mode via --stereo cmd or the .eos file, then
                        // do not set/over-set the stereo mode here.
                        if(mode == StereoMode.nostereoType) // if the user _has_ set it explicitly, this will be not zero.
                            mode = StereoMode.leonardo;// set it to what is in window registry

                        // A viewer simulation cannot edit, so StopCurrentTalmeZo will not try to
                        // save it.
                        SimulationHasEditFeature = false;
                    }
                }
                else
                {
                    // Without either kind of hardware, IsLockPlan or LockPlanOnPlanLoaded is
                    // enough. For example, interlaced mode with LockPlanOnPlanLoaded gives the
                    // mobile viewer, editing off, and interlaced mode is kept. Any other mode
                    // keeps the creator simulation.
                    if (mode == StereoMode.framepacked || mode == StereoMode.interlaced ||
                        mode == StereoMode.horizontal || mode == StereoMode.leonardo)
                    {
                        // The same viewer simulation as zSpace uses is chosen here, but the
                        // incoming stereo mode is kept.
                        talmeZoControl.SimulationFile = IBENCHMOBILEEOSVIEWERSIM;
                        // This viewer is read-only as well.
                        SimulationHasEditFeature = false;
                    }
                }
            }
            else
            {
                // Outside lock-plan cases, stereo is always turned off, whatever was passed in or
                // stored.
                mode = StereoMode.nostereoType;
            }
            // This records the mode the engine is about to start with.
            CurrentRenderingMode = mode;
            // The engine resolves prototypes from the content repository's configured path.
            talmeZoControl.PrototypebaseURL = Configurations.PrototypesPath;

            // The user's own stored mode is kept in UserStereoMode before the next line overwrites
            // it for this run.
            UserStereoMode = EonEngineUtils.StereoMode;
            //override starting value.
            EonEngineUtils.StereoMode = (int)mode;


            // This logs the simulation file actually chosen, after all the branches above.
            log.Debug("Starting TalmeZo with simulation file at " + talmeZoControl.SimulationFile);
            //start talmezo sim
            talmeZoControl.Start2(0);
            // The controller is created only after Start2 and takes the control by reference, so
            // it works on this same field.
            _EonController = new AlnoRa.Controller.CreatorEonController(ref talmeZoControl);

            // The base class wires its shared handling to the new controller before the
            // Creator-specific subscriptions below are added.
            InitializeController(_EonController);

            (_EonController as AlnoRa.Controller.CreatorEonController).ThumbnailCreated += _EonController_ThumbnailCreated;
            //subscribe to view mode changed event
            _EonController.ViewModeSet += new LorveVio.SharedComponent.Controller.LorveVioController.ViewModeSetHandler(_EonController_ViewModeSet);
            // View maker data events keep the bound viewpoint collection in line with the engine.
            _EonController.ViewMakerUserDataUpdated += _EonController_ViewMakerUserDataUpdated;
            //subscribe to viewmakeruserdatacollectionupdated event
            _EonController.ViewMakerUserDataCollectionUpdated += _EonController_ViewMakerUserDataCollectionUpdated;

            // Stereo state changes come back from the engine through these handlers.
            _EonController.StereoOn += new LorveVioController.StereoOnHandler(_EonController_StereoOn);

            // This shows or hides the stereo optimizer when the engine asks.
            _EonController.StereoOptimizerVisible += new LorveVioController.StereoOptimizerVisibleHandler(_EonController_StereoOptimizerVisible);

            // PlanLoaded fires once a scene plan has loaded, which is the point that lock-plan and
            // loading logic wait for.
            _EonController.PlanLoaded += new LorveVioController.PlanLoadedHandler(_EonController_PlanLoaded);
            //subscribing to stereo swap eyes changed event
            _EonController.StereoSwapEyesChanged += new LorveVioController.StereoSwapEyesHandler(_EonController_StereoSwapEyesChanged);

            // The engine reports navigation mode changes here, so the ribbon can follow them.
            _EonController.NavigationModeChanged += new LorveVioController.NavigationmodeHandler(_EonController_NavigationModeChanged);

            // General engine messages arrive as "name=value" strings and are parsed by
            // _EonController_OnTalmeZoEvent.
            _EonController.OnTalmeZoEvent += new LorveVioController.TalmeZoEventHandler(_EonController_OnTalmeZoEvent);

            // When the engine asks to close, the request is passed on to whoever subscribed to
            // RequestClose.
            _EonController.CloseApplicationRequested += new LorveVioController.CloseApplicationRequestedHandler(_EonController_CloseApplicationRequested);

            (_EonController as CreatorEonController).StereoSwapEyesChanged += new LorveVioController.StereoSwapEyesHandler(AlnoRaWindowViewModel_StereoSwapEyesChanged);

            (_EonController as CreatorEonController).SceneObjectCollection.SceneObjectUpdated += new AlnoRa.Model.SceneObjectCollection.SceneObjectUpdatedHandler(SceneObjectCollection_SceneObjectUpdated);

            (_EonController as CreatorEonController).SceneObjectCollection.SceneObjectAdded += new AlnoRa.Model.SceneObjectCollection.SceneObjectAddedHandler(SceneObjectCollection_SceneObjectAdded);

            (_EonController as CreatorEonController).SceneObjectCollection.SceneObjectSelected += new AlnoRa.Model.SceneObjectCollection.SceneObjectSelectedHandler(SceneObjectCollection_SceneObjectSelected);

            // SimulationLoaded comes after Start2 has loaded the simulation file.
            _EonController.SimulationLoaded += new LorveVioController.SimulationLoadedHandler(_EonController_SimulationLoaded);

            (_EonController as CreatorEonController).LockPlanEvent += new CreatorEonController.LockPlanHandler(_EonController_LockPlan);

            (_EonController as CreatorEonController).OnIsShowGridChanged += new CreatorEonController.IsShowGridHandler(_EonController_OnIsShowGridChanged);

            (_EonController as CreatorEonController).OnIsWaitingForObjectLoadedChanged += new CreatorEonController.IsWaitingForObjectLoadedHandler(_EonController_OnIsWaitingForObjectLoadedChanged);

            (_EonController as CreatorEonController).AudioLoadRequested += new CreatorEonController.AudioLoadRequestedHandler(_EonController_AudioLoadRequested);

            (_EonController as CreatorEonController).VideoLoadRequested += new CreatorEonController.VideoLoadRequestedHandler(_EonController_VideoLoadRequested);

            (_EonController as CreatorEonController).PresentationLoadRequested += new CreatorEonController.PresentationLoadRequestedHandler(_EonController_PresentationLoadRequested);
             
            (_EonController as CreatorEonController).WikiLoadRequested += new CreatorEonController.WikiLoadRequestedHandler(_EonController_WikiLoadRequested);

            (_EonController as CreatorEonController).LoadReadOnlyWiki += new LorveVioController.LoadReadOnlyWikiHandler(_EonController_LoadReadOnlyWiki); 
             
            (_EonController as CreatorEonController).QWikiLoadRequested += new CreatorEonController.QWikiLoadRequestedHandler(_EonController_QWikiLoadRequested);

            (_EonController as CreatorEonController).LoadReadOnlyQWiki += new LorveVioController.LoadReadOnlyQWikiHandler(_EonController_LoadReadOnlyQWiki); 

            (_EonController as CreatorEonController).StopQWiki += new LorveVioController.StopQWikiHandler(_EonController_StopQWiki);

            (_EonController as CreatorEonController).HyperlinkLoadRequested += new CreatorEonController.HyperlinkLoadRequestedHandler(_EonController_HyperlinkLoadRequested);

            (_EonController as CreatorEonController).YoutubeLoadRequested += new CreatorEonController.YoutubeLoadRequestedHandler(_EonController_YoutubeLoadRequested);

            (_EonController as CreatorEonController).LoadReadOnlyHyperlink += new LorveVioController.LoadReadOnlyHyperlinkHandler(_EonController_LoadReadOnlyHyperlink);

            (_EonController as CreatorEonController).LoadReadOnlyYoutube += new LorveVioController.LoadReadOnlyYoutubeHandler(_EonController_LoadReadOnlyYoutube);

            (_EonController as CreatorEonController).GateUpdateRequest += new CreatorEonController.GateUpdateRequestHandler(_EonController_GateUpdateRequest);

            (_EonController as CreatorEonController).GateTravelRequest += new LorveVioController.GateTravelRequestHandler(_EonController_GateTravelRequest);

            (_EonController as CreatorEonController).AddGateRequest += new CreatorEonController.AddGateRequestHandler(AlnoRaWindowViewModel_AddGateRequest);

            (_EonController as CreatorEonController).EditVirtualTourPlan += new CreatorEonController.EditVirtualTourPlanHandler(AlnoRaWindowViewModel_EditVirtualTourPlan);

            (_EonController as CreatorEonController).ChangeBackgroundColor += AlnoRaWindowViewModel_ChangeBackgroundColor;

            (_EonController as CreatorEonController).UpdateBackgroundColor += AlnoRaWindowViewModel_UpdateBackgroundColor;

            (_EonController as CreatorEonController).UpdateAlwaysShowBackgroundColor += AlnoRaWindowViewModel_UpdateAlwaysShowBackgroundColor;

            (_EonController as CreatorEonController).UpdateIsObjectBackgroundColor += AlnoRaWindowViewModel_UpdateIsObjectBackgroundColor;

            (_EonController as CreatorEonController).AnnotationConfig += AlnoRaWindowViewModel_AnnotationConfig;

            (_EonController as CreatorEonController).ObjectAdded += new CreatorEonController.ObjectAddedHandler(_EonController_ObjectAdded);

            (_EonController as CreatorEonController).ObjectRemoved += new CreatorEonController.ObjectRemovedHandler(_EonController_ObjectRemoved);

            (_EonController as CreatorEonController).AddEditQuestionEvent += new CreatorEonController.AddEditQuestionEventHandler(_EonController_AddEditQuestion);

            (_EonController as CreatorEonController).StopVideoRecording += new CreatorEonController.StopVideoRecordingHandler(_EonController_StopVideoRecord);

            (_EonController as CreatorEonController).EditPivotPointEvent +=
                new CreatorEonController.EditPivotPointEventHandler(_EonController_EditPivotPoint);
        }

        /// <summary>
        /// This handler is subscribed in InitializeTalmeZo next to the base class handler for the
        /// same event.
        /// </summary>
        private void AlnoRaWindowViewModel_StereoSwapEyesChanged(bool stereoSwapEyesValue)
        {
            // The swap-eye choice is written to user settings and saved on every change, so it
            // lasts across runs.
            AlnoRa.Properties.Settings.Default.SwapEyeState = stereoSwapEyesValue;
            AlnoRa.Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The setter raises PropertyChanged only when the value really changes. The engine sets it
        /// through the "ObjectExploded" message.
        /// </summary>
        public bool IsExplodeButtonChecked
        {
            get
            {
                return _IsExplodeButtonChecked;
            }
            set
            {
                if (_IsExplodeButtonChecked != value)
                {
                    _IsExplodeButtonChecked = value;
                    this.OnPropertyChanged("IsExplodeButtonChecked");
                }
            }
        }

        #region TALMEZO Event
        
        /// <summary>
        /// The engine asked the application to close.
        /// </summary>
        private void _EonController_CloseApplicationRequested()
        {
            // _RequestClose is invoked only when it has been assigned; otherwise the close request is
            // ignored.
            if (_RequestClose != null)
            {
                _RequestClose.Invoke();
            }
        }

        /// <summary>
        /// Each message has the form "name=value". For example "ObjectExploded=true" gives sp[0]
        /// "ObjectExploded" and sp[1] "true".
        /// </summary>
        private void _EonController_OnTalmeZoEvent(string _values)
        {
            // The split gives the name in sp[0] before any other handling.
            string[] sp = _values.Split('=');
            // A message without '=' has only sp[0], and the value is not rebuilt.
            if (sp.Length > 1)
            {
                try
                {
                    // sp[1] is rebuilt from everything after the first '=', so values that contain
                    // '=' survive. For example "IbenchMobileViewer=a=b" gives "a=b".
                    sp[1] = _values.Substring(_values.IndexOf("=") + 1);
                }
                catch
                {
                    // If Substring fails, the split's second part is used instead.
                    sp[1] = _values.Split('=')[1];
                }
            }
            // Names are matched without regard to case.
            if (string.Compare(sp[0], "IbenchMobileViewer", StringComparison.OrdinalIgnoreCase) == 0)
            {
                try
                {
                    // This starts the viewer executable next to this program, with the interaction
                    // simulation, full screen, and an -ev argument like { "PrototypeName": "Chair"
                    // }. Double quotes are removed from the value so they cannot end the quoted
                    // argument early.
                    Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LorveVioViewer.exe"), "-sim \"" + IBENCHMOBILEINTERACTIONSIM + "\" -fullscreen -ev \"{ \\\"PrototypeName\\\": \\\"" + sp[1].Replace("\"", string.Empty) + "\\\" }\"");
                }
                catch (Exception e)
                {
                    // A failed start is only logged, and the user gets no message.
                    AlnoRaWindowViewModel.log.Error("An error was encountered when opening Ibench Mobile Viewer!", e);
                }
                
            }
            else if (string.Compare(sp[0], "ObjectExploded", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Convert.ToBoolean accepts "true" or "false" in any case. Other text throws a
                // FormatException out of this handler.
                IsExplodeButtonChecked = Convert.ToBoolean(sp[1]);
            }
        }

        //action to take when video has stopped recording, to upload the video 
        private void _EonController_StopVideoRecord()
        {
            //only take this action when we were in screen recording mode
            if(IsScreenRecordMode)
            {
                // The watcher lives only through its Changed subscription. The upload handler
                // disposes of it once the video is ready.
                FileSystemWatcher fw = null;
                //watch video creation
                fw = new FileSystemWatcher(Path.GetDirectoryName(filevideopath), "*.wmv");
                // Changed events come on a thread-pool thread, not on the UI thread.
                fw.Changed += new FileSystemEventHandler(FileSystemWatcherVideoUploading);
                // Watching starts before the recorder is stopped, so the final writes to the file
                // are not missed.
                fw.EnableRaisingEvents = true;
                    

                //change status bar
                StatusMessage = "Stopping the video...";
                //set flag off
                IsScreenRecordMode = false;
                //put talmezo on focus
                IsTalmeZoInFocus = true;
                //stop video
                axScreen2Video1.Stop();
                //post process will continue in the FileSystemWatcherVideoUploading handler...
            }
        }

        /// <summary>
        /// event handler defining what we do after a video is uploaded by the user
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileSystemWatcherVideoUploading(object sender, FileSystemEventArgs e)
        {
            //make sure the video is the one we were recording
            if(filevideopath!=e.FullPath)
            {
                // Other .wmv files in the same folder are ignored, and the watcher keeps running.
                return;
            }

            //check that video has stopped recording
            System.IO.FileInfo file = new FileInfo(e.FullPath);
            // An empty file means the recorder has not written the video yet. A later Changed
            // event checks again.
            if (file.Length <= 0)
            {
                return;
            }

            // While the recorder still holds the file, the handler leaves. A later Changed event
            // retries.
            if(Utility.IsFileLocked(e.FullPath))
            {
                return;
            }

            //detach event
            FileSystemWatcher fw = sender as FileSystemWatcher;
            // The watcher is detached and disposed of before the upload, so the upload starts only
            // once even though more Changed events may still be queued.
            if (fw != null)
            {
                // The handler is removed before Dispose, so the disposed watcher holds no
                // reference back to this view model.
                fw.Changed -= new FileSystemEventHandler(FileSystemWatcherVideoUploading);
                // After Dispose, this watcher raises no more events.
                fw.Dispose();
            }

            //wait little more
            System.Threading.Thread.Sleep(500);

            //change status bar
            StatusMessage = "Ready";

            //talmezo requested main window action
            Thread th = new Thread(UploadSceneRecording);
            // WPF windows need an STA thread, and UploadSceneRecording creates the upload window
            // and dialogs.
            th.SetApartmentState(ApartmentState.STA);
            th.Start();
            // Join blocks the watcher's thread until the whole upload dialog flow has finished.
            th.Join();
            
        }

        
        /// <summary>
        /// action when we edit pivot point
        /// </summary>
        /// <param name="value"></param>
        private void _EonController_EditPivotPoint(bool value)
        {
            // The bound pivot edit mode follows the engine's state.
            EditPivotPointMode = value;
        }

        
        /// <summary>
        /// Talmezo requested annotation config
        /// </summary>
        /// <param name="config"></param>
        private void AlnoRaWindowViewModel_AnnotationConfig(AnnotationSetting config)
        {
            // A null config is ignored, and no window opens.
            if(config!=null)
            {
                //close existing one
                if (configurationwindow != null)
                {
                    // Only one annotation window is open at a time. Opening a new one closes the
                    // old one.
                    configurationwindow.Close();
                }
                //create window
                configurationwindow = new AnnotationConfigurationWindow(config);
                // When the window closes, the same config instance goes back to the controller.
                // Whatever state it has by then is applied to the engine.
                configurationwindow.Closed += new EventHandler((sender, e) =>
                    {
                        (_EonController as CreatorEonController).SetAnnotationSetting(config);
                    });
                // The window is owned by the main view, so it stays above it.
                configurationwindow.Owner = _MainView;
                // The window is not modal. The engine goes on running while it is open.
                configurationwindow.Show();
            }
        }

        /// <summary>
        /// opens a colour select window for the user to decide the talmezo background
        /// 
        /// This function opens a colour selection dialog to allow the user to choose a colour,
        /// then uses TalmeZo to change the colour of the background
        /// </summary>
        private void AlnoRaWindowViewModel_ChangeBackgroundColor()
        {
            //turn on always show background color
            CheckableCommandParameter newParam = new CheckableCommandParameter();
            // Picking a color first turns on always showing the background, by running the same
            // command the ribbon uses.
            newParam.IsChecked = true;
            // This does the same as clicking the checked background option.
            SceneBackgroundCommandExecute(newParam);

            
            // The dialog is made fresh on each request.
            ColorSelectionDialog dialog = new ColorSelectionDialog();
            // The dialog is owned by the main view, so it stays in front of it.
            dialog.Owner = _MainView;
            // The chosen color is applied when the dialog closes, because Show does not wait.
            dialog.Closed += new EventHandler((sender, e) =>
                {
                    // A color that has been chosen is sent to the engine.
                    if (dialog.Color!=null)
                    {
                        // The engine receives bytes from 0 to 255, for example
                        // "BackgroundColor=255+128+0". UpdateBackgroundColor receives values from
                        // 0.0 to 1.0 instead.
                        _EonController.SendEventToEon("BackgroundColor=" + dialog.Color.R + "+" + dialog.Color.G + "+" + dialog.Color.B);
                        // The picker's channels are stored back, so the next dialog opens on this
                        // color.
                        R = dialog.ColorPicker.R; G = dialog.ColorPicker.G; B = dialog.ColorPicker.B;
                    }
                });
            // The picker is loaded with the current background before it is shown.
            dialog.ColorPicker.R = R;
            dialog.ColorPicker.G = G;
            dialog.ColorPicker.B = B;
            // The dialog is not modal. The result is handled only by the Closed handler above.
            dialog.Show();
        }

        /// <summary>
        /// updates the background colour vars according to the values in the eonxinstance
        /// </summary>
        /// <param name="rgbvalues"></param>
        private void AlnoRaWindowViewModel_UpdateBackgroundColor(string rgbvalues)
        {
            // The engine reports "r+g+b" as fractions. Fewer than three parts throws an
            // IndexOutOfRangeException.
            string[] split = rgbvalues.Split('+');
            //update variables, split has rgb values as 0.0-1.0
            // these updated values are reflected in the background colour button and colour picker
            R = (byte)(Convert.ToDouble(split[0]) * 255);
            G = (byte)(Convert.ToDouble(split[1]) * 255);
            B = (byte)(Convert.ToDouble(split[2]) * 255);
        }

        /// <summary>
        /// is the background always shown
        /// </summary>
        /// <param name="always"></param>
        private void AlnoRaWindowViewModel_UpdateAlwaysShowBackgroundColor(bool always)
        {
            // The engine's always-show flag is mirrored into the bound toggle.
            IsSceneBackgroundColor = always;
        }

        private void AlnoRaWindowViewModel_UpdateIsObjectBackgroundColor(bool value)
        {
            // The engine's flag for the object background is mirrored into its bound toggle.
            IsObjectBackgroundColor = value;
        }

        private void _EonController_ObjectAdded()
        {
            // Objects added while a loading window exists are taken as part of loading and do not
            // mark the scene as changed.
            if(planloadwindow==null)
            {
                // Any other addition means there are unsaved changes.
                _IsDataDirty = true;
            }
        }

        private void _EonController_ObjectRemoved()
        {
            // A removal always marks the scene as changed, even during loading.
            _IsDataDirty = true;
        }
        /// <summary>
        /// The engine asks for a web address to attach to a scene object.
        /// </summary>
        private void _EonController_HyperlinkLoadRequested(EONHyperlink request)
        {
            //find appropriate scene object
            SceneObject obj = (_EonController as CreatorEonController).SceneObjectCollection.Get(request.ID);
            // An unknown ID shows a warning, and no browser opens.
            if (obj!=null)
            {
                //close existing one
                if (browserwindow != null)
                    try
                    {
                        // Errors from closing the old browser are ignored, so a new one can still
                        // open.
                        browserwindow.Close();
                    }
                    catch { }

                //open new hyperlink request window
                browserwindow = new LorveVio.SharedComponent.View.BrowserWindow();
                //create browser window viewmodel
                browserwindowvm = new LorveVio.SharedComponent.ViewModel.BrowserWindowViewModel(browserwindow);
                // The address bar is unlocked and a start page is set, so the user can browse to
                // any page.
                browserwindowvm.IsAddressBarLock = false;
                browserwindowvm.URLString = "http://www.google.com";
                
                //assign owner
                browserwindow.Owner = _MainView;
                //assign closingrequestable funcs
                browserwindowvm.RequestClose += new Action(browserwindow.Close);
                //assign to datacontext
                browserwindow.DataContext = browserwindowvm;
                //attach event

                browserwindow.Closed += new EventHandler((sender, e) =>
                    {
                        // Whatever address the browser shows when it closes becomes the link. A
                        // blank address leaves the object unchanged and shows no message.
                        if (!string.IsNullOrEmpty(browserwindowvm.URLString) && !string.IsNullOrWhiteSpace(browserwindowvm.URLString))
                        {
                            // The request's Path is replaced by the browsed address before it is
                            // sent back.
                            request.Path = browserwindowvm.URLString;
                            (_EonController as CreatorEonController).ResponseLoadHyperlink(request);

                            // The message names only the last segment of the address, as
                            // Path.GetFileName gives it.
                            MessageBox.Show("You have successfully assigned the hyperlink " + Path.GetFileName(request.Path) + " to the selected object.", "Assign Hyperlink", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    });
                //open window maximized
                browserwindow.WindowState = WindowState.Maximized;
                // Show is not modal. The link is sent back only from the Closed handler.
                browserwindow.Show();
            }
            else
            {
                // No object matches the request's ID, so nothing is linked.
                MessageBox.Show("Unable to identify the selected object to set the interaction.", "Set interaction Fail", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }


        /// <summary>
        /// This works like the hyperlink handler, but it needs a specific video page.
        /// </summary>
        private void _EonController_YoutubeLoadRequested(EONYoutube request)
        {
            //find appropriate scene object
            SceneObject obj = (_EonController as CreatorEonController).SceneObjectCollection.Get(request.ID);
            // A browser window opens only for an object that exists.
            if (obj!=null)
            {
                //close existing one
                if (browserwindow != null)
                    try
                    {
                        // Errors from closing the previous browser are ignored, as in the
                        // hyperlink handler.
                        browserwindow.Close();
                    }
                    catch { }
                //open new hyperlink request window
                browserwindow = new LorveVio.SharedComponent.View.BrowserWindow();
                //create browser window viewmodel
                browserwindowvm = new LorveVio.SharedComponent.ViewModel.BrowserWindowViewModel(browserwindow);
                // The address bar is unlocked and the start page is the video site.
                browserwindowvm.IsAddressBarLock = false;
                browserwindowvm.URLString = "http://www.youtube.com";
                
                //assign owner
                browserwindow.Owner = _MainView;
                //assign closingrequestable funcs
                browserwindowvm.RequestClose += new Action(browserwindow.Close);
                //assign to datacontext
                browserwindow.DataContext = browserwindowvm;
                //attach event

                browserwindow.Closed += new EventHandler((sender, e) =>
                    {
                        // A blank address when the window closes leaves the object unchanged.
                        if (!string.IsNullOrEmpty(browserwindowvm.URLString) && !string.IsNullOrWhiteSpace(browserwindowvm.URLString))
                        {
                            // The request's Path takes the browsed address before the check below.
                            request.Path = browserwindowvm.URLString;

                            // IsolateVideo returns false when the address is not a single video.
                            // The handler then warns and returns, and nothing is sent to the
                            // engine.
                            if (!request.IsolateVideo())
                            {
                                MessageBox.Show("You have not selected a video. Please navigate to a specific video before confirming.", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return;
                            }

                            string pageTitle = "Fake name! - YouTube";
                            //remove from that name " - YouTube"
                            int suffixIndex = pageTitle.IndexOf(" - YouTube");
                            request.setName(pageTitle.Substring(0, suffixIndex));

                            (_EonController as CreatorEonController).ResponseLoadYoutube(request);
                            // This confirms the link only after the response has gone to the
                            // controller.
                            MessageBox.Show("You have successfully assigned this YouTube video to the selected object.", "Assign Youtube video", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    });
                //open window maximized
                browserwindow.WindowState = WindowState.Maximized;
                browserwindow.Show();
            }
            else
            {
                // No object matches the request's ID, so nothing is linked.
                MessageBox.Show("Unable to identify the selected object to set the interaction.", "Set interaction Fail", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        #endregion
            #region FIELDS

        /// <summary>
        /// Set by InitializeTalmeZo and cleared by StopCurrentTalmeZo. Null means no engine is
        /// running, so IsTalmeZoInFocus returns false and StopCurrentTalmeZo does nothing.
        /// </summary>
        private AxQuavoTro.AxControl2 talmeZoControl;
        private EonWebController _webcontrol;
        private BrowserWindow browserwindow;
        private BrowserWindowViewModel browserwindowvm;
        private AnnotationConfigurationWindow configurationwindow;
        private AlnoRa.View.LorveVioSceneBrowser ExperienceSceneBrowser;
        private AlnoRa.VirtualTourPlannerWindow VirtualTourPlannerWindow;
        private LorveVio.SharedComponent.Quiz.Views.QuestionEditor _QuestionEditor;
        /// <summary>
        /// Its null state decides whether _EonController_ObjectAdded marks the scene dirty.
        /// </summary>
        private PlanLoadingWindow planloadwindow;
        private System.Windows.Threading.DispatcherTimer _lockPlanTimer;
        /// <summary>
        /// The screen recorder is supplied by the view through InitializeVideoControl before any
        /// recording is stopped.
        /// </summary>
        private AxSCREEN2VIDEOLib.AxScreen2Video axScreen2Video1;
        private System.Runtime.InteropServices.HandleRef ownerHwnd;

        /// <summary>
        /// Points to the temporary .eos file after a successful StopCurrentTalmeZo save.
        /// </summary>
        private string previousopenfile = string.Empty;
        private string _currentfilename = string.Empty;
        /// <summary>
        /// The recording file. FileSystemWatcherVideoUploading compares it with the full path of
        /// the event exactly.
        /// </summary>
        private string filevideopath = string.Empty;
        private string _SearchText;
        private string _StatusMessage;
        /// <summary>
        /// The simulation paths are resolved once in the constructor and chosen from in
        /// InitializeTalmeZo and the viewer launch.
        /// </summary>
        private string CREATORSIM;
        private string IBENCHMOBILEEOSVIEWERSIM;
        private string IDESKEOSVIEWERSIM;
        private string IBENCHMOBILEINTERACTIONSIM;

        private bool bStartUp;
        /// <summary>
        /// Set by object changes and cleared when a file is opened through FileOpenCommand_Execute.
        /// </summary>
        private bool _IsDataDirty;
        private bool _IsLockPlan;
        private bool _DelayLockPlan;
        private bool _IsExplodeButtonChecked;
        private bool _IsWaitingForObjectLoaded;
        private bool _IsObjectSelected;
        private bool _IsSelectedObjectLocked;
        private bool _IsSceneObjectFocus;
        private bool _IsShowGrid;
        private bool _IsShowFloatingIcons;
        private bool _EditPivotPointMode;
        private bool _IsThreeDApplcationScreenSelected;
        private bool _IsPresentationScreenSelected;
        private bool _IsVideoScreenSelected;
        private bool _IsBoundingBoxSelected;
        private bool _LorveVioWebBrowserCanGoBack;
        private bool _LorveVioWebBrowserCanGoForward;
        private bool _IsShowDownloadedContentOnly;
        /// <summary>
        /// This starts as true, so objects are included in the local content view from the first
        /// filter pass.
        /// </summary>
        private bool _IsEnableObjectsInView = true;
        private bool enableZSpace;

        private StereoMode _DelayStereoMode;
        private NavMode _CurrentNavMode;
        private SceneObject _SelectedObject;
        private Viewpoint _SelectedViewpoint;
        private int _ScreenGrabNo;
        private System.Windows.Data.ListCollectionView _LocalContentCollectionView;
        private System.ComponentModel.ICollectionView _SceneObjectCollectionView;
        private EonDownloadContentCollection _DownloadingCollection;
        private System.Collections.ArrayList listAddDirecttoScene = new System.Collections.ArrayList();
        /// <summary>
        /// Content queued for download is kept here by AddNewContentDownloadQueue.
        /// </summary>
        private System.Collections.ArrayList StoredModelDownloadQueue = new System.Collections.ArrayList();
        private RepositoryManager repositorymanager;
        /// <summary>
        /// The worker is started at the end of the constructor.
        /// </summary>
        private System.ComponentModel.BackgroundWorker validateworker = new System.ComponentModel.BackgroundWorker();
        private SolneTro.AutomaticUpdater autoupdate = new SolneTro.AutomaticUpdater();
        private System.Collections.Hashtable DefaultUserContent = new System.Collections.Hashtable();
        /// <summary>
        /// This is the backing delegate for the RequestClose event.
        /// _EonController_CloseApplicationRequested invokes it when it is set.
        /// </summary>
        private Action _RequestClose;
        private MeetNowExecutedHandler _MeetNowExecuted;

        /// <summary>
        /// The update folder sits under the user's roaming application data, in AlnoRa\Updates. The
        /// constructor creates it.
        /// </summary>
        private string ProductUpdatesDirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "AlnoRa", "Updates");
        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Resolves the engine simulation paths, wires the updater, the content lists and their
        /// filters, the content validation worker and creates the commands.
        /// </summary>
        public AlnoRaWindowViewModel()
        {
            // The startup flag is raised before anything else in the constructor.
            bStartUp = true;
            _SearchText = "";
            // Screen grab numbering starts at 1.
            _ScreenGrabNo = 1;
            // The creator and interaction simulations ship in the Resources folder next to the
            // program. The two viewer simulations come from the user simulation path.
            CREATORSIM = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "EonPrototypeViewer.edz");
            IBENCHMOBILEEOSVIEWERSIM = Path.Combine(Configurations.UserSimulationPath, "IbenchMobileEosViewer.edz");
            IDESKEOSVIEWERSIM = Path.Combine(Configurations.UserSimulationPath, "IdeskEosViewer.edz");
            IBENCHMOBILEINTERACTIONSIM = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources", "IbenchMobileInteraction.edz");

            // Every view model shares the single repository manager instance.
            repositorymanager = RepositoryManager.Instance;
            // The bound viewpoint collection exists before any engine events fill it.
            ViewMakerUserData = new System.Collections.ObjectModel.ObservableCollection<Viewpoint>();
            _DownloadingCollection = new EonDownloadContentCollection();

            // CreateDirectory does nothing when the folder already exists, so this runs safely on
            // every start.
            Directory.CreateDirectory(ProductUpdatesDirPath);
            autoupdate.CheckForUpdateStartUp = Properties.Settings.Default.CheckForUpdateStartUp;
            autoupdate.ProductUpdatesDirPath = ProductUpdatesDirPath;
            autoupdate.ProductName = "AlnoRa";
            // The updater compares against this assembly's own version.
            autoupdate.CurrentVersionString = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();

            autoupdate.ProductUpdateLink = Properties.Settings.Default.ProductUpdateLink;
            autoupdate.ProductUpdateChecksumURL = Properties.Settings.Default.UpdateChecksumURL;

            // The updater reports back through these three handlers: saving the startup-check
            // choice, starting the installer, and finishing a check.
            autoupdate.SaveAutomaticCheck += SetCheckForUpdateAtStartup;
            autoupdate.StartUpdateInstaller += StartInstaller;
            autoupdate.CheckUpdateFinished += EnableCheckUpdate;
            // While the startup check runs, the manual command stays disabled.
            IsCheckUpdateEnabled = !Properties.Settings.Default.CheckForUpdateStartUp;

            // The local library is built over the repository manager. Its LocalContentLoaded event
            // adds the change subscription later.
            LocalContentList = new LocalContentCollection(repositorymanager);
            LocalContentList.LocalContentLoaded += LocalContentList_LocalContentLoaded;
            _LocalContentCollectionView = new System.Windows.Data.ListCollectionView(LocalContentList);
            // The view filters through ContentFilterCheck. The IsEnableObjectsInView and
            // IsEnableEnvironmentsInView setters refresh it so the filter runs again.
            _LocalContentCollectionView.Filter = ContentFilterCheck;
            DownloadQueueCollectionView = new System.Windows.Data.ListCollectionView(_DownloadingCollection);
            // The download queue view filters through DownloadQueueFilterCheck.
            // IsShowDownloadedContentOnly refreshes it.
            DownloadQueueCollectionView.Filter = DownloadQueueFilterCheck;

            // "Guest" is shown until OnLoginSucceeded puts in the profile's user name.
            UserName = "Guest";

            InitializeEx();
            // The base initialization and InitializeCommands run before the commands below are
            // assigned.
            InitializeCommands();

            // Most commands have no can-execute test and are always enabled.
            // LoadInteractiveShapeCommand and the two local-content commands have one.
            AddContentIntoSceneCommand = new DelegateCommand<object>(LoadContentIntoActiveScene);
            AddDefaultContenttoDownloadQueueCommand = new DelegateCommand<object>(AddDefaultContenttoDownloadQueueCommandExecute);
            AddDownloadedContentIntoSceneCommand = new DelegateCommand<object>(AddDownloadedContent3DScene);
            AddGateCommand = new DelegateCommand<object>(AddGateCommandExecute);
            AddToMyContentCommand = new DelegateCommand<object>(AddToMyContentCommandExecute);
            BoundingBoxScreenCommand = new DelegateCommand<object>(BoundingBoxScreenCommandExecute);
            CheckForProductUpdateCommand = new DelegateCommand<object>(CheckForProductUpdateCommandExecute);
            CheckForUnsaveCommand = new DelegateCommand<object>(CheckForUnsaveCommandExecute);
            CloneCommand = new DelegateCommand<object>(CloneCommandExecute);
            CloseWindowCommand = new DelegateCommand<object>(CloseWindowCommandExecute);
            CreateThumbnailCommand = new DelegateCommand<object>(CreateThumbnailCommandExecute);
            DeleteCommand = new DelegateCommand<object>(DeleteCommandExecute);
            DeleteViewpointCommand = new DelegateCommand<object>(DeleteViewpointCommandExecute);
            EditPivotPointCommand = new DelegateCommand<object>(EditPivotPointCommandExecute);
            ExplodeObjectCommad = new DelegateCommand<object>(ExplodeObjectCommadExecute);
            FacebookLoginCommand = new DelegateCommand<object>(FacebookLoginCommandExecute);
            ForgetObjectViewpointCommand = new DelegateCommand<object>(ForgetObjectViewpointCommandExecute);
            FullScreenCommand = new DelegateCommand<object>(FullScreenCommandExecute);
            GoogleLoginCommand = new DelegateCommand<object>(GoogleLoginCommandExecute);
            HideAllScreensCommand = new DelegateCommand<object>(HideAllScreensCommandExecute);
            HomeCommand = new DelegateCommand<object>(HomeCommandExecute);
            ImportContentCommand = new DelegateCommand<object>(ImportContentCommandExecute);
            LevelToGridCommand = new DelegateCommand<object>(LevelToGridCommandExecute);
            LinkedInLoginCommand = new DelegateCommand<object>(LinkedInLoginCommandExecute);
            LoadInteractiveShapeCommand = new DelegateCommand<object>(LoadInteractiveShapeCommandExecute, LoadInteractiveShapeCommandCanExecute);
            LoadViewpointCommand = new DelegateCommand<object>(LoadViewpointCommandExecute);
            LockAllObjectsCommand = new DelegateCommand<object>(LockAllObjectsCommandExecute);
            LockPlanCommand = new DelegateCommand<object>(LockPlanCommandExecute);
            LoginCommand = new DelegateCommand<object>(LoginCommandExecute);
            LogoutCommand = new DelegateCommand<object>(LogoutCommandExecute);
            MeetNowCommand = new DelegateCommand<object>(MeetNowCommandExecute);
            MultiUserTabCommand = new DelegateCommand<object>(MultiUserTabCommandExecute);
            NewEnvironmentCommand = new DelegateCommand<object>(NewEnvironmentCommandExecute);
            NewViewpointCommand = new DelegateCommand<object>(NewViewpointCommandExecute);
            ObjectBackgroundCommand = new DelegateCommand<object>(ObjectBackgroundCommandExecute);
            OpenAnnotationSettingCommand = new DelegateCommand<object>(OpenAnnotationSettingCommandExecute);
            OpenColorChooserCommand = new DelegateCommand<object>(OpenColorChooserCommandExecute);
            OpenEnvironmentCommand = new DelegateCommand<object>(OpenEnvironmentCommandExecute);
            OpenEonConfigurationCommand = new DelegateCommand<object>(OpenEonConfigurationCommandExecute);
            OpenFarClipConfigurationCommand = new DelegateCommand<object>(OpenFarClipConfigurationCommandExecute);
            OpenStereoOptimizerCommand = new DelegateCommand<object>(OpenStereoOptimizerCommandExecute);
            PauseDownloadCommand = new DelegateCommand<object>(PauseDownloadCommandExecute);
            PlaceObjectsOnGridCommand = new DelegateCommand<object>(PlaceObjectsOnGridCommandExecute);
            PlanVirtualTourCommand = new DelegateCommand<object>(PlanVirtualTourCommandExecute);
            PresentationScreenCommand = new DelegateCommand<object>(PresentationScreenCommandExecute);
            PublishEnvironmentCommand = new DelegateCommand<object>(PublishEnvironmentCommandExecute);
            // Removing and viewing local content share ActionOnLocalContentCanExecute.
            RemoveContentFromLocalRepositoryCommand = new DelegateCommand<object>(RemoveLocalContentExecute, ActionOnLocalContentCanExecute);
            RenameViewpointCommand = new DelegateCommand<object>(RenameViewpointCommandExecute);
            ResetPivotToCenterCommand = new DelegateCommand<object>(ResetPivotToCenterCommandExecute);
            ResetScaleCommand = new DelegateCommand<object>(ResetScaleCommandExecute);
            SaveAsEnvironmentCommand = new DelegateCommand<object>(SaveAsEnvironmentCommandExecute);
            SaveEnvironmentCommand = new DelegateCommand<object>(SaveEnvironmentCommandExecute);
            SaveObjectViewpointCommand = new DelegateCommand<object>(SaveObjectViewpointCommandExecute);
            SaveViewpointCommand = new DelegateCommand<object>(SaveViewpointCommandExecute);
            ScaleDownCommand = new DelegateCommand<object>(ScaleDownCommandExecute);
            ScaleUpCommand = new DelegateCommand<object>(ScaleUpCommandExecute);
            SceneBackgroundCommand = new DelegateCommand<object>(SceneBackgroundCommandExecute);
            ScreenCaptureCommand = new DelegateCommand<object>(ScreenCaptureCommandExecute);
            SetObjectViewCommand = new DelegateCommand<object>(SetObjectViewCommandExecute);
            SetZeroParallaxToSelectedObjCommand = new DelegateCommand<object>(SetZeroParallaxToSelectedObjCommandExecute);
            ShowAboutUsCommand = new DelegateCommand<object>(ShowAboutUsCommandExecute);
            ShowActivateLicenseKeyCommand = new DelegateCommand<object>(ShowActivateLicenseKeyCommandExecute);
            ShowApplicationSettingsCommand = new DelegateCommand<object>(ShowApplicationSettingsCommandExecute);
            ShowExperienceJournalCommand = new DelegateCommand<object>(ShowExperienceJournalCommandExecute);
            ShowFloatingIconsCommand = new DelegateCommand<object>(ShowFloatingIconsCommandExecute);
            ShowGridCommand = new DelegateCommand<object>(ShowGridCommandExecute);
            ShowHelpCommand = new DelegateCommand<object>(ShowHelpCommandExecute);
            ShowLicenseToolCommand = new DelegateCommand<object>(ShowLicenseToolCommandExecute);
            ShowObdaTecWebSiteCommand = new DelegateCommand<object>(ShowObdaTecWebSiteCommandExecute);
            StartDownloadCommand = new DelegateCommand<object>(StartDownloadCommandExecute);
            StartVideoRecordCommand = new DelegateCommand<object>(StartVideoRecordCommandExecute);
            StereoOnOffCommand = new DelegateCommand<object>(StereoOnOffCommandExecute);
            StereoTabCommand = new DelegateCommand<object>(StereoTabCommandExecute);
            StopVideoRecordCommand = new DelegateCommand<object>(StopVideoRecordCommandExecute);
            SubmitBugReportCommand = new DelegateCommand<object>(SubmitBugCommandExecute);
            SwapEyeCommand = new DelegateCommand<object>(SwapEyeCommandExecute);
            ThreeDApplicationCommand = new DelegateCommand<object>(ThreeDApplicationCommandExecute);
            ThreeDOrbitCommand = new DelegateCommand<object>(ThreeDOrbitCommandExecute);
            ThreeDWalkCommand = new DelegateCommand<object>(ThreeDWalkCommandExecute);
            ToggleEnableZSpaceCommand = new DelegateCommand<object>(ToggleEnableZSpaceCommandExecute);
            TwitterLoginCommand = new DelegateCommand<object>(TwitterLoginCommandExecute);
            TwoDModeCommand = new DelegateCommand<object>(TwoDModeCommandExecute);
            UnlockAllObjectsCommand = new DelegateCommand<object>(UnlockAllObjectsCommandExecute);
            UnlockPlanCommand = new DelegateCommand<object>(UnlockPlanCommandExecute);
            UpdateLocalContentCommand = new DelegateCommand<object>(UpdateLocalContentCommandExecute);
            VideoScreenCommand = new DelegateCommand<object>(VideoScreenCommandExecute);
            VideoTabSelectedCommand = new DelegateCommand<object>(VideoTabSelectedCommmandExecute);
            ViewContentDetailsAtLocalRepositoryCommand = new DelegateCommand<object>(ViewDetailLocalContentExecute, ActionOnLocalContentCanExecute);
            ViewEEPProfileCommand = new DelegateCommand<object>(ViewEEPProfileCommandExecute);
            // The browser commands cast their parameter to a WebBrowser. Any other parameter
            // reaches the helpers as null.
            WebBrowserGoBackCommand = new DelegateCommand<object>(o => WebBrowserGoBack(o as System.Windows.Controls.WebBrowser), o => WebBrowserCanGoBack(o as System.Windows.Controls.WebBrowser));
            WebBrowserGoForwardCommand = new DelegateCommand<object>(o => WebBrowserGoForward(o as System.Windows.Controls.WebBrowser), o => WebBrowserCanGoForward(o as System.Windows.Controls.WebBrowser));
            WebBrowserGoHomeCommand = new DelegateCommand<object>(o => WebBrowserGoHome(o as System.Windows.Controls.WebBrowser));
            WebBrowserRefreshCommand = new DelegateCommand<object>(o => WebBrowserRefresh(o as System.Windows.Controls.WebBrowser));
            ZoomExtentsCommand = new DelegateCommand<object>(ZoomExtentsCommandExecute);

            validateworker.DoWork += validateworker_DoWork;
            // The validation worker starts last, after all commands and collections exist. DoWork
            // runs on a thread-pool thread.
            validateworker.RunWorkerAsync();
        }
        #endregion

        #region PROPERTIES
        private bool _isSimulationLoaded;
        /// <summary>
        /// Like most properties here, the setter raises PropertyChanged even when the value is
        /// unchanged. StopCurrentTalmeZo sets it to false.
        /// </summary>
        public bool IsSimulationLoaded
        {
            get { return _isSimulationLoaded; }
            set
            {
                _isSimulationLoaded = value;
                OnPropertyChanged("IsSimulationLoaded");
            }
        }

        private bool _lockPlanOnPlanLoaded;
        /// <summary>
        /// InitializeTalmeZo reads this flag to pick a viewer simulation when no stereo hardware is
        /// present.
        /// </summary>
        public bool LockPlanOnPlanLoaded
        {
            get { return _lockPlanOnPlanLoaded; }
            set
            {
                _lockPlanOnPlanLoaded = value;
                OnPropertyChanged("LockPlanOnPlanLoaded");
            }
        }

        private bool _skipFullscreenDialog;
        public bool SkipFullscreenDialog
        {
            get { return _skipFullscreenDialog; }
            set
            {
                _skipFullscreenDialog = value;
                OnPropertyChanged("SkipFullscreenDialog");
            }
        }

        private bool _simulationHasEditFeature;
        /// <summary>
        /// False for the viewer simulations. StopCurrentTalmeZo saves only when it is true.
        /// </summary>
        public bool SimulationHasEditFeature
        {
            get { return _simulationHasEditFeature; }
            set
            {
                _simulationHasEditFeature = value;
                OnPropertyChanged("SimulationHasEditFeature");
            }
        }

        private bool _isScreenRecordMode;
        /// <summary>
        /// _EonController_StopVideoRecord acts only while this is true and then clears it.
        /// </summary>
        public bool IsScreenRecordMode
        {
            get { return _isScreenRecordMode; }
            set
            {
                _isScreenRecordMode = value;
                OnPropertyChanged("IsScreenRecordMode");
            }
        }

        private bool _isCameraTabSelected;
        public bool IsCameraTabSelected
        {
            get { return _isCameraTabSelected; }
            set
            {
                _isCameraTabSelected = value;
                OnPropertyChanged("IsCameraTabSelected");
            }
        }

        private bool _isMyLibraryInFocus;
        public bool IsMyLibraryInFocus
        {
            get { return _isMyLibraryInFocus; }
            set
            {
                _isMyLibraryInFocus = value;
                OnPropertyChanged("IsMyLibraryInFocus");
            }
        }

        private bool _isExpandDownloadingQueue;
        public bool IsExpandDownloadingQueue
        {
            get { return _isExpandDownloadingQueue; }
            set
            {
                _isExpandDownloadingQueue = value;
                OnPropertyChanged("IsExpandDownloadingQueue");
            }
        }

        public bool IsShowDownloadedContentOnly
        {
            get { return _IsShowDownloadedContentOnly; }
            set
            {
                _IsShowDownloadedContentOnly = value;
                OnPropertyChanged("IsShowDownloadedContentOnly");
                // A refresh runs the download queue filter again, so the new choice shows at once.
                if (DownloadQueueCollectionView != null)
                    DownloadQueueCollectionView.Refresh();
            }
        }

        public bool IsEnableObjectsInView
        {
            get { return _IsEnableObjectsInView; }
            set
            {
                _IsEnableObjectsInView = value;
                OnPropertyChanged("IsEnableObjectsInView");
                // A refresh runs ContentFilterCheck again over the local library.
                if (_LocalContentCollectionView != null)
                    _LocalContentCollectionView.Refresh();
            }
        }

        private bool _isEnableEnvironmentsInView;
        public bool IsEnableEnvironmentsInView
        {
            get { return _isEnableEnvironmentsInView; }
            set
            {
                _isEnableEnvironmentsInView = value;
                OnPropertyChanged("IsEnableEnvironmentsInView");
                // A refresh runs the local content filter again, as the objects toggle does.
                if (_LocalContentCollectionView != null)
                    _LocalContentCollectionView.Refresh();
            }
        }

        private bool _isSceneBackgroundColor;
        /// <summary>
        /// The engine updates this through AlnoRaWindowViewModel_UpdateAlwaysShowBackgroundColor.
        /// </summary>
        public bool IsSceneBackgroundColor
        {
            get { return _isSceneBackgroundColor; }
            set
            {
                _isSceneBackgroundColor = value;
                OnPropertyChanged("IsSceneBackgroundColor");
            }
        }

        private bool _isObjectBackgroundColor;
        public bool IsObjectBackgroundColor
        {
            get { return _isObjectBackgroundColor; }
            set
            {
                _isObjectBackgroundColor = value;
                OnPropertyChanged("IsObjectBackgroundColor");
            }
        }

        private bool _isPlaceObjectsOnGrid;
        public bool IsPlaceObjectsOnGrid
        {
            get { return _isPlaceObjectsOnGrid; }
            set
            {
                _isPlaceObjectsOnGrid = value;
                OnPropertyChanged("IsPlaceObjectsOnGrid");
            }
        }

        private bool _isStereoSimulation;
        public bool IsStereoSimulation
        {
            get { return _isStereoSimulation; }
            set
            {
                _isStereoSimulation = value;
                OnPropertyChanged("IsStereoSimulation");
            }
        }

        private bool _isStereoLicensed;
        public bool IsStereoLicensed
        {
            get { return _isStereoLicensed; }
            set
            {
                _isStereoLicensed = value;
                OnPropertyChanged("IsStereoLicensed");
            }
        }

        private bool _isStereoOptimizerEnabled;
        public bool IsStereoOptimizerEnabled
        {
            get { return _isStereoOptimizerEnabled; }
            set
            {
                _isStereoOptimizerEnabled = value;
                OnPropertyChanged("IsStereoOptimizerEnabled");
            }
        }

        private bool _isClippingChangerDisplayed;
        public bool IsClippingChangerDisplayed
        {
            get { return _isClippingChangerDisplayed; }
            set
            {
                _isClippingChangerDisplayed = value;
                OnPropertyChanged("IsClippingChangerDisplayed");
            }
        }

        private bool _isCheckUpdateEnabled;
        /// <summary>
        /// Starts as false when a startup update check is configured.
        /// </summary>
        public bool IsCheckUpdateEnabled
        {
            get { return _isCheckUpdateEnabled; }
            set
            {
                _isCheckUpdateEnabled = value;
                OnPropertyChanged("IsCheckUpdateEnabled");
            }
        }

        private byte _r;
        /// <summary>
        /// The R, G and B channels are bytes from 0 to 255. They are read by the color dialog and
        /// set from engine fractions.
        /// </summary>
        public byte R
        {
            get { return _r; }
            set
            {
                _r = value;
                OnPropertyChanged("R");
            }
        }

        private byte _g;
        public byte G
        {
            get { return _g; }
            set
            {
                _g = value;
                OnPropertyChanged("G");
            }
        }

        private byte _b;
        public byte B
        {
            get { return _b; }
            set
            {
                _b = value;
                OnPropertyChanged("B");
            }
        }

        private Visibility _setObjectViewVisibility;
        public Visibility SetObjectViewVisibility
        {
            get { return _setObjectViewVisibility; }
            set
            {
                _setObjectViewVisibility = value;
                OnPropertyChanged("SetObjectViewVisibility");
            }
        }

        private string _windowTitle;
        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            {
                _windowTitle = value;
                OnPropertyChanged("WindowTitle");
            }
        }

        private string _mainTitle;
        public string MainTitle
        {
            get { return _mainTitle; }
            set
            {
                _mainTitle = value;
                OnPropertyChanged("MainTitle");
            }
        }

        private string _poweredByEon;
        public string PoweredByEon
        {
            get { return _poweredByEon; }
            set
            {
                _poweredByEon = value;
                OnPropertyChanged("PoweredByEon");
            }
        }

        private string _currentSnapshotURL;
        public string CurrentSnapshotURL
        {
            get { return _currentSnapshotURL; }
            set
            {
                _currentSnapshotURL = value;
                OnPropertyChanged("CurrentSnapshotURL");
            }
        }

        private RecentDocumentManager _recentDocuments;
        public RecentDocumentManager RecentDocuments
        {
            get { return _recentDocuments; }
            set
            {
                _recentDocuments = value;
                OnPropertyChanged("RecentDocuments");
            }
        }

        private LocalContentCollection _localContentList;
        public LocalContentCollection LocalContentList
        {
            get { return _localContentList; }
            set
            {
                _localContentList = value;
                OnPropertyChanged("LocalContentList");
            }
        }

        private EonCredential _cachedCredential;
        public EonCredential CachedCredential
        {
            get { return _cachedCredential; }
            set
            {
                _cachedCredential = value;
                OnPropertyChanged("CachedCredential");
            }
        }

        private string _inputUserName;
        public string InputUserName
        {
            get { return _inputUserName; }
            set
            {
                _inputUserName = value;
                OnPropertyChanged("InputUserName");
            }
        }

        private string _inputPassword;
        public string InputPassword
        {
            get { return _inputPassword; }
            set
            {
                _inputPassword = value;
                OnPropertyChanged("InputPassword");
            }
        }

        private string _userName;
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                OnPropertyChanged("UserName");
            }
        }

        private int _currentLoadedStereoMode;
        public int CurrentLoadedStereoMode
        {
            get { return _currentLoadedStereoMode; }
            set
            {
                _currentLoadedStereoMode = value;
                OnPropertyChanged("CurrentLoadedStereoMode");
            }
        }
        /// <summary>
        /// Setting it true gives the keyboard focus to the engine host.
        /// </summary>
        public bool IsTalmeZoInFocus
        {
            // Reads the control's live focus, so it is false when there is no control.
            get { return talmeZoControl != null && talmeZoControl.Focused; }
            set
            {
                // Setting false does nothing to focus but still raises PropertyChanged. A disposed
                // control is not focused.
                if (value && talmeZoControl != null && !talmeZoControl.IsDisposed)
                    talmeZoControl.Focus();
                OnPropertyChanged("IsTalmeZoInFocus");
            }
        }

        /// <summary>
        /// A gate needs an editable scene and a signed-in user.
        /// </summary>
        public bool IsAddGateEnabled
        {
            get { return !IsLockPlan && IsAuthenticated; }
        }

        private Version _EonVersion = new Version();
        public Version EonVersion
        {
            get { return _EonVersion; }
            set
            {
                if (value.CompareTo(_EonVersion) != 0)
                {
                    _EonVersion = value;
                    OnPropertyChanged("EonVersion");
                    PoweredByEon = "Powered by EON " + _EonVersion.ToString();
                }
            }
        }

        public EoSInformation CurrentEoSInformation
        {
            // This reads through _EonController, which exists only after InitializeTalmeZo.
            get { return _EonController.EOSInformation; }
        }

        public System.ComponentModel.ICollectionView LocalContentCollectionView
        {
            get { return _LocalContentCollectionView; }
        }

        /// <summary>
        /// Set once in the constructor, with DownloadQueueFilterCheck as its filter.
        /// </summary>
        public System.ComponentModel.ICollectionView DownloadQueueCollectionView { get; private set; }

        public EonDownloadContentCollection DownloadingCollection
        {
            get { return _DownloadingCollection; }
        }

        public System.ComponentModel.ICollectionView SceneObjectCollectionView
        {
            get
            {
                // The view is made lazily from the controller's scene collection.
                // StopCurrentTalmeZo sets it to null, so the next read after a restart builds it
                // again. Without a controller this stays null.
                if (_SceneObjectCollectionView == null && _EonController != null)
                    _SceneObjectCollectionView = System.Windows.Data.CollectionViewSource.GetDefaultView(GetEonController().SceneObjectCollection);
                return _SceneObjectCollectionView;
            }
        }

        /// <summary>
        /// Raised by OnLoginSucceeded with the login arguments.
        /// </summary>
        public event LoginExecutedHandler LoginExecuted;

        public event Action RequestClose
        {
            // The accessors store handlers in _RequestClose, so the close handler can test it for
            // null.
            add { _RequestClose += value; }
            remove { _RequestClose -= value; }
        }
        #endregion

        #region METHODS
        internal CreatorEonController GetEonController()
        {
            // Returns null when no controller exists yet or when the controller is some other
            // type.
            return _EonController as CreatorEonController;
        }

        private void CloseLoadingWindow()
        {
            // Close raises Closed, which runs planloadwindow_Closed.
            if (planloadwindow != null)
                planloadwindow.Close();
        }

        internal void InitializeVideoControl(AxSCREEN2VIDEOLib.AxScreen2Video recorder)
        {
            // The view supplies the recorder that _EonController_StopVideoRecord stops.
            axScreen2Video1 = recorder;
        }

        private void LocalContentList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any change to the library raises PropertyChanged for the list itself, so bindings to
            // the whole list update.
            OnPropertyChanged("LocalContentList");
        }

        /// <summary>
        /// Queues the user's portal content that is neither local nor already queued.
        /// </summary>
        private void CheckForPurchasedContent()
        {
            // Guests have no portal content, so nothing is queued.
            if (!CreatorUserProfile.Instance.isAuthenticated)
                return;
            try
            {
                // Only content in the eop format is asked for.
                EonContentCollection usercontent = EEPortalServices.GetUserContent(CreatorUserProfile.Instance.UserID, FileFormat.eop);
                // Only entries that are missing both locally and in the queue are added.
                foreach (EonContent content in CompareToGetPurchasedContent(usercontent))
                    AddToDownloadQueue(content);
            }
            catch (Exception ex)
            {
                // A portal failure is only logged. Content already queued stays in the queue.
                log.Error("Unable to retrieve the purchased content", ex);
            }
        }

        /// <summary>
        /// Keeps the entries that are neither in the local library nor in the download queue.
        /// </summary>
        private EonContentCollection CompareToGetPurchasedContent(EonContentCollection contents)
        {
            // A null collection gives an empty result.
            EonContentCollection result = new EonContentCollection();
            if (contents == null)
                return result;
            foreach (EonContent content in contents)
            {
                // Matching is by ID. For example, content 42 that is already in the library is
                // skipped.
                if (LocalContentList.Get(content.ID) != null)
                    continue;
                // An entry whose download already converts to the same ID is skipped, so it is
                // never queued twice.
                if (_DownloadingCollection.Any(d => d.ToEonContent().ID == content.ID))
                    continue;
                result.Add(content);
            }
            return result;
        }

        /// <summary>
        /// The portal browser asked for one content: it goes into the download queue.
        /// </summary>
        private void CheckForDownloadRequest(int contentID)
        {
            try
            {
                // The content is fetched in eop format by ID and queued.
                AddToDownloadQueue(EEPortalServices.GetContent(contentID, FileFormat.eop));
            }
            catch (Exception ex)
            {
                // The content ID goes into the log to identify the failed request.
                log.Error("Unable to retrieve content " + contentID, ex);
            }
        }

        /// <summary>
        /// The portal browser or a gate asked for a scene: it is downloaded and opened.
        /// </summary>
        private void CheckForDownloadSceneRequest(int contentID, bool fromGate)
        {
            // The loading window is shown first, so it is visible during the download.
            StartLoadingWindow();
            DownloadAndOpenScene(contentID);
        }

        /// <summary>
        /// Remembers the queued content so that the queue can be restored after a new login.
        /// </summary>
        private void AddNewContentDownloadQueue(EonContent content)
        {
            // Each call adds an entry. The same content can be stored twice if it is added twice.
            StoredModelDownloadQueue.Add(content);
        }

        private void AutomaticContentDownload(EonDownloadContent download)
        {
            // The shared download monitor starts the transfer.
            DownloadMonitor.Instance.StartDownload(download);
        }

        /// <summary>
        /// Stops the running downloads before the queue is emptied.
        /// </summary>
        private void SaveOnlineQueue()
        {
            // Each running download in the queue is stopped. The command parameter is null.
            foreach (EonDownloadContent download in _DownloadingCollection)
                download.StopDownloadCommandExecute(null);
        }

        /// <summary>
        /// Signs in again with the cached credential after the portal session expired.
        /// </summary>
        private void ReLogIn()
        {
            // Only the two known credential types are handled. Any other, or none, leaves the user
            // signed out.
            if (CachedCredential is LorveVioCredential)
            {
                var cred = CachedCredential as LorveVioCredential;
                // Success runs the same steps as a manual login.
                if (CreatorUserProfile.Instance.Authenticate(cred.Username, cred.Password, false))
                    OnLoginSucceeded();
            }
            else if (CachedCredential is SocialAccountCredential)
            {
                // A social credential signs in again with only its stored social ID.
                SocialNetworkLogin((CachedCredential as SocialAccountCredential).SocialID);
            }
        }

        private void SocialNetworkLogin(string socialID)
        {
            try
            {
                // The credential is cached only after the sign-in succeeds.
                if (CreatorUserProfile.Instance.AuthenticateSocialNetwork(socialID))
                {
                    // The cached credential lets ReLogIn sign in again later with the same social
                    // ID.
                    CachedCredential = new SocialAccountCredential { SocialID = socialID };
                    OnLoginSucceeded();
                }
            }
            catch (Exception ex)
            {
                log.Error("Social network login failed", ex);
                // The user gets a general message, and the exception details go only to the log.
                MessageBox.Show("Unable to sign in, please try again later.", "Login", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// args is what LoginExecuted hands on: the login worker's RunWorkerCompletedEventArgs, or
        /// null for a sign-in again or a social network sign-in.
        /// </summary>
        private void OnLoginSucceeded(object args = null)
        {
            // Authentication and the user name are set before content sync, so the steps below run
            // as the signed-in user.
            IsAuthenticated = true;
            UserName = CreatorUserProfile.Instance.Username;
            // The profile's default content is added to My Content before purchased content is
            // checked.
            AddDefaultContentstoMyContent(CreatorUserProfile.Instance.defaultusercontent);
            // The purchased content check needs isAuthenticated to be true on the profile.
            CheckForPurchasedContent();
            // The delegate is copied first, so a handler removed between the null test and the
            // call cannot cause a null call.
            LoginExecutedHandler handler = LoginExecuted;
            if (handler != null)
                handler(this, args);
        }

        /// <summary>
        /// Tells the user where the recorded video was published.
        /// </summary>
        private void NotifyUserYoutubeUpload(string url)
        {
            // A fresh notice window is made for each upload.
            YoutubeUploadNotification notification = new YoutubeUploadNotification();
            notification.YouTubeURL = url;
            // The notice is owned by the main view.
            notification.Owner = _MainView;
            // ShowDialog blocks the upload thread until the user closes the notice.
            notification.ShowDialog();
        }

        /// <summary>
        /// Links the published video to the scene's portal page.
        /// </summary>
        private void SetVideoURLEEPScene(string url)
        {
            try
            {
                // Only a scene with a portal record gets the video link.
                int remoteID = _EonController.EOSInformation.SceneMetadata.RemoteID;
                // The link is sent on behalf of the signed-in user's ID.
                if (remoteID > 0)
                    EEPortalServices.UpdateContentVideoURL(CreatorUserProfile.Instance.UserID, remoteID, url);
            }
            catch (Exception ex)
            {
                // A portal failure is only logged, and the video stays published without a link on
                // the scene page.
                log.Error("Unable to set the video URL of the scene", ex);
            }
        }

        /// <summary>
        /// Win32 FindWindow looks up a top-level window by class and title. SetLastError lets
        /// Marshal.GetLastWin32Error report why a lookup failed.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        private static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Win32 SendMessage sends a message to a window and waits until that window has processed
        /// it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);
        #endregion
    }
}
