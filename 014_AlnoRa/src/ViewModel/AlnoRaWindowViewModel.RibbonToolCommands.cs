/*
 * Runs the main window's ribbon commands and the switch between run mode and edit mode for the 3D
 * scene shown in an embedded control. Many handlers first mark the 3D control as focused and check
 * that _EonController exists, then pass the action on as a method call or as a "Name=value" string
 * event; edits to the scene set _IsDataDirty. Editing commands used in run mode ask whether to
 * switch to edit mode, and they do so through the IsLockPlan setter. That setter calls LockPlan,
 * which checks the licenses for stereo hardware and can replace the 3D control with a new one
 * started in VR mode. Making a thumbnail takes a fixed order of steps: hide run mode, resize the
 * window, capture once the size changes, and restore when the thumbnail arrives.
 */
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using AxQuavoTro;
using AlnoRa.Controller;
using AlnoRa.Model;
using AlnoRa.Properties;
using AlnoRa.View;
using LorveVio.SharedComponent;
using LorveVio.SharedComponent.Controller;
using LorveVio.SharedComponent.Model;
using LorveVio.SharedComponent.View;
using LorveVio.SharedComponent.ViewModel;
using GongSolutions.Wpf.DragDrop;
using log4net;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Win32;
using System;
using System.Windows;

namespace AlnoRa.ViewModel
{
    partial class AlnoRaWindowViewModel : LorveVioMainWindowViewModel, IDropTarget , IDragSource
    {
        #region Additional Properties

        /// <summary>
        /// True means run mode and false means edit mode, as the title suffix and the edit commands
        /// show. The setter stores the requested value and lets LockPlan confirm or refuse it. It
        /// changes the window only when the result matches the request. Example: requesting true
        /// while a missing license dialog is accepted makes LockPlan return false, so the field
        /// ends false, the window branch is skipped and the title gets no run mode suffix.
        /// </summary>
        public bool IsLockPlan {
            get { return _IsLockPlan; }
            set {
                // Assigning the current value again does nothing, not even a title refresh.
                if (_IsLockPlan != value)
                {
                    _IsLockPlan = value;

                    // LockPlan can override the request: it returns false when a lock is refused
                    // after a license dialog, and it returns false for every unlock.
                    _IsLockPlan = LockPlan(value);

                    // The notification carries the final value, so bindings see a refused lock as
                    // still false.
                    OnPropertyChanged("IsLockPlan");

                    // Only a confirmed change reaches the window adjustments below; a refused lock
                    // changes nothing here except the notification and the title.
                    if (_IsLockPlan == value)
                    {
                        // A lock with either stereo device present only asks the controller for
                        // full size, and it leaves the full screen dialog, the dirty flag and the
                        // object view visibility as they are. An unlock always takes the else
                        // branch.
                        if (value && (IsLeonar3doHardwarePresent || IsZSpaceHardwarePresent))
                        {
                            if (_EonController != null)
                            {
                                _EonController.SetFullSize(1);
                            }
                        }
                        else
                        {
                            GoFullScreenDialog goFullScreenDialog = null;
                            var win = _MainView as AlnoRaWindow;
                            // The confirmation dialog appears only when entering run mode, when it
                            // is not skipped, when the user setting still asks for it and when the
                            // screen is not being recorded.
                            if (!SkipFullscreenDialog && value && Settings.Default.ShowFullScreenConfirmationDialog && !IsScreenRecordMode)
                            {
                                goFullScreenDialog = new GoFullScreenDialog();
                                goFullScreenDialog.Owner = _MainView;
                                goFullScreenDialog.ShowDialog();
                            }
                            // Ticking remember turns the dialog off for later runs and stores the
                            // choice as the default for run mode.
                            if (goFullScreenDialog != null && goFullScreenDialog.IsRememberSettings)
                            {
                                Settings.Default.ShowFullScreenConfirmationDialog = false;
                                Settings.Default.GoFullScreenWhenInRunMode = goFullScreenDialog.IsGoFullScreen;
                                Settings.Default.Save();
                            }
                            if (value)
                            {
                                // A choice made in this dialog wins; without a dialog the stored
                                // default decides.
                                bool isgofullscreen = (goFullScreenDialog != null ? goFullScreenDialog.IsGoFullScreen : Settings.Default.GoFullScreenWhenInRunMode);
                                if (!IsScreenRecordMode)
                                {
                                    // Collapsing the other areas gives the 3D view the whole
                                    // window.
                                    if (isgofullscreen)
                                    {
                                        win.CollapseNonTalmeZoArea();
                                    }
                                }
                            }
                            else
                            {
                                // Leaving run mode restores the other areas and always turns
                                // stereo rendering off.
                                win.ExpanseNonTalmeZoArea();
                                ChangeStereoMode(LorveVio.SharedComponent.ViewModel.StereoMode.Off);
                            }

                            // Entering edit mode marks the data as changed. Entering run mode
                            // keeps the flag, so edits made before it still ask for a save.
                            _IsDataDirty = _IsDataDirty || !_IsLockPlan;

                            // The object view is hidden in run mode and shown in edit mode.
                            SetObjectViewVisibility = (value == true ? Visibility.Collapsed : Visibility.Visible);

                            // Raised here so bindings read IsAddGateEnabled again after the mode
                            // change.
                            OnPropertyChanged("IsAddGateEnabled");
                        }
                    }

                    // Example: with _currentfilename "Plan1" and the plan locked, the title
                    // becomes "Plan1 (Run Mode) - " followed by MainTitle.
                    WindowTitle = _currentfilename + (IsLockPlan ? " (Run Mode)" : "") + " - " + MainTitle;
                }
            }
        }

