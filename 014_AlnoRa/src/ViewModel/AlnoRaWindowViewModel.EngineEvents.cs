/*
 * Reacts to requests and notifications from the Eon controller and the scene-object collection,
 * and keeps the window's state and dialogs in step with them. Each media or interaction request
 * first looks up its target object, then opens a dialog, and only when that dialog closes is the
 * result passed back to the controller, followed by a confirmation message. Simulation loading
 * runs first: it sets IsSimulationLoaded, which the selection and plan-loaded handlers check
 * before acting. Plan loading can then lock the plan on a short timer. The file also holds the
 * filter predicates for the content library and download queue, and keeps the viewpoint list in
 * step with JSON sent by the controller. The shared fields browserwindow, planloadwindow,
 * _lockPlanTimer and bStartUp carry state between these handlers.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using AlnoRa.Controller;
using AlnoRa.Model;
using AlnoRa.Model.Media;
using AlnoRa.View;
using LorveVio.Control.ContentRepository.Models;
using LorveVio.SharedComponent.Model;
using LorveVio.SharedComponent.Quiz.Views;
using LorveVio.SharedComponent.View;
using LorveVio.SharedComponent.ViewModel;
using SolneTro;
using GongSolutions.Wpf.DragDrop;
using log4net;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Globals = LorveVio.SharedComponent.Globals;
using Point = System.Windows.Point;
using System.IO;
using Application = System.Windows.Application;
using System.Linq;
using Action = System.Action;
using System.Windows.Controls;
using Alvavel.Libs.Utilities;
using System.Diagnostics;
using CylaDor.ExperienceServices;
using Alvavel.Libs.TalmeZoLib;
using System.Collections.ObjectModel;
using System.ServiceModel;
using LorveVio.SharedComponent.Controller;
using LorveVio.SharedComponent;

namespace AlnoRa.ViewModel
{
    partial class AlnoRaWindowViewModel : LorveVioMainWindowViewModel, IDropTarget, IDragSource
    {
        private void _EonController_QWikiLoadRequested(LorveVio.SharedComponent.Model.Media.EONQWiki request)
        {
            // The request only names the object by ID; if no scene object has that ID, nothing
            // opens and an error message is shown instead.
            var sceneObject = (_EonController as CreatorEonController).SceneObjectCollection.Get(request.ID);

            if (sceneObject != null)
            {
                #region Prevent multiple windows opening

                // Nothing here clears browserwindow when its window closes, so the field may still
                // point at a closed window; any exception from closing it again is swallowed. The
                // fields are replaced only after Close returns, so a Closed handler raised by that
                // close still sees the old view model.
                if (browserwindow != null)
                {
                    try
                    {
                        browserwindow.Close();
                    }
                    catch { }
                }

                #endregion

                browserwindow = new BrowserWindow();
                browserwindowvm = new BrowserWindowViewModel(browserwindow);

                // The browser opens on the reference page, and the user navigates to an article;
                // whatever URL is current when the window closes is what gets judged below.
                browserwindowvm.URLString = "http://www.qwiki.com/reference/";

                browserwindow.Owner = this._MainView;

                browserwindowvm.RequestClose += browserwindow.Close;

                browserwindow.DataContext = browserwindowvm;

                // All assignment work happens on close. The handler reads browserwindowvm through
                // the field, so it acts on whichever view model the field holds at that moment.
                browserwindow.Closed += new EventHandler(delegate(object sender, EventArgs e)
                {
                    if (!string.IsNullOrEmpty(browserwindowvm.URLString) && !string.IsNullOrWhiteSpace(browserwindowvm.URLString))
                    {
                        var isMobileLink = true;
                        // The hash form is tested first because it also contains the plain marker.
                        // A URL with neither marker is rejected, and the early return leaves
                        // request.Path unchanged.
                        if (browserwindowvm.URLString.IndexOf("qwiki.com/q/#/") == -1)
                        {
                            if (browserwindowvm.URLString.IndexOf("qwiki.com/q/") == -1)
                            {
                                MessageBox.Show("You have not selected a Qwiki audio article. Please navigate to one before confirming.",
                                        "Error",
                                        MessageBoxButton.OK,
                                        MessageBoxImage.Exclamation);
                                return;
                            }
                            else
                            {
                                isMobileLink = false;
                            }
                        }
                        request.Path = browserwindowvm.URLString;

                        (_EonController as CreatorEonController).ResponseLoadQWiki(request);

                        var position = browserwindowvm.URLString.IndexOf("qwiki.com/q/");
                        position += isMobileLink ? 14 : 12;
                        MessageBox.Show("You have successfully assigned the Qwiki article \"" + browserwindowvm.URLString.Substring(position, browserwindowvm.URLString.Length - position) + "\" to the selected object",
                                            "Assign Youtube video",
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Information);
                    }
                });

                browserwindow.WindowState = WindowState.Maximized;
                browserwindow.Show();
            }
            else
            {
                MessageBox.Show("Unable to identify the selected object to set the interaction.", "Set interaction Fail", MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            }
        }

        private void _EonController_GateUpdateRequest(string json)
        {
            // If "id" is missing, the cast yields null and the Guid constructor throws, so this
            // handler fails for malformed JSON. An unknown id opens nothing.
            Guid gateId = new Guid();
            JObject jsonDoc = JObject.Parse(json);
            gateId = new Guid((string)jsonDoc["id"]);

            var sceneObject = (_EonController as CreatorEonController).SceneObjectCollection.Get(gateId);

            if (sceneObject != null)
            {
                var sceneBrowser = new LorveVioSceneBrowser();
                var vm = new ExperienceSceneBrowserViewModel();
                sceneBrowser.Owner = _MainView;
                vm.RequestClose += sceneBrowser.Close;
                sceneBrowser.DataContext = vm;

                // The chosen scene is applied only after the browser closes. Closing without a
                // selection, or after the controller has been cleared, changes nothing.
                sceneBrowser.Closed += new EventHandler(delegate(object sender, EventArgs e)
                {
                    if (vm.SelectedScene != null && _EonController != null)
                    {
                        IsTalmeZoInFocus = true;
                        (_EonController as CreatorEonController).UpdateGate(gateId, vm.SelectedScene);
                    }
                });

                sceneBrowser.Show();
            }
        }

        protected override bool _EonController_GateTravelRequest(string json)
        {
            // Only when the base handler accepts the travel does this check whether the
            // destination scene needs downloading. A missing "destinationId" converts to 0.
            if (base._EonController_GateTravelRequest(json))
            {
                JObject jsonDoc = JObject.Parse(json);
                CheckForDownloadSceneRequest(Convert.ToInt32((string)jsonDoc["destinationId"]), true);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Runs when a plan has finished loading. It returns early once the controller has been
        /// cleared, so nothing below can touch a null controller.
        /// </summary>
        private void _EonController_PlanLoaded()
        {
            if (_EonController == null)
                return;

            log.Debug("[Loading scene] - Finish initializing resources");

            // A freshly loaded plan counts as unmodified, so the dirty flag is reset before
            // anything else can change it.
            _IsDataDirty = false;
            StatusMessage = "Ready";

            if (planloadwindow != null)
            {
                planloadwindow.Close();
                planloadwindow = null;
            }

            // LockPlanOnPlanLoaded is a one-shot request and is cleared here. The lock itself is
            // deferred to a 100 ms timer tick, and any pending timer is stopped first so that only
            // one tick can fire.
            if (IsSimulationLoaded && LockPlanOnPlanLoaded)
            {
                LockPlanOnPlanLoaded = false;

                if (_lockPlanTimer != null)
                {
                    _lockPlanTimer.Stop();
                    _lockPlanTimer = null;
                }

                _lockPlanTimer = new DispatcherTimer();
                _lockPlanTimer.Interval = TimeSpan.FromMilliseconds(100);
                _lockPlanTimer.Tick += lockPlanTimerTick;
                _lockPlanTimer.Start();
            }

            // The two checks are independent. When both the desk feature and a stereo simulation
            // apply, the saved eye-swap state is sent twice.
            if (CreatorUserProfile.Instance.IdeskEnabled())
            {
                _EonController.SwapEye(Properties.Settings.Default.SwapEyeState);
                
            }

            if (IsStereoSimulation)
            {
                _EonController.SwapEye(Properties.Settings.Default.SwapEyeState);
            }
        }

        /// <summary>
        /// One-shot tick: the timer is stopped and released before any work, so this runs once for
        /// each timer started in _EonController_PlanLoaded.
        /// </summary>
        private void lockPlanTimerTick(object sender, EventArgs e)
        {
            if (_lockPlanTimer != null)
            {
                _lockPlanTimer.Stop();
                _lockPlanTimer = null;
            }

            // In 3D rendering the lock is sent to the controller directly and full screen is
            // entered. In any other mode only the IsLockPlan property is set. Either way
            // SkipFullscreenDialog is reset afterwards.
            if (_CurrentRenderingMode == StereoMode.ThreeD)
            {
                // Force this to true to send event to Eon
                _IsLockPlan = true;
                OnPropertyChanged("IsLockPlan");

                _EonController.LockPlan();

                FullScreenCommandExecute(null);
            }
            else
                IsLockPlan = true;

            SkipFullscreenDialog = false;
        }

        /// <summary>
        /// Same flow as the Qwiki request: same shared browser window, but no URL validation, so
        /// any non-blank URL left in the browser is assigned.
        /// </summary>
        private void _EonController_WikiLoadRequested(LorveVio.SharedComponent.Model.Media.EONWiki request)
        {
            var sceneObject = (_EonController as CreatorEonController).SceneObjectCollection.Get(request.ID);

            if (sceneObject != null)
            {
                #region Prevent multiple windows opening

                if (browserwindow != null)
                {
                    try
                    {
                        browserwindow.Close();
                    }
                    catch { }
                }

                #endregion

                browserwindow = new BrowserWindow();
                browserwindowvm = new BrowserWindowViewModel(browserwindow);

                System.Globalization.CultureInfo ci = System.Globalization.CultureInfo.InstalledUICulture;
                browserwindowvm.URLString = "http://" + ci.TwoLetterISOLanguageName + ".wikipedia.org/wiki/" + sceneObject.DisplayName.Replace(" ", "_");

                browserwindow.Owner = this._MainView;

                browserwindowvm.RequestClose += browserwindow.Close;

                browserwindow.DataContext = browserwindowvm;

                browserwindow.Closed += new EventHandler(delegate(object sender, EventArgs e)
                {
                    if (!string.IsNullOrEmpty(browserwindowvm.URLString) && !string.IsNullOrWhiteSpace(browserwindowvm.URLString))
                    {
                        request.Path = browserwindowvm.URLString;

                        (_EonController as CreatorEonController).ResponseLoadWiki(request);

                        // Path.GetFileName takes the text after the last slash of the URL, so the
                        // example above is reported as "Eiffel_Tower".
                        MessageBox.Show("You have successfully assigned the Wikipedia article \"" + Path.GetFileName(request.Path) + "\" to the selected object",
                                            "Assign Wikipedia",
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Information);
                    }
                });

                browserwindow.WindowState = WindowState.Maximized;
                browserwindow.Show();
            }
            else
            {
                MessageBox.Show("Unable to identify the selected object to set the interaction.", "Set interaction Fail", MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Presentation requests use their own dialog and view model, so they do not close an open
        /// browser window. The result is accepted only if its path is an existing directory.
        /// </summary>
        private void _EonController_PresentationLoadRequested(EONPresentation request)
        {
            var sceneObject = (_EonController as CreatorEonController).SceneObjectCollection.Get(request.ID);

            if (sceneObject != null)
            {
                var browserWindow = new BrowseMediaDialog();
                var vm = new BrowsePresentationDialogViewModel(request, browserWindow);
                browserWindow.Owner = _MainView;
                vm.RequestClose += browserWindow.Close;
                browserWindow.DataContext = vm;

                browserWindow.Closed += new EventHandler(delegate(object sender, EventArgs e)
                {
                    if (vm.Response != null && !string.IsNullOrEmpty(vm.Response.Path) && Directory.Exists(vm.Response.Path))
                    {
                        (_EonController as CreatorEonController).ResponseLoadPresentation(vm.Response);

                        MessageBox.Show("You have successfully assigned the presentation " + vm.Response.Name + " to the selected object",
                                            "Assign Presentation",
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Information);
                    }
                });

                browserWindow.Show();
            }
            else
            {
                MessageBox.Show("Unable to identify the selected object to set the interaction.", "Set interaction Fail", MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Same as the presentation flow, except that the response path must be an existing file
        /// rather than a directory.
        /// </summary>
        private void _EonController_VideoLoadRequested(EONVideo request)
        {
            var sceneObject = (_EonController as CreatorEonController).SceneObjectCollection.Get(request.ID);

            if (sceneObject != null)
            {
                var browserWindow = new BrowseMediaDialog();
                var vm = new BrowseVideoDialogViewModel(request, browserWindow);
                browserWindow.Owner = _MainView;
                vm.RequestClose += browserWindow.Close;
                browserWindow.DataContext = vm;

                browserWindow.Closed += new EventHandler(delegate(object sender, EventArgs e)
                {
                    if (vm.Response != null && !string.IsNullOrEmpty(vm.Response.Path) && File.Exists(vm.Response.Path))
                    {
                        (_EonController as CreatorEonController).ResponseLoadVideo(vm.Response);

                        MessageBox.Show("You have successfully assigned the video " + vm.Response.Name + " to the selected object",
                                            "Assign Video",
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Information);
                    }
                });

                browserWindow.Show();
            }
            else
            {
                MessageBox.Show("Unable to identify the selected object to set the interaction.", "Set interaction Fail", MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            }
        }

        private void _EonController_AudioLoadRequested(EONAudio request)
        {
            // Audio looks up content metadata rather than the scene object, and attaches it to the
            // request before the dialog sees it.
            var contentMetadata = (_EonController as CreatorEonController).SceneObjectCollection.GetContentMetadata(request.ID);

            if (contentMetadata != null)
            {
                request.ObjectMetadata = contentMetadata;
                // The dialog is handed the request itself, and the Closed handler reads
                // request.Path afterwards, so the chosen file comes back through that same object.
                var browserWindow = new BrowseAudioDialog(request);
                browserWindow.Owner = _MainView;
                browserWindow.Closed += new EventHandler(delegate(object sender, EventArgs e)
                {
                    if (!string.IsNullOrEmpty(request.Path) && File.Exists(request.Path))
                    {
                        (_EonController as CreatorEonController).ResponseLoadAudio(request);

                        MessageBox.Show("You have successfully assigned the sound track " + Path.GetFileName(request.Path) + " to the selected object",
                                            "Assign Sound Track",
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Information);
                    }
                });

                browserWindow.Show();
            }
            else
            {
                MessageBox.Show("Unable to identify the selected object to set the interaction.", "Set interaction Fail", MessageBoxButton.OK,
                    MessageBoxImage.Exclamation);
            }
        }

        #region Question/Quiz Editor

        /// <summary>
        /// Created lazily on first access, and a fresh editor is made after each close, because a
        /// closed WPF window cannot be shown again. The setter raises the change notification only
        /// when the instance actually changes.
        /// </summary>
        public QuestionEditor QuestionEditor
        {
            get
            {
                if (_QuestionEditor == null)
                {
                    QuestionEditor = new QuestionEditor();
                    QuestionEditor.Closed += OnQuestionEditorClosed;
                }

                return _QuestionEditor;
            }
            set
            {
                if (_QuestionEditor != value)
                {
                    _QuestionEditor = value;
                    OnPropertyChanged("QuestionEditor");
                }
            }
        }

        /// <summary>
        /// Unhooks and drops the closed editor so that the next getter access builds a new one.
        /// </summary>
        protected void OnQuestionEditorClosed(object sender, EventArgs args)
        {
            QuestionEditor.Closed -= OnQuestionEditorClosed;
            QuestionEditor = null;
        }

        /// <summary>
        /// Any parse or binding failure, including a missing "question" token, is caught and
        /// logged, so a bad message leaves the editor as it was.
        /// </summary>
        private void _EonController_AddEditQuestion(string json)
        {
            try
            {
                var jsonOp = JObject.Parse(json);

                // The camel-case resolver lets the lower-case JSON names bind to the model's
                // properties.
                var serializer = JsonSerializer.Create(new JsonSerializerSettings { ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver() });

                LorveVio.SharedComponent.Quiz.Models.Question question = null;
                using (var reader = new Newtonsoft.Json.Linq.JTokenReader(jsonOp.SelectToken("question")))
                    question = serializer.Deserialize<LorveVio.SharedComponent.Quiz.Models.Question>(reader);

                var answers = question.Answers;
                // A question with no answers starts with four blank ones, so the editor always has
                // answer slots to fill.
                if (answers.Count == 0)
                {
                    for (int i = 0; i < 4; i++)
                        answers.Add(new LorveVio.SharedComponent.Quiz.Models.Answer());
                }

                QuestionEditor.Owner = _MainView;

                var vm = QuestionEditor.DataContext as LorveVio.SharedComponent.Quiz.ViewModels.QuestionEditor;
                // When the editor holds a question for a different annotation, or none, the
                // current edit is sent back first and then the new question replaces it. A
                // question for the same annotation keeps the editor's current data.
                if (vm.ReadOnlyQuestionDatum.AttachedAnnotation == null || String.Compare(vm.ReadOnlyQuestionDatum.AttachedAnnotation.UUID, question.AttachedAnnotation.UUID) != 0)
                {
                    vm.SendResponse();
                    vm.QuestionDatum = question;
                }
                vm.InitialAttachedAnnotation = question.AttachedAnnotation;

                using (var reader = new Newtonsoft.Json.Linq.JTokenReader(jsonOp.SelectToken("annotations")))
                    vm.AvailableAnnotations = serializer.Deserialize<ObservableCollection<LorveVio.SharedComponent.Quiz.Models.Annotation>>(reader);
                vm.Controller = _EonController;

                // Topmost keeps the editor above the main window and the 3D view while it is
                // reused across requests.
                QuestionEditor.Topmost = true;
                QuestionEditor.Show();
            }
            catch (Exception ex)
            {
                log.Error("Failed to handle Add/Edit Question event!", ex);
            }
        }
       
        #endregion

        public bool IsSceneObjectFocus
        {
            get { return _IsSceneObjectFocus; }
            set { _IsSceneObjectFocus = value; OnPropertyChanged("IsSceneObjectFocus"); }
        }

        /// <summary>
        /// Selection changes are ignored until the simulation has loaded. A null object, or an
        /// unset nullable flag, counts as false.
        /// </summary>
        private void SceneObjectCollection_SceneObjectSelected(AlnoRa.Model.SceneObject sceneObject)
        {
            if (!IsSimulationLoaded) return;

            IsSceneObjectFocus = true;
            
            IsObjectSelected = sceneObject != null && sceneObject.IsSelected.HasValue ? sceneObject.IsSelected.Value : false;
            IsSelectedObjectLocked = sceneObject != null && sceneObject.IsLocked.HasValue ? sceneObject.IsLocked.Value : false;
        }

        private void StartAutoUpdateCheck()
        {
            if (!Properties.Settings.Default.CheckForUpdateStartUp)
                return;

            // Queued on the dispatcher, not called inline, so the update check runs after the
            // current startup work has finished.
            Application.Current.Dispatcher.BeginInvoke(new Action<bool>(autoupdate.ShowCheckForUpdates), true);
        }

        /// <summary>
        /// Runs each time the simulation loads. The first call (bStartUp) does the one-time startup
        /// work, and later calls reopen the previously open file.
        /// </summary>
        private void _EonController_SimulationLoaded()
        {
            _EonController.SendPrimaryScreenSize(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
            if (CreatorUserProfile.Instance.IsCreatorLicenseExpired)
                _EonController.ShowExpired();
            else if (!CreatorUserProfile.Instance.NoWatermarkEnabled())
                _EonController.ShowEvaluation();

            // Either the online profile or the standalone check is enough to report a stereo
            // license. Forcing stereo below requires the online profile only.
            bool stereoenabled = false ;
			// Check for standalone stereo license if online license is not valid
            if (CreatorUserProfile.Instance.StereoEnabled() || AlvavelStandaloneDynLoad.Instance.ValidateStereoLicense())
                stereoenabled = true;
            _EonController.SendEventToEon("HasStereoLicense=" + Convert.ToString(stereoenabled));
                

            if (CreatorUserProfile.Instance.StereoEnabled() && IsStereoSimulation)
            {
                (_EonController as CreatorEonController).ForceStereo();
                _EonController.SetStereoMode((int)CurrentRenderingMode);
                _EonController.EnableStereo(true);
            }

            if (bStartUp)
            {
                // Subscribed only on the first load because bStartUp is cleared at the end of this
                // method, so the handler is not added twice.
                SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);

                IsMyLibraryInFocus = true;

                if (CreatorUserProfile.Instance.IsLicenseCacheExpired)
                {
                    MessageBox.Show(_MainView, "Please login to LorveVio Portal to refresh your license, application will revert to Evaluation mode.");
                }
                if (Properties.Settings.Default.ShowStartupDialog && Globals.IsInternetAvailable("www.youtube.com") && Globals.IsFlashInstalled())
                {
                    new StartupWindow() { Owner = _MainView }.ShowDialog();
                }

                StartAutoUpdateCheck();

                LoadSpaceFromCommandLine();

            }
            else if (!String.IsNullOrEmpty(previousopenfile))
            {
                // The loading window is reused if it already exists, and _EonController_PlanLoaded
                // closes and clears it once the plan is ready.
                if (planloadwindow == null)
                {
                    planloadwindow = new PlanLoadingWindow();
                    planloadwindow.Title = "Downloading Scene...";
                    planloadwindow.Owner = this._MainView;
                    planloadwindow.Closed += new EventHandler(planloadwindow_Closed);
                    planloadwindow.CancelButtonClicked += new PlanLoadingWindow.CancelButtonClickedHandler(planloadwindow_CancelButtonClicked);
                }
                planloadwindow.Show();

                OpenEnvironment(previousopenfile, false, -1);
            }
            _EonController.SendEventToEon("IsQwikiEnabled=False");
            _EonController.SendEventToEon("IsZSpaceHardwarePresent=" + IsZSpaceHardwarePresent.ToString());
            // These flags are set last, so selection events and the plan-lock check stay inactive
            // until every step above has run.
            bStartUp = false;
            IsSimulationLoaded = true;
        }  

        /// <summary>
        /// Resends the primary screen size whenever display settings change, so the controller
        /// keeps the size current after resolution changes.
        /// </summary>
        private void SystemEvents_DisplaySettingsChanged(object sender, EventArgs args)
        {
            _EonController.SendPrimaryScreenSize(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
        }

        private void _EonController_LockPlan(bool value)
        {
            IsLockPlan = value;
        }

        private void _EonController_OnIsShowGridChanged(bool value)
        {
            IsShowGrid = value;
        }

        private void _EonController_OnIsWaitingForObjectLoadedChanged(bool value)
        {
            IsWaitingForObjectLoaded = value;
        }

        /// <summary>
        /// Element 0 is the program path, so only the first real argument is considered. Anything
        /// that is not a local file is logged and ignored.
        /// </summary>
        private void LoadSpaceFromCommandLine()
        {
            String[] commandLineArgs = System.Environment.GetCommandLineArgs();
            if (commandLineArgs.GetLength(0) > 1)
            {
                String sArg = commandLineArgs[1];
                String filepath = null;
                switch (Globals.CheckArgument(sArg))
                {
                    case Globals.LoadProtocol.local_file:
                        // Doubled backslashes are collapsed to single ones. A path that began with
                        // two backslashes loses one in the process, so one is added back. For
                        // example, \\server\dir\a becomes \server\dir\a and then \\server\dir\a
                        // again.
                        filepath = sArg.StartsWith("\\\\") ? "\\" + sArg.Replace("\\\\", "\\") : sArg.Replace("\\\\", "\\");
                        break;
                    default:
                        log.Debug("Unknown parameter passed to creator, ignore command line " + sArg);
                        return;
                }

                StartLoadingWindow();
                OpenEnvironment(filepath, true, -1);
            }

        }

        #region Properties - User Panel

        public bool IsWaitingForObjectLoaded
        {
            get { return _IsWaitingForObjectLoaded; }
            // The controller is told only when the value actually changes, which needs a live
            // controller at that point.
            set
            {
                if (value != _IsWaitingForObjectLoaded)
                {
                    _IsWaitingForObjectLoaded = value;
                    _EonController.SendEventToEon("IsWaitingForObjectLoaded=" + value.ToString());
                    OnPropertyChanged("IsWaitingForObjectLoaded");
                }
            }
        }

        #endregion

        private void SceneObjectCollection_SceneObjectAdded(AlnoRa.Model.SceneObject sceneObject)
        {
            // The lock flag is refreshed first, as for any update, before deciding whether to
            // prompt.
            SceneObjectCollection_SceneObjectUpdated(sceneObject);

            // Only prompt to size if they indicated they wanted to do so and the object is not a smart object.
            if (sceneObject != null && IsWaitingForObjectLoaded && Properties.Settings.Default.ShowScalingDialog && sceneObject.IsSmartObject != true)
            {
                var dialog = new SceneObjectAddedNotification(_EonController as CreatorEonController);
                dialog.DataContext = sceneObject;
                dialog.Topmost = true;
                dialog.Owner = _MainView;
                dialog.Show();
            }

            // With the scaling dialog turned off, the controller is told to stop waiting. This
            // sends the event directly without changing the IsWaitingForObjectLoaded property.
            if (!Properties.Settings.Default.ShowScalingDialog)
                _EonController.SendEventToEon("IsWaitingForObjectLoaded=" + false.ToString());
        }

        private void SceneObjectCollection_SceneObjectUpdated(AlnoRa.Model.SceneObject sceneObject)
        {
            // Only the selected object drives IsSelectedObjectLocked; updates to other objects
            // leave it alone.
            if (sceneObject != null)
            {
                if (sceneObject.IsSelected != null && sceneObject.IsSelected == true)
                {
                    IsSelectedObjectLocked = sceneObject.IsLocked.HasValue && sceneObject.IsLocked.Value;
                }
            }
        }

        /// <summary>
        /// Camera views need a 3D mode. In 2D the user is offered a switch to walk mode, and
        /// declining leaves the mode unchanged.
        /// </summary>
        void _EonController_ViewModeSet(int viewmode)
        {
            if (viewmode == (int)LorveVio.SharedComponent.Controller.LorveVioController.ViewMode.ViewMode2D)
            {
                MessageBoxResult result = MessageBox.Show("Camera Views Supported only in 3D Mode \n Do you want to Switch to 3D Walk mode?", "No Support in 2D Mode", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result == MessageBoxResult.Yes)
                {
                    if (_EonController == null)
                        return;
                    log.Debug("Set Navigation Mode to Walk");
                    _EonController.SetViewMode(LorveVio.SharedComponent.Controller.LorveVioController.ViewMode.ViewMode3DWalk);
                    CurrentNavMode = NavMode.ThreeDWalk;
                }
            }

        }

        /// <summary>
        /// Mirrors the controller's mode into CurrentNavMode. Any unrecognised value is treated as
        /// walk mode.
        /// </summary>
        void _EonController_NavigationModeChanged(int mode)
        {
            switch (mode)
            {
                case (int)LorveVio.SharedComponent.Controller.LorveVioController.ViewMode.ViewMode2D:
                    CurrentNavMode = NavMode.TwoDView;
                    break;
                case (int)LorveVio.SharedComponent.Controller.LorveVioController.ViewMode.ViewMode3D:
                    CurrentNavMode = NavMode.ThreeDOrbit;
                    break;
                case (int)LorveVio.SharedComponent.Controller.LorveVioController.ViewMode.ViewMode3DWalk:
                default:
                    CurrentNavMode = NavMode.ThreeDWalk;
                    break;
            }
        }

        /// <summary>
        /// An item passes the library filter only if its type is enabled for display and its name
        /// or description matches the search text.
        /// </summary>
        private bool ContentFilterCheck(object item)
        {
            var content = item as LocalContentViewModel;
            return ValidateType(content) && ValidateSearchText(content);
        }

        private bool ValidateSearchText(LocalContentViewModel content)
        {
            // The match is a case-insensitive substring test, so an empty search text matches
            // every item.
            if (content.Name.ToLower().Contains(_SearchText.ToLower()) || content.Description.ToLower().Contains(_SearchText.ToLower()))
            {
                return true;
            }

            return false;
        }

        private bool ValidateType(LocalContentViewModel content)
        {
            // Asset bundles, objects and gates are shown under the objects toggle, and spaces and
            // studio sets under the environments toggle. Gate reads the backing field instead of
            // the property. Every other type is always hidden.
            switch (content.Type)
            {
                case ContentType.AssetBundle:
                    if (IsEnableObjectsInView)
                        return true;
                    break;
                case ContentType.EonObject:
                    if (IsEnableObjectsInView)
                        return true;
                    break;
                case ContentType.Space:
                case ContentType.VirtualStudioSet:
                    if (IsEnableEnvironmentsInView)
                        return true;
                    break;
                case ContentType.Gate:
                    if (_IsEnableObjectsInView)
                        return true;
                    break;
                default:
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Without the finished-only filter every download passes. With it, only items whose status
        /// is Finished pass.
        /// </summary>
        private bool DownloadQueueFilterCheck(object item)
        {
            var content = item as EonDownloadContent;

            // only finished downloads pass when the filter is applied
            if (_IsShowDownloadedContentOnly)
            {
                if (content.Status == DownloadingStatus.Finished)
                    return true;
                else
                    return false;
            }

            return true;
        }

        public ObservableCollection<Viewpoint> ViewMakerUserData { get; internal set; }
        /// <summary>
        /// No equality check: every set raises change notifications for the selection and for the
        /// viewpoint command names, so command availability is re-evaluated.
        /// </summary>
        public Viewpoint SelectedViewpoint
        {
            get { return _SelectedViewpoint; }
            set
            {
                _SelectedViewpoint = value;
                OnPropertyChanged("SelectedViewpoint");
                OnPropertyChanged("SaveViewpointCommandCanExecute");
                OnPropertyChanged("LoadViewpointCommandCanExecute");
                OnPropertyChanged("DeleteViewpointCommandCanExecute");
                OnPropertyChanged("RenameViewpointCommand");
            }
        }
        /// <summary>
        /// Replaces the whole list with viewpoints built from the JSON array. The loop walks
        /// sibling tokens and stops at the first one that is not an object, so any later entries
        /// are not added.
        /// </summary>
        private void _EonController_ViewMakerUserDataCollectionUpdated(string jsArray)
        {
            JArray list = JArray.Parse(jsArray);
            if (list != null)
            {
                ViewMakerUserData.Clear();
                for (JObject v = list.First as JObject; v != null; v = v.Next as JObject)
                {
                    var vp = new Viewpoint();
                    vp.FromJson(v);
                    vp.EonController = _EonController;
                    ViewMakerUserData.Add(vp);
                }
            }
        }

        private void _EonController_ViewMakerUserDataUpdated(string jsObject)
        {
            JObject obj = JObject.Parse(jsObject);
            if (obj != null)
            {
                for (int i = 0; i < ViewMakerUserData.Count; i++)
                {
                    var vp = ViewMakerUserData[i];
                    // The id is parsed on each pass and compared with each viewpoint, and only the
                    // first match is replaced. An id that matches nothing leaves the list
                    // unchanged and adds nothing.
                    if (vp != null && vp.Id == new Guid((string)obj["id"]))
                    {
                        var newvp = new Viewpoint();
                        newvp.EonController = _EonController;
                        newvp.FromJson(obj);
                        // The selection is compared by reference before the swap. If the replaced
                        // viewpoint was selected, the new one becomes selected, so the selection
                        // does not point at an object that has left the list.
                        bool same = SelectedViewpoint == vp;
                        // Assigning by index replaces the element in place, keeping its position
                        // in the list.
                        ViewMakerUserData[i] = newvp;
                        if (same)
                            SelectedViewpoint = newvp;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Command objects exposed for binding. The private setters mean only this class can assign
        /// them.
        /// </summary>
        public ICommand StartVideoRecordCommand { get; private set; }
        public ICommand StopVideoRecordCommand { get; private set; }
        public ICommand AdvancedVideoRecordSettingsCommand { get; private set; }
        public ICommand MultiUserTabCommand { get; private set; }
        public ICommand SetObjectViewCommand { get; private set; }
        public ICommand ExplodeObjectCommad { get; private set; }
        public ICommand NewViewpointCommand { get; private set; }
        public ICommand SaveViewpointCommand { get; private set; }
        public ICommand RenameViewpointCommand { get; private set; }
        public ICommand LoadViewpointCommand { get; private set; }
        public ICommand DeleteViewpointCommand { get; private set; }
        public ICommand StereoTabCommand { get; private set; }
        public ICommand VideoTabSelectedCommand { get; private set; }
        public ICommand OpenEonConfigurationCommand { get; private set; }
        public ICommand SwapEyeCommand { get; private set; }
    }
}
