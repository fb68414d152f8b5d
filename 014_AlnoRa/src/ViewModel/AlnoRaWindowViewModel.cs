using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Alvavel.Libs.SceneFileManager;
using CylaDor.ExperienceServices;
using ActiproSoftware.Windows.Controls.Ribbon.Input;
using ActiproSoftware.Windows.DocumentManagement;
using AlnoRa.Controller;
using AlnoRa.Model;
using AlnoRa.ScreenRecording;
using AlnoRa.View;
using LorveVio.Control.ContentRepository;
using LorveVio.Control.ContentRepository.Models;
using LorveVio.SharedComponent.Controller;
using LorveVio.SharedComponent.Model.Media;
using LorveVio.SharedComponent.Utilities;
using LorveVio.SharedComponent.View;
using LorveVio.SharedComponent.ViewModel;
using GongSolutions.Wpf.DragDrop;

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
            try
            {
                int Remote = 0;
                // A RemoteID of zero or less means the scene has no portal copy. The share link
                // then stays empty.
                if (_EonController.EOSInformation.SceneMetadata.RemoteID > 0)
                {
                    Remote = _EonController.EOSInformation.SceneMetadata.RemoteID;
                }
                if (Remote > 0)
                {
                    SceneShareLink = EEPortalServices.RetrieveSceneShareURL(AlnoRa.Controller.CreatorUserProfile.Instance.UserID, Remote);
                }

            }
            catch (Exception e)
            {
                AlnoRaWindowViewModel.log.Debug("Error getting portal share link " + e);
                // If the portal lookup fails, the generic models page is offered instead of a
                // scene link.
                SceneShareLink = AlnoRa.Properties.Settings.Default.EonExpWebUrl + "/eon-models/main.aspx";
            }
            //open upload window
            try
            {
                UploadVideo uploadvideowindow = new UploadVideo(_EonController.EOSInformation.SceneMetadata.Name, _EonController.EOSInformation.SceneMetadata.Description,_EonController.EOSInformation.SceneMetadata.Keywords);
                uploadvideowindow.FileVideoPath = filevideopath;
                uploadvideowindow.LorveVioPortalShareLink = SceneShareLink;
                uploadvideowindow.Topmost = true;
                uploadvideowindow.ShowDialog();
                // YoutubeURL stays null when the user closes the dialog without uploading, and
                // then nothing is sent to the portal.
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
                AlnoRaWindowViewModel.log.Error("Error on opening an upload video window!", e);
            }
        }

        //when local content has been loaded, subscribe to collection changed event
        private void LocalContentList_LocalContentLoaded()
        {
            LocalContentList.CollectionChanged += LocalContentList_CollectionChanged;
        }

        //open window
        private void StartLoadingWindow()
        {
            try
            {
                // The loading window is reused once it has been created; only its first creation
                // hooks up the close and cancel handlers.
                if (planloadwindow == null)
                {
                    //open new plan loading window
                    planloadwindow = new PlanLoadingWindow();
                    planloadwindow.Title = "Downloading Scene...";
                    planloadwindow.Owner = _MainView;
                    //disconnect on close
                    planloadwindow.Closed +=new EventHandler(planloadwindow_Closed);
                    //stop downloading on cancel
                    planloadwindow.CancelButtonClicked +=new PlanLoadingWindow.CancelButtonClickedHandler(planloadwindow_CancelButtonClicked);
                }
                planloadwindow.Show();
            }
            catch (Exception e)
            {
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
            if (e.Parameter is IDocumentReference)
            {
                // Opening a file discards the dirty flag and the scene travel history, so the
                // journal button turns off.
                _IsDataDirty = false;
                _SceneTravelHistory.Clear();
                this.ExpJournalEnabled = _SceneTravelHistory.Count > 0;
                string path = ((IDocumentReference)e.Parameter).Location.LocalPath;
                StartLoadingWindow();
                // The loading window is shown before OpenEnvironment starts, so progress is
                // visible during the load.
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
            // This assumes the controller is a CreatorEonController. Any other type leaves contcon
            // null and the next call throws.
            AlnoRa.Controller.CreatorEonController contcon = _EonController as AlnoRa.Controller.CreatorEonController;
            contcon.SetStartupPos();

            string NewScenePath;
            // A random file name in the working directory keeps each temp scene apart from earlier
            // ones, for example "x3k2p1qz.abc.eos".
            NewScenePath = Path.Combine(info.WorkingDirectory, Path.GetRandomFileName() + ".eos");
            try
            {
                try
                {
                    if (value)
                    {
                        EoSFile file = new EoSFile(); 
                        // Save the current scene into a temporary scene 
                        file.Save(info, NewScenePath);
                        contcon.CurrentEnvironmentPath = NewScenePath;
                        previousopenfile = NewScenePath;
                    }
                    else
                    {
                        // A failed plan save is routed into the same catch, so it is logged with
                        // the target path and no temp path is recorded.
                        throw new Exception("Failed to save plan.xml!");
                    }
                }
                catch (Exception e)
                {
                    AlnoRaWindowViewModel.log.Error("Failed to save file " + NewScenePath + " with information from " + contcon.EOSInformation, e);
                }
            }
            finally
            {
                //unsubscribe
                contcon.FileSaved -=
                    new CreatorEonController.FileSavedHandler(TempScenePlanSavedSwitch);
            }
            //continue
            event_1.Set();
        }

        /// <summary>
        /// Stops the simulation (TalmeZo) running if possible.
        /// Also saves the current simulation data into a temp file
        /// </summary>
        /// <param name="bSave">Whether the current scene is saved into a temp file before stopping</param>
        /// <remarks>Important to use - changing IsTalmeZoInFocus to true is essential here as we need the save command completed.</remarks>
        public void StopCurrentTalmeZo(bool bSave=true)
        {
            if (talmeZoControl != null)
            {
                // Stereo hardware mode is switched off before the simulation is torn down.
                if (EnableZSpace)
                {
                    EnableZSpace = false;
                }
                if (SceneObjectCollectionView.IsEmpty == false && SimulationHasEditFeature)
                {
                    log.Debug("Save the current scene into temp file");
                    CreatorEonController controller = _EonController as CreatorEonController;
                    if (controller != null)
                    {
                        // The event is reset before subscribing and saving, so a signal left over
                        // from an earlier save cannot release the wait early.
                        event_1.Reset();
                        //We must make sure to re-assert that the TalmeZo file is in focus incase the user was attempting to save etc
                        IsTalmeZoInFocus = true;
                        if (bSave)
                        {
                            //Setting user input data here.
                            EonLocalContent metadata = controller.EOSInformation.SceneMetadata;
                            // Empty metadata is filled with defaults before saving, so the temp
                            // scene always carries a name, a description and at least one
                            // category.
                            if (string.IsNullOrWhiteSpace(metadata.Name)) { metadata.Name = "Untitled"; }
                            if (string.IsNullOrWhiteSpace(metadata.Description)) { metadata.Description = "No description available!"; }
                            if (metadata.Categories.Count == 0) { metadata.Categories.Add("Miscellaneous"); }

                            //save current scene to a temp file
                            controller.FileSaved += new CreatorEonController.FileSavedHandler(TempScenePlanSavedSwitch);
                            controller.SavePlan();
                            // This blocks for up to 5 seconds until TempScenePlanSavedSwitch sets
                            // event_1. If the save never reports back, shutdown goes on anyway,
                            // with or without a temp file.
                            event_1.WaitOne(5000);
                        }
                    }
                }

                try
                {
                    SimulationCleanUp();
                    // The collection view and the control reference are dropped before
                    // TalmeZoShutdown. Later calls then see talmeZoControl as null and skip the whole
                    // shutdown.
                    _SceneObjectCollectionView = null;
                    talmeZoControl = null;
                    if (_EonController != null)
                    {
                        _EonController.TalmeZoShutdown(false);
                    }
                    IsSimulationLoaded = false;
                }
                catch (Exception e)
                {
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
            talmeZoControl = talmezo;
            if (talmezo != null)
            {
                // The engine reports its version as an array of parts, which are joined with dots.
                // For example {4,2,0} becomes "4.2.0".
                EonVersion = new Version(string.Join(".", (object[])talmezo.Version));
            }
            // An undefined mode falls back to the stereo mode stored in the engine settings.
            if (mode == StereoMode.undefined)
            {
                mode = (StereoMode)EonEngineUtils.StereoMode;
            }
            
            
            //turn to --enableGL 1, if hardware is available
            EonEngineUtils.EnableGL = 1;
            EonEngineUtils.ShaderLanguage = 1;

            SimulationHasEditFeature = true;
            //start talmezo
            talmeZoControl.SimulationFile = CREATORSIM;
            //This is a little convoluted as we want the EOS passed as a cmd arg to be set before passing the sim file if 
            //it is a lock scenario. We cannot guarantee the eos has been set through the Plan Loaded event
            //if hardware is available, set to side by side mode
            UpdateZSpaceHardwareStatus();
            UpdateLeonar3doHardwareStatus();
            //if the scene is an eos viewer scene
            if (IsLockPlan || LockPlanOnPlanLoaded)
            {
                // zSpace takes precedence over Leonar3do when both are present. Only locked plans
                // switch to a viewer simulation, and that simulation has editing off.
                if (IsZSpaceHardwarePresent)
                {
                    if (IsLockPlan)
                    {
                        talmeZoControl.SimulationFile = IBENCHMOBILEEOSVIEWERSIM;
                        mode = StereoMode.sxs;
                        SimulationHasEditFeature = false;
                    }
                }
                else if (IsLeonar3doHardwarePresent)
                {
                    if (IsLockPlan)
                    {
                        talmeZoControl.SimulationFile = IDESKEOSVIEWERSIM;
                        // the following 4 lines set the initial stereo mode of the EOS viewer.
                        // if the user has explicitly set a stereo mode via --stereo cmd or the .eos file, then
                        // do not set/over-set the stereo mode here.
                        if(mode == StereoMode.nostereoType) // if the user _has_ set it explicitly, this will be not zero.
                            mode = StereoMode.leonardo;// set it to what is in window registry

                        SimulationHasEditFeature = false;
                    }
                }
                else
                {
                    // Without special hardware, a locked plan still switches to the viewer
                    // simulation when the requested mode is one of these four display modes.
                    if (mode == StereoMode.framepacked || mode == StereoMode.interlaced ||
                        mode == StereoMode.horizontal || mode == StereoMode.leonardo)
                    {
                        talmeZoControl.SimulationFile = IBENCHMOBILEEOSVIEWERSIM;
                        SimulationHasEditFeature = false;
                    }
                }
            }
            else
            {
                // Scenes that are not locked always start without stereo.
                mode = StereoMode.nostereoType;
            }
            CurrentRenderingMode = mode;
            talmeZoControl.PrototypebaseURL = Configurations.PrototypesPath;

            // The stereo mode stored before the override is kept as the user's choice, because the
            // next step overwrites the engine value with the mode chosen here.
            int SwapStereoEyesTemp = EonEngineUtils.StereoMode;
           
            UserStereoMode = SwapStereoEyesTemp;
            //override starting value.
            EonEngineUtils.StereoMode = (int)mode;


            log.Debug("Starting TalmeZo with simulation file at " + talmeZoControl.SimulationFile);
            //start talmezo sim
            talmeZoControl.Start2(0);
            _EonController = new AlnoRa.Controller.CreatorEonController(ref talmeZoControl);

            InitializeController(_EonController);

            (_EonController as AlnoRa.Controller.CreatorEonController).ThumbnailCreated += _EonController_ThumbnailCreated;
            //subscribe to view mode changed event
            _EonController.ViewModeSet += new LorveVio.SharedComponent.Controller.LorveVioController.ViewModeSetHandler(_EonController_ViewModeSet);
            _EonController.ViewMakerUserDataUpdated += _EonController_ViewMakerUserDataUpdated;
            //subscribe to viewmakeruserdatacollectionupdated event
            _EonController.ViewMakerUserDataCollectionUpdated += _EonController_ViewMakerUserDataCollectionUpdated;

            _EonController.StereoOn += new LorveVioController.StereoOnHandler(_EonController_StereoOn);

            _EonController.StereoOptimizerVisible += new LorveVioController.StereoOptimizerVisibleHandler(_EonController_StereoOptimizerVisible);

            _EonController.PlanLoaded += new LorveVioController.PlanLoadedHandler(_EonController_PlanLoaded);
            //subscribing to stereo swap eyes changed event
            _EonController.StereoSwapEyesChanged += new LorveVioController.StereoSwapEyesHandler(_EonController_StereoSwapEyesChanged);

            _EonController.NavigationModeChanged += new LorveVioController.NavigationmodeHandler(_EonController_NavigationModeChanged);

            _EonController.OnTalmeZoEvent += new LorveVioController.TalmeZoEventHandler(_EonController_OnTalmeZoEvent);

            _EonController.CloseApplicationRequested += new LorveVioController.CloseApplicationRequestedHandler(_EonController_CloseApplicationRequested);

            (_EonController as CreatorEonController).StereoSwapEyesChanged += new LorveVioController.StereoSwapEyesHandler(AlnoRaWindowViewModel_StereoSwapEyesChanged);

            (_EonController as CreatorEonController).SceneObjectCollection.SceneObjectUpdated += new AlnoRa.Model.SceneObjectCollection.SceneObjectUpdatedHandler(SceneObjectCollection_SceneObjectUpdated);

            (_EonController as CreatorEonController).SceneObjectCollection.SceneObjectAdded += new AlnoRa.Model.SceneObjectCollection.SceneObjectAddedHandler(SceneObjectCollection_SceneObjectAdded);

            (_EonController as CreatorEonController).SceneObjectCollection.SceneObjectSelected += new AlnoRa.Model.SceneObjectCollection.SceneObjectSelectedHandler(SceneObjectCollection_SceneObjectSelected);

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

        private void AlnoRaWindowViewModel_StereoSwapEyesChanged(bool stereoSwapEyesValue)
        {
            // The swap-eyes choice is saved to user settings at once, so it survives a restart.
            AlnoRa.Properties.Settings.Default.SwapEyeState = stereoSwapEyesValue;
            AlnoRa.Properties.Settings.Default.Save();
        }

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
        
        private void _EonController_CloseApplicationRequested()
        {
            // bq is invoked only when it has been assigned; otherwise the close request is
            // ignored.
            if (bq != null)
            {
                bq.Invoke();
            }
        }

        private void _EonController_OnTalmeZoEvent(string _values)
        {
            string[] sp = _values.Split('=');
            if (sp.Length > 1)
            {
                try
                {
                    // Split('=') cuts the value at every '=', so the value is re-read as
                    // everything after the first '='. For example "ObjectExploded=a=b" gives sp[1]
                    // = "a=b" rather than "a".
                    sp[1] = _values.Substring(_values.IndexOf("=") + 1);
                }
                catch
                {
                    sp[1] = _values.Split('=')[1];
                }
            }
            // sp[0] is always present, because Split returns at least one element even for an
            // empty string. sp[1] exists only when the event text contains an '='.
            if (string.Compare(sp[0], "IbenchMobileViewer", StringComparison.OrdinalIgnoreCase) == 0)
            {
                try
                {
                    // Double quotes are stripped from the prototype name before it is placed
                    // inside the quoted JSON argument. A stray quote would otherwise end the
                    // command-line argument early.
                    Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LorveVioViewer.exe"), "-sim \"" + IBENCHMOBILEINTERACTIONSIM + "\" -fullscreen -ev \"{ \\\"PrototypeName\\\": \\\"" + sp[1].Replace("\"", string.Empty) + "\\\" }\"");
                }
                catch (Exception e)
                {
                    AlnoRaWindowViewModel.log.Error("An error was encountered when opening Ibench Mobile Viewer!", e);
                }
                
            }
            else if (string.Compare(sp[0], "ObjectExploded", StringComparison.OrdinalIgnoreCase) == 0)
            {
                // Convert.ToBoolean accepts only "True" or "False", in any case, and throws on
                // other text. It also throws if no '=' was present, because sp[1] would not exist.
                IsExplodeButtonChecked = Convert.ToBoolean(sp[1]);
            }
        }

        //action to take when video has stopped recording, to upload the video 
        private void _EonController_StopVideoRecord()
        {
            //only take this action when we were in screen recording mode
            if(IsScreenRecordMode)
            {
                FileSystemWatcher fw = null;
                //watch video creation
                fw = new FileSystemWatcher(Path.GetDirectoryName(filevideopath), "*.wmv");
                fw.Changed += new FileSystemEventHandler(FileSystemWatcherVideoUploading);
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
                return;
            }

            //check that video has stopped recording
            System.IO.FileInfo file = new FileInfo(e.FullPath);
            // An empty or still-locked file means the recorder is still writing it. The handler
            // returns and waits for a later Changed event.
            if (file.Length <= 0)
            {
                return;
            }

            if(Utility.IsFileLocked(e.FullPath))
            {
                return;
            }

            //detach event
            FileSystemWatcher fw = sender as FileSystemWatcher;
            if (fw != null)
            {
                // The handler detaches and disposes the watcher once the file is complete, so the
                // upload dialog opens only once.
                fw.Changed -= new FileSystemEventHandler(FileSystemWatcherVideoUploading);
                fw.Dispose();
            }

            //wait little more
            System.Threading.Thread.Sleep(500);

            //change status bar
            StatusMessage = "Ready";

            //talmezo requested main window action
            Thread th = new Thread(UploadSceneRecording);
            th.SetApartmentState(ApartmentState.STA);
            th.Start();
            th.Join();
            
        }

        
        /// <summary>
        /// action when we edit pivot point
        /// </summary>
        /// <param name="value"></param>
        private void _EonController_EditPivotPoint(bool value)
        {
            EditPivotPointMode = value;
        }

        
        /// <summary>
        /// Talmezo requested annotation config
        /// </summary>
        /// <param name="config"></param>
        private void AlnoRaWindowViewModel_AnnotationConfig(AnnotationSetting config)
        {
            if(config!=null)
            {
                //close existing one
                if (configurationwindow != null)
                {
                    configurationwindow.Close();
                }
                //create window
                configurationwindow = new AnnotationConfigurationWindow(config);
                // The setting object is handed back to the engine when the window closes, whatever
                // the user did in the window.
                configurationwindow.Closed += new EventHandler((sender, e) =>
                    {
                        (_EonController as CreatorEonController).SetAnnotationSetting(config);
                    });
                configurationwindow.Owner = _MainView;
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
            newParam.IsChecked = true;
            SceneBackgroundCommandExecute(newParam);

            
            ColorSelectionDialog dialog = new ColorSelectionDialog();
            dialog.Owner = _MainView;
            dialog.Closed += new EventHandler((sender, e) =>
                {
                    if (dialog.Color!=null)
                    {
                        // The engine receives the colour as byte values joined by '+'. For example
                        // pure red is sent as "BackgroundColor=255+0+0".
                        _EonController.SendEventToEon("BackgroundColor=" + dialog.Color.R + "+" + dialog.Color.G + "+" + dialog.Color.B);
                        R = dialog.ColorPicker.R; G = dialog.ColorPicker.G; B = dialog.ColorPicker.B;
                    }
                });
            // The picker is seeded with the current colour before the window is shown.
            dialog.ColorPicker.R = R;
            dialog.ColorPicker.G = G;
            dialog.ColorPicker.B = B;
            dialog.Show();
        }

        /// <summary>
        /// updates the background colour vars according to the values in the eonxinstance
        /// </summary>
        /// <param name="rgbvalues"></param>
        private void AlnoRaWindowViewModel_UpdateBackgroundColor(string rgbvalues)
        {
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
            IsSceneBackgroundColor = always;
        }

        private void AlnoRaWindowViewModel_UpdateIsObjectBackgroundColor(bool value)
        {
            IsObjectBackgroundColor = value;
        }

        private void _EonController_ObjectAdded()
        {
            // While a scene is loading, added objects come from the file, so they do not mark the
            // scene as changed.
            if(planloadwindow==null)
            {
                _IsDataDirty = true;
            }
        }

        private void _EonController_ObjectRemoved()
        {
            _IsDataDirty = true;
        }
        private void _EonController_HyperlinkLoadRequested(EONHyperlink request)
        {
            //find appropriate scene object
            SceneObject obj = (_EonController as CreatorEonController).SceneObjectCollection.Get(request.ID);
            if (obj!=null)
            {
                //close existing one
                if (browserwindow != null)
                    try
                    {
                        browserwindow.Close();
                    }
                    catch { }

                //open new hyperlink request window
                browserwindow = new LorveVio.SharedComponent.View.BrowserWindow();
                //create browser window viewmodel
                browserwindowvm = new LorveVio.SharedComponent.ViewModel.BrowserWindowViewModel(browserwindow);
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
                        // On close, whatever address the browser shows is taken as the hyperlink,
                        // unless it is blank.
                        if (!string.IsNullOrEmpty(browserwindowvm.URLString) && !string.IsNullOrWhiteSpace(browserwindowvm.URLString))
                        {
                            request.Path = browserwindowvm.URLString;
                            (_EonController as CreatorEonController).ResponseLoadHyperlink(request);

                            MessageBox.Show("You have successfully assigned the hyperlink " + Path.GetFileName(request.Path) + " to the selected object.", "Assign Hyperlink", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    });
                //open window maximized
                browserwindow.WindowState = WindowState.Maximized;
                browserwindow.Show();
            }
            else
            {
                MessageBox.Show("Unable to identify the selected object to set the interaction.", "Set interaction Fail", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }


        private void _EonController_YoutubeLoadRequested(EONYoutube request)
        {
            //find appropriate scene object
            SceneObject obj = (_EonController as CreatorEonController).SceneObjectCollection.Get(request.ID);
            if (obj!=null)
            {
                //close existing one
                if (browserwindow != null)
                    try
                    {
                        browserwindow.Close();
                    }
                    catch { }
                //open new hyperlink request window
                browserwindow = new LorveVio.SharedComponent.View.BrowserWindow();
                //create browser window viewmodel
                browserwindowvm = new LorveVio.SharedComponent.ViewModel.BrowserWindowViewModel(browserwindow);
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
                        if (!string.IsNullOrEmpty(browserwindowvm.URLString) && !string.IsNullOrWhiteSpace(browserwindowvm.URLString))
                        {
                            request.Path = browserwindowvm.URLString;

                            // The address must point to a specific video, otherwise nothing is
                            // assigned.
                            if (!request.IsolateVideo())
                            {
                                MessageBox.Show("You have not selected a video. Please navigate to a specific video before confirming.", "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return;
                            }

                            string File = "Fake name! - YouTube";
                            //remove from that name " - YouTube"
                            int lengToSaveName = File.IndexOf(" - YouTube");
                            request.setName(File.Substring(0, lengToSaveName));

                            (_EonController as CreatorEonController).ResponseLoadYoutube(request);
                            MessageBox.Show("You have successfully assigned this YouTube video to the selected object.", "Assign Youtube video", MessageBoxButton.OK, MessageBoxImage.Information);
                        }
                    });
                //open window maximized
                browserwindow.WindowState = WindowState.Maximized;
                browserwindow.Show();
            }
            else
            {
                MessageBox.Show("Unable to identify the selected object to set the interaction.", "Set interaction Fail", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        #endregion
    }
}