        /// <summary>
        /// Runs after a control created by LockPlan finishes starting, and reconnects the window to
        /// the new control.
        /// </summary>
        protected void talmeZoControl_OnVRModeStartComplete(object sender, EventArgs e)
        {
            if (talmeZoControl != null)
            {
                // Unsubscribes itself so it fires only for the start it was attached to; LockPlan
                // attaches it again on each restart.
                talmeZoControl.OnStartComplete -= new EventHandler(talmeZoControl_OnVRModeStartComplete);

                // Stereo simulation counts as on whenever the current rendering mode is anything
                // but Off.
                IsStereoSimulation = CurrentRenderingMode != LorveVio.SharedComponent.ViewModel.StereoMode.Off;

                var win = _MainView as AlnoRaWindow;
                // Binds the object list and the detail panel to the scene object collection again
                // after the control was replaced.
                win.SceneObjectView.ItemsSource = SceneObjectCollectionView;
                win.SceneObjectDetailView.Content = SceneObjectCollectionView;

                // Restores the saved eye swap state only for Leonar3do hardware and only when the
                // user profile enables Idesk; the standalone license alone does not trigger it.
                if (IsLeonar3doHardwarePresent && CreatorUserProfile.Instance.IdeskEnabled())
                {
                    _EonController.SwapEye(Settings.Default.SwapEyeState);
                }
            }
        }

        /// <summary>
        /// Applies a lock or an unlock on the 3D side and returns the lock state the caller should
        /// keep. Locking with stereo hardware needs a license, from either the user profile or the
        /// standalone check. When both are missing, a message is shown; if it closes with OK, the
        /// method sets _DelayLockPlan and returns false.
        /// </summary>
        protected bool LockPlan(bool bIsLocked)
        {
            // Hardware flags are refreshed before every check below, so a device plugged in or
            // removed since the last call is taken into account.
            UpdateZSpaceHardwareStatus();
            UpdateLeonar3doHardwareStatus();

            if (bIsLocked && IsZSpaceHardwarePresent)
            {
                // Either the profile flag or the standalone license check is enough; the message
                // appears only when both fail.
                if (!CreatorUserProfile.Instance.IbenchMobileEnabled() &&
                    !Alvavel.Libs.Utilities.AlvavelStandaloneDynLoad.Instance.ValidateIbenchMobileLicense())
                {
                    CustomMessageBox messageBox = new CustomMessageBox();
                    CustomMessageBoxViewModel viewModel = (CustomMessageBoxViewModel)messageBox.DataContext;

                    viewModel.TitleBarCaption = "Ibench Mobile License";
                    viewModel.YesButtonLabel = "OK";
                    viewModel.YesButtonVisibility = Visibility.Visible;
                    // OK is the only button by default; a Login button is added below only for a
                    // user who is not logged in.
                    viewModel.YesButtonCommand = new DelegateCommand<object>(MessageBox_Close);
                    viewModel.NoButtonVisibility = Visibility.Collapsed;
                    viewModel.CancelButtonVisibility = Visibility.Collapsed;
                    viewModel.CheckBoxVisibility = Visibility.Hidden;

                    System.Text.StringBuilder messageText = new System.Text.StringBuilder();
                    messageText.Append("Unable to detect a valid Ibench Mobile license.");
                    messageText.Append(" Please contact our sales or support team to resolve this issue.");

                    if (!IsAuthenticated)
                    {
                        viewModel.NoButtonLabel = "Login";
                        viewModel.NoButtonVisibility = Visibility.Visible;
                        viewModel.NoButtonCommand = new DelegateCommand<object>(MessageBox_Login);

                        messageText.Append("\nIf you activated the license in LorveVio Portal, ");
                        messageText.Append("please login to your LorveVio account.");
                    }

                    viewModel.MessageBoxText = messageText.ToString();

                    bool? result = messageBox.ShowDialog();
                    // Only a true dialog result stops the lock. Any other result falls through to
                    // the next checks, and the plan can still be locked the ordinary way below.
                    if (result != null && result == true)
                    {
                        IsSimulationLoaded = true;


                        // Records that the lock was put off; the unlock branch clears it again.
                        _DelayLockPlan = true;

                        return false;
                    }
                }
            }

            // Same check and message as above, for the Leonar3do device and its Idesk license.
            if (bIsLocked && IsLeonar3doHardwarePresent)
            {
                if (!CreatorUserProfile.Instance.IdeskEnabled() &&
                   !Alvavel.Libs.Utilities.AlvavelStandaloneDynLoad.Instance.ValidateIdeskLicense())
                {
                    CustomMessageBox messageBox = new CustomMessageBox();
                    CustomMessageBoxViewModel viewModel = (CustomMessageBoxViewModel)messageBox.DataContext;

                    viewModel.TitleBarCaption = "Idesk License";
                    viewModel.YesButtonLabel = "OK";
                    viewModel.YesButtonVisibility = Visibility.Visible;
                    viewModel.YesButtonCommand = new DelegateCommand<object>(MessageBox_Close);
                    viewModel.NoButtonVisibility = Visibility.Collapsed;
                    viewModel.CancelButtonVisibility = Visibility.Collapsed;
                    viewModel.CheckBoxVisibility = Visibility.Hidden;

                    System.Text.StringBuilder messageText = new System.Text.StringBuilder();
                    messageText.Append("Unable to detect a valid Idesk license.");
                    messageText.Append(" Please contact our sales or support team to resolve this issue.");

                    if (!IsAuthenticated)
                    {
                        viewModel.NoButtonLabel = "Login";
                        viewModel.NoButtonVisibility = Visibility.Visible;
                        viewModel.NoButtonCommand = new DelegateCommand<object>(MessageBox_Login);

                        messageText.Append("\nIf you activated the license in LorveVio Portal, ");
                        messageText.Append("please login to your LorveVio account.");
                    }

                    viewModel.MessageBoxText = messageText.ToString();

                    bool? result = messageBox.ShowDialog();
                    if (result != null && result == true)
                    {
                        IsSimulationLoaded = true;

                        _DelayLockPlan = true;

                        return false;
                    }
                }
            }

            // The control is restarted when locking with licensed zSpace hardware, or whenever
            // licensed Leonar3do hardware is present. The Leonar3do half does not test bIsLocked,
            // so an unlock on that hardware also restarts the control.
            if ((bIsLocked && IsZSpaceHardwarePresent && (CreatorUserProfile.Instance.IbenchMobileEnabled() ||
                Alvavel.Libs.Utilities.AlvavelStandaloneDynLoad.Instance.ValidateIbenchMobileLicense())) ||
                (IsLeonar3doHardwarePresent && (CreatorUserProfile.Instance.IdeskEnabled() ||
                Alvavel.Libs.Utilities.AlvavelStandaloneDynLoad.Instance.ValidateIdeskLicense())))
            {
                // ReStart EonControl in VR Mode
                var win = _MainView as AlnoRaWindow;
                // The running control is stopped before a new one takes its place as the host
                // window's child.
                StopCurrentTalmeZo(bIsLocked);

                talmeZoControl = new AxQuavoTro.AxControl2();
                win.eonhostwindow.Child = talmeZoControl;
                // The handler is subscribed before InitializeTalmeZo, so it is already in place
                // whenever the start completes.
                talmeZoControl.OnStartComplete += new System.EventHandler(talmeZoControl_OnVRModeStartComplete);
                InitializeTalmeZo(talmeZoControl, this.CurrentRenderingMode);
            }
            else if (bIsLocked)
            {
                    // Without licensed stereo hardware, locking is a plain call to the controller.
                    _EonController.LockPlan();

            }
            else
            {
                // An unlock clears any lock that was put off by a license dialog.
                _DelayLockPlan = false;

                    _EonController.UnlockPlan();
            }

            // Every path that did not stop at a license dialog returns the request unchanged: true
            // for a lock and false for an unlock.
            return bIsLocked;
        }

        #endregion

        #region Ribbon Button Handler

        #region First Toolbar Panel

        /// <summary>
        /// Goes through IsLockPlan so the license checks, the dialog and the window changes all
        /// run.
        /// </summary>
        private void LockPlanCommandExecute(object obj)
        {
            IsTalmeZoInFocus = true;

            IsLockPlan = true;
        }

        private void UnlockPlanCommandExecute(object obj)
        {
            IsTalmeZoInFocus = true;

            IsLockPlan = false;
        }

        #endregion // First Toolbar Panel

        #region Second Toolbar Panel

        private void SetObjectViewCommandExecute(object obj)
        {
            if (_EonController == null) return;

            // bool.TrueString upper-cased sends "SetViewData=TRUE".
            _EonController.SendEventToEon("SetViewData=" + bool.TrueString.ToUpper());
        }

        private void ExplodeObjectCommadExecute(object obj)
        {
            if (_EonController == null) return;

            // Sends the opposite of the button's checked state; for example, an unchecked button
            // sends "ExplodeObject=True".
            _EonController.SendEventToEon("ExplodeObject=" + Convert.ToString(!IsExplodeButtonChecked));
        }

        /// <summary>
        /// Scales the selection down. In run mode it first asks to switch to edit mode, and
        /// answering No cancels the scaling.
        /// </summary>
        private void ScaleDownCommandExecute(object obj)
        {
            if (_EonController == null) return;

            IsTalmeZoInFocus = true;

            if (IsLockPlan)
            {
                if (MessageBoxResult.No == MessageBox.Show("Sorry, you could not scale selected content in 3D Scene when in Run Mode.\nDo you want to switch to Edit Mode and continue with the operation?",
                    "Scale Content in Scene", MessageBoxButton.YesNo, MessageBoxImage.Exclamation))
                {
                    return;
                }

                // The switch goes through the setter, so the unlock, the object view and the dirty
                // flag are handled there as well.
                IsLockPlan = false;
            }

            (_EonController as CreatorEonController).ScaleSelectedObject(0.8);
            // A factor of 0.8 followed by 1.25 gives 1.0, so one press of each button returns the
            // object to its size.
            log.Debug("Scale selected object by 0.80");

            // Marks the scene as changed after the edit.
            _IsDataDirty = true;
        }

        /// <summary>
        /// Scales the selection up, with the same run mode prompt as scaling down.
        /// </summary>
        private void ScaleUpCommandExecute(object obj)
        {
            if (_EonController == null) return;

            IsTalmeZoInFocus = true;

            if (IsLockPlan)
            {
                if (MessageBoxResult.No == MessageBox.Show("Sorry, you could not scale selected content in 3D Scene when in Run Mode.\nDo you want to switch to Edit Mode and continue with the operation?",
                    "Scale Content in Scene", MessageBoxButton.YesNo, MessageBoxImage.Exclamation))
                {
                    return;
                }

                IsLockPlan = false;
            }

            (_EonController as CreatorEonController).ScaleSelectedObject(1.25);

            // A factor of 1.25 turns a 2.0 scale into 2.5.
            log.Debug("Scale selected object by 1.25");
            _IsDataDirty = true;
        }

        /// <summary>
        /// Resets the scale of the selection, with the same run mode prompt as the scale commands.
        /// </summary>
        private void ResetScaleCommandExecute(object obj)
        {
            if (_EonController == null) return;

            IsTalmeZoInFocus = true;

            if (IsLockPlan)
            {
                if (MessageBoxResult.No == MessageBox.Show("Sorry, you could not scale selected content in 3D Scene when in Run Mode.\nDo you want to switch to Edit Mode and continue with the operation?", 
                    "Scale Content in Scene", MessageBoxButton.YesNo, MessageBoxImage.Exclamation))
                {
                    return;
                }

                IsLockPlan = false;
            }

            log.Debug("Reset scaling selected object");

            (_EonController as CreatorEonController).ResetScale();


            _IsDataDirty = true;
        }

        /// <summary>
        /// Levels the selection to the grid; in run mode it asks first, using the move wording.
        /// </summary>
        private void LevelToGridCommandExecute(object obj)
        {
            if (_EonController == null) return;

            IsTalmeZoInFocus = true;

            if (IsLockPlan)
            {
                if (MessageBoxResult.No == MessageBox.Show("Sorry, you could not move selected content in 3D Scene when in Run Mode.\nDo you want to switch to Edit Mode and continue with the operation?",
                    "Move Content in Scene", MessageBoxButton.YesNo, MessageBoxImage.Exclamation))
                {
                    return;
                }

                IsLockPlan = false;
            }

            log.Debug("Level Object To Grid");
            (_EonController as CreatorEonController).LevelObjectToGrid();

            _IsDataDirty = true;
        }

        /// <summary>
        /// Copies the selection; in run mode it asks first, using the add content wording.
        /// </summary>
        private void CloneCommandExecute(object obj)
        {
            if (_EonController == null) return;

            IsTalmeZoInFocus = true;

            if (IsLockPlan)
            {
                if (MessageBoxResult.No == MessageBox.Show("Sorry, you could not clone selected content in 3D Scene when in Run Mode.\nDo you want to switch to Edit Mode and continue with the operation?",
                    "Add Content to Scene", MessageBoxButton.YesNo, MessageBoxImage.Exclamation))
                {
                    return;
                }

                IsLockPlan = false;
            }

            log.Debug("Copy Selected Object");

            (_EonController as CreatorEonController).CopySelectedObject();

            _IsDataDirty = true;
        }

        /// <summary>
        /// Deletes the selection; in run mode it asks first, using the remove content wording.
        /// </summary>
        private void DeleteCommandExecute(object obj)
        {
            if (_EonController == null) return;

            IsTalmeZoInFocus = true;

            if (IsLockPlan)
            {
                if (MessageBoxResult.No == MessageBox.Show("Sorry, you could not remove selected content from 3D Scene when in Run Mode.\nDo you want to switch to Edit Mode and continue with the operation?",
                    "Remove Content From Scene", MessageBoxButton.YesNo, MessageBoxImage.Exclamation))
                {
                    return;
                }

                IsLockPlan = false;
            }

            log.Debug("Delete selected object");

            // The command parameter can be a scene object row. A row whose IsSelected is false is
            // selected before the delete call, and a null IsSelected is left as it is.
            SceneObject so = obj as SceneObject;
            if (so != null)
            {
                if (so.IsSelected==true)
                {
                   //can be selected in scene  but  not selected in table
                }
                else if (so.IsSelected != null)
                {
                       so.IsSelected = true;
                }
            }

            (_EonController as CreatorEonController).DeleteSelectedObject();

            _IsDataDirty = true;
        }

        /// <summary>
        /// Unlike the other edit commands, this one sends its event without checking run mode, and
        /// it still marks the data as changed.
        /// </summary>
        private void ResetPivotToCenterCommandExecute(object obj)
        {
            if (_EonController == null) return;

            IsTalmeZoInFocus = true;

            log.Debug("Reset pivot point of selected content to the center of its bounding box.");

            _EonController.SendEventToEon("ResetPivotPointToCenter");

            _IsDataDirty = true;
        }

        /// <summary>
        /// Raises a change notification on every assignment, even when the value is the same.
        /// </summary>
        public bool EditPivotPointMode
        {
            get
            {
                return _EditPivotPointMode;
            }

            set
            {
                _EditPivotPointMode = value;

                OnPropertyChanged("EditPivotPointMode");
            }
        }


        private void EditPivotPointCommandExecute(object obj)
        {
            if (_EonController == null) return;

            IsTalmeZoInFocus = true;

            // The mode is toggled first, so the event carries the new state: "EditPivotPoint=True"
            // or "EditPivotPoint=False".
            EditPivotPointMode = !EditPivotPointMode;

            _EonController.SendEventToEon("EditPivotPoint=" + EditPivotPointMode.ToString());
        }

        #endregion // Second Toolbar Panel

        #region Third Toolbar Panel
        /// <summary>
        /// Set by the three view mode commands below so the ribbon can show which mode is active;
        /// the setter notifies even when the value is unchanged.
        /// </summary>
        public NavMode CurrentNavMode
        {
            get
            {
                return _CurrentNavMode;
            }
            set
            {
                _CurrentNavMode = value;
                OnPropertyChanged("CurrentNavMode");
            }
        }

        private void ThreeDWalkCommandExecute(object obj)
        {
            if (_EonController == null) return;

            IsTalmeZoInFocus = true;

            log.Debug("Set view mode to 3D Walk mode");

            // The controller is switched first, and the recorded mode follows it.
            _EonController.SetViewMode(LorveVioController.ViewMode.ViewMode3DWalk);

            CurrentNavMode = NavMode.ThreeDWalk;

        }

        private void ThreeDOrbitCommandExecute(object obj)
        {
            if (_EonController == null) return;

            IsTalmeZoInFocus = true;

            log.Debug("Set view mode to 3D Orbit View Mode");

            _EonController.SetViewMode(LorveVioController.ViewMode.ViewMode3D);

            CurrentNavMode = NavMode.ThreeDOrbit;
        }

        private void TwoDModeCommandExecute(object obj)
        {
            if (_EonController == null) return;

            IsTalmeZoInFocus = true;

            log.Debug("Set view mode to 2D View Mode");

            _EonController.SetViewMode(LorveVioController.ViewMode.ViewMode2D);

            CurrentNavMode = NavMode.TwoDView;

        }

        /// <summary>
        /// Floating icons are shown or hidden through a string event with a lower-case "true" or
        /// "false".
        /// </summary>
        public bool IsShowFloatingIcons
        {
            get
            {
                return _IsShowFloatingIcons;
            }
            set
            {
                // An unchanged value returns early, so no event is sent and the data is not marked
                // dirty.
                if (value == _IsShowFloatingIcons) return;

                _IsShowFloatingIcons = value;
                if (_IsShowFloatingIcons)
                {
                    if (_EonController != null)
                    {
                        _EonController.SendEventToEon(
                            "ShowFloatingIcons=" + bool.TrueString.ToLower());
                    }
                }
                else
                {
                    if (_EonController != null)
                    {
                        _EonController.SendEventToEon(
                            "ShowFloatingIcons=" + bool.FalseString.ToLower());
                    }
                }

                // The flag and the dirty mark change even when no controller exists to receive the
                // event.
                _IsDataDirty = true;

                OnPropertyChanged("IsShowFloatingIcons");
            }
        }

        /// <summary>
        /// Same pattern as the floating icons, but it calls grid methods on the controller instead
        /// of sending an event.
        /// </summary>
        public bool IsShowGrid
        {
            get
            {
                return _IsShowGrid;
            }
            set
            {
                if (value == _IsShowGrid) return;

                _IsShowGrid = value;
                if (_IsShowGrid)
                {
                    log.Debug("Show grid");

                    if (_EonController != null)
                    {
                        (_EonController as CreatorEonController).ShowGrid();
                    }

                }
                else
                {
                    log.Debug("Hide grid");
                    if (_EonController != null)
                    {
                        (_EonController as CreatorEonController).HideGrid();
                    }

                }

                _IsDataDirty = true;

                OnPropertyChanged("IsShowGrid");
            }
        }

        private void ShowGridCommandExecute(object obj)
        {
            IsTalmeZoInFocus = true;

            // Toggles through the setter so the controller call and the dirty flag follow.
            IsShowGrid = !IsShowGrid;
        }

        private void ShowFloatingIconsCommandExecute(object obj)
        {
            // Unlike the grid command, this one does not move focus to the 3D view.
            IsShowFloatingIcons = !IsShowFloatingIcons;
        }

        private void ZoomExtentsCommandExecute(object obj)
        {
            if (_EonController == null) return;

            IsTalmeZoInFocus = true;

            _EonController.ZoomExtents();
        }

        private void FullScreenCommandExecute(object obj)
        {
            if (_EonController != null)
            {
                IsTalmeZoInFocus = true;

                // Uses the same full size call as locking with stereo hardware.
                _EonController.SetFullSize(1);
            }
        }

        private void HomeCommandExecute(object obj)
        {
            if (_EonController != null)
            {
                IsTalmeZoInFocus = true;

                _EonController.GotoStartupPos();
            }
        }

        #endregion // Third Toolbar Panel

        #region Fourth Toolbar Panel

        /// <summary>
        /// Saves a PNG capture of the 3D view under a name the user picks.
        /// </summary>
        private void ScreenCaptureCommandExecute(object obj)
        {
            if (_EonController == null) return;

            IsTalmeZoInFocus = true;

            SaveFileDialog sfd = new SaveFileDialog();
            // The counter is post-incremented, so each dialog suggests the next number even when
            // the previous one was cancelled.
            sfd.FileName = "Creator Screen Grab" + _ScreenGrabNo++;
            sfd.DefaultExt = ".png";
            sfd.Filter = "Images (*.png)|*.png";
            // A relative folder name, resolved against the process's current directory.
            sfd.InitialDirectory = "Images";

            bool? dialogresult = sfd.ShowDialog(_MainView);

            if (dialogresult.HasValue && dialogresult.Value)
            {
                string filename = sfd.FileName;
                // Doubled backslashes are collapsed; a UNC prefix loses one backslash in the
                // replace and gets it back. Example: \\server\\share\a.png becomes
                // \server\share\a.png, then \\server\share\a.png.
                string fullpath = filename.StartsWith("\\\\") ? "\\" + filename.Replace("\\\\", "\\") : filename.Replace("\\\\", "\\");
                log.Debug("Save screen grab to " + fullpath);
                // The check is case-sensitive, so a name ending in ".PNG" saves nothing.
                if (fullpath.EndsWith(".png"))
                {
                      _EonController.TakeScreenGab(fullpath);
                }               
            }
        }

        /// <summary>
        /// Starts the thumbnail sequence: hide run mode, resize, and capture when the size changes.
        /// </summary>
        private void CreateThumbnailCommandExecute(object obj)
        {
            IsTalmeZoInFocus = true;

            _EonController.HideRunMode();

            // Removing the handler before adding it leaves a single subscription even if the
            // command runs again before the size event arrives.
            try
            {
                ((AlnoRaWindow)_MainView).TalmeZoSizeChanged -= new AlnoRaWindow.TalmeZoSizeChangedHandler(AlnoRaWindowViewModel_TalmeZoSizeChanged);
            }
            catch
            {
            }
            ((AlnoRaWindow)_MainView).TalmeZoSizeChanged += new AlnoRaWindow.TalmeZoSizeChangedHandler(AlnoRaWindowViewModel_TalmeZoSizeChanged);

            ((AlnoRaWindow)_MainView).ResizeEONWindow();

        }

        /// <summary>
        /// Removes itself so that only the first size change after the command takes a capture.
        /// </summary>
        private void AlnoRaWindowViewModel_TalmeZoSizeChanged()
        {
            ((AlnoRaWindow)_MainView).TalmeZoSizeChanged -= new AlnoRaWindow.TalmeZoSizeChangedHandler(AlnoRaWindowViewModel_TalmeZoSizeChanged);

            // About 2ms delay between the event and render still a frame of the pervious sizeso we wait for a seconds and capture the image
            System.Threading.Thread.Sleep(1000);

            (_EonController as CreatorEonController).TakeScreenGab();
        }

        /// <summary>
        /// Finishes the thumbnail sequence: stores the snapshot URL, shows run mode again and
        /// restores the window.
        /// </summary>
        private void _EonController_ThumbnailCreated()
        {
            CurrentSnapshotURL = _EonController.EOSInformation.CurrentSnapshotURL;

            _EonController.ShowRunMode();

            // RestoreEONWindow is executed when other events are idle: to make sure the thumbnail is taken before restoration
            Application.Current.Dispatcher.BeginInvoke((Action)(((AlnoRaWindow)_MainView).RestoreEONWindow));
        }

        /// <summary>
        /// Tracks whether the app screen is shown; the ribbon command toggles it.
        /// </summary>
        public bool IsThreeDApplcationScreenSelected
        {
            get
            {
                return _IsThreeDApplcationScreenSelected;
            }
            set
            {
                _IsThreeDApplcationScreenSelected = value;

                OnPropertyChanged("IsThreeDApplcationScreenSelected");
            }
        }

        private void ThreeDApplicationCommandExecute(object obj)
        {
            IsTalmeZoInFocus = true;

            // The flag is toggled first, and the new value picks between selecting and hiding the
            // screen.
            IsThreeDApplcationScreenSelected = !IsThreeDApplcationScreenSelected;

            if (_IsThreeDApplcationScreenSelected)
            {
                (_EonController as CreatorEonController).SelectScreen(ScreenSelectMode.AppScreen);
            }
            else
            {
                (_EonController as CreatorEonController).HideScreen(ScreenSelectMode.AppScreen);
            }

        }


        /// <summary>
        /// Tracks whether the presentation screen is shown.
        /// </summary>
        public bool IsPresentationScreenSelected
        {
            get
            {
                return _IsPresentationScreenSelected;
            }
            set
            {
                _IsPresentationScreenSelected = value;
                OnPropertyChanged("IsPresentationScreenSelected");
            }
        }

        private void PresentationScreenCommandExecute(object obj)
        {
            IsTalmeZoInFocus = true;

            IsPresentationScreenSelected = !IsPresentationScreenSelected;
            if (_IsPresentationScreenSelected)
            {
                (_EonController as CreatorEonController).SelectScreen(ScreenSelectMode.PresentationScreen);
            }
            else
            {
                (_EonController as CreatorEonController).HideScreen(ScreenSelectMode.PresentationScreen);
            }
        }

        /// <summary>
        /// Tracks whether the video screen is shown.
        /// </summary>
        public bool IsVideoScreenSelected
        {
            get
            {
                return _IsVideoScreenSelected;
            }
            set
            {
                _IsVideoScreenSelected = value;

                OnPropertyChanged("IsVideoScreenSelected");
            }
        }

        private void VideoScreenCommandExecute(object obj)
        {
            IsTalmeZoInFocus = true;

            IsVideoScreenSelected = !IsVideoScreenSelected;
            if (_IsVideoScreenSelected)
            {
                (_EonController as CreatorEonController).SelectScreen(ScreenSelectMode.VideoScreen);
            }
            else
            {
                (_EonController as CreatorEonController).HideScreen(ScreenSelectMode.VideoScreen);
            }
        }

        /// <summary>
        /// Tracks whether the bounding box is shown.
        /// </summary>
        public bool IsBoundingBoxSelected
        {
            get
            {
                return _IsBoundingBoxSelected;
            }
            set
            {
                _IsBoundingBoxSelected = value;

                OnPropertyChanged("IsBoundingBoxSelected");
            }
        }

        private void BoundingBoxScreenCommandExecute(object obj)
        {
            IsTalmeZoInFocus = true;

            IsBoundingBoxSelected = !IsBoundingBoxSelected;
            if (_IsBoundingBoxSelected)
            {
                (_EonController as CreatorEonController).SelectScreen(ScreenSelectMode.BoundingBox);
            }
            else
            {
                (_EonController as CreatorEonController).HideScreen(ScreenSelectMode.BoundingBox );
            }
        }

        private void HideAllScreensCommandExecute(object obj)
        {
            IsTalmeZoInFocus = true;

            (_EonController as CreatorEonController).SelectScreen(ScreenSelectMode.HideAll);
            // The four flags are cleared directly, without a separate hide call for each screen.
            IsBoundingBoxSelected = false;
            IsThreeDApplcationScreenSelected = false;
            IsPresentationScreenSelected = false;
            IsVideoScreenSelected = false;
        }

        #endregion // Fourth Toolbar Panel

        #endregion //Ribbon Button Handler

        #region Web

        /// <summary>
        /// Creates the web controller for the embedded browser and connects its events to purchase
        /// checks, downloads and re-login.
        /// </summary>
        public void InitializeEXPWebBrowser(System.Windows.Controls.WebBrowser web)
        {
            _webcontrol = new AlnoRa.Controller.EonWebController(web);
            _webcontrol.ContentPurchased += () =>
            {
                CheckForPurchasedContent();
            };
            // My Library gets focus before the download request is checked.
            _webcontrol.DownloadContentRequested += delegate(int contentID)
            {
                IsMyLibraryInFocus = true;

                CheckForDownloadRequest(contentID);
            };
            _webcontrol.DownloadSceneRequested += (contentID) =>
            {
                CheckForDownloadSceneRequest(contentID, false);
            };
            _webcontrol.SessionExpired += () =>
            {
                log.Info("Session Expired. Auto logging in");

                // Without cached credentials there is no way to log in again, so the expiry is
                // only logged.
                if (CachedCredential == null)
                {
                    log.Error("Can not renew login credential");
                    return;
                }

                // Account credentials log in again with a username and password; any other
                // credential is treated as a social account and uses its social ID.
                if (CachedCredential is LorveVioCredential)
                {
                    var cred = (CachedCredential as LorveVioCredential);
                    _webcontrol.NavigateHomePage(cred.Username, cred.Password);
                }
                else // social
                {
                    var cred = (CachedCredential as SocialAccountCredential);
                    _webcontrol.NavigateHomePageSocialNetwork(cred.SocialID);
                }
            };
        }

        #endregion

        #region Update LorveVio Plan Loading

        /// <summary>
        /// Shows a loading window and then opens the requested scene.
        /// </summary>
        private void LoadSceneRequest(ExpScene scene)
        {
            IsTalmeZoInFocus = true;

            try
            { 
              // The loading window is created once and reused, so its Closed and Cancel handlers
              // are attached only once.
              if (planloadwindow == null)
                {
                    planloadwindow = new PlanLoadingWindow();
                    planloadwindow.Title = "Downloading Scene...";
                    planloadwindow.Owner = _MainView;
                    planloadwindow.Closed += planloadwindow_Closed;
                    planloadwindow.CancelButtonClicked += planloadwindow_CancelButtonClicked;
                }
                planloadwindow.Show();
            }
            catch (Exception ex)
            {
                // A failure while showing the window is only logged, and the scene is still opened
                // below.
                log.Debug("Error loading plan window load notification " + ex);
            }
            OpenEnvironment(scene.ScenePath, false, scene.ID);
        }

        private void planloadwindow_Closed(object sender, EventArgs args)
        {
            // Returns focus to the main window and the 3D view once the loading window closes.
            _MainView.Focus();
            IsTalmeZoInFocus = true;
        }
        
        private void planloadwindow_CancelButtonClicked(object sender, ExecuteRoutedEventArgs e)
        {
            IsTalmeZoInFocus = true;

            // Cancelling the loading window asks the 3D side to stop loading the plan.
            _EonController.SendEventToEon("CancelLoadPlan");
        }

        #endregion

    }
}
