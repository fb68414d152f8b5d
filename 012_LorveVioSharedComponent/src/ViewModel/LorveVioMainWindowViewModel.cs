/*
 * Shared base for the programs' main window view models, holding the engine controller and the
 * state the main window binds to. The controller comes in through InitializeController. The
 * protected _EonController_ handlers, which are not subscribed in this class, turn engine notices
 * into bindable properties, push left scenes onto the travel history, and show media pages in one
 * reusable browser window. The methods that use the controller check it for null first, so they do
 * nothing before a controller is given or after OnProcessExit releases it.
 */
using System;
using System.Management;
using System.Windows;
using System.Windows.Controls;
using Alvavel.Libs.Utilities;
using LorveVio.SharedComponent.Controller;
using LorveVio.SharedComponent.Model;
using LorveVio.SharedComponent.Model.Media;
using LorveVio.SharedComponent.View;
using log4net;

namespace LorveVio.SharedComponent.ViewModel
{
    /// <summary>
    /// Base of the programs' main window view models: the engine controller, the rendering
    /// (stereo) state, the display hardware, the scene travel history and the read-only media
    /// windows the engine asks for.
    /// </summary>
    public abstract class LorveVioMainWindowViewModel : LorveVioViewModelBase
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        protected LorveVioController _EonController;
        protected Window _MainView;
        protected WebBrowser _HiddenBrowser;
        /// <summary>
        /// Scenes left through gates, filled by _EonController_GateTravelRequest and read by
        /// ShowExperienceJournal.
        /// </summary>
        protected ExpSceneStack _SceneTravelHistory = new ExpSceneStack();
        /// <summary>
        /// Starts at NONE, the engine's unset value, until the engine reports stereo on or off.
        /// </summary>
        protected StereoMode _CurrentRenderingMode = StereoMode.NONE;
        protected bool _IsInQuizSessionMode;

        private BrowserWindow _MediaBrowserWindow;
        private bool _IsAuthenticated;
        private bool _ExpJournalEnabled;
        private bool _IsIcubeModeActivated;
        private bool _IsZSpaceHardwarePresent;
        private bool _IsLeonar3doHardwarePresent;
        private bool _IsEyeSwapped;
        private bool _IsStereoOptimizerDisplayed;

        #region Initialization
        protected virtual void InitializeEx()
        {
        }

        protected virtual void InitializeCommands()
        {
        }

        protected void InitializeController(LorveVioController controller)
        {
            // A null controller is stored as is; the later null checks then make the
            // controller-driven methods do nothing.
            _EonController = controller;
            if (_EonController != null)
                _EonController.StartQuizSession += (value) => IsInQuizSessionMode = value;
        }

        public void InitializeHiddenBrowser(WebBrowser browser)
        {
            _HiddenBrowser = browser;
        }
        #endregion

        #region Properties
        public bool IsAuthenticated
        {
            get { return _IsAuthenticated; }
            set { _IsAuthenticated = value; OnPropertyChanged("IsAuthenticated"); }
        }

        public bool ExpJournalEnabled
        {
            get { return _ExpJournalEnabled; }
            set { _ExpJournalEnabled = value; OnPropertyChanged("ExpJournalEnabled"); }
        }

        public StereoMode CurrentRenderingMode
        {
            get { return _CurrentRenderingMode; }
            set { _CurrentRenderingMode = value; OnPropertyChanged("CurrentRenderingMode"); }
        }

        /// <summary>
        /// The user's own engine stereo setting, kept while a program runs the engine in another
        /// mode and written back afterwards.
        /// </summary>
        public int UserStereoMode { get; set; }

        public bool IsIcubeModeActivated
        {
            get { return _IsIcubeModeActivated; }
            set { _IsIcubeModeActivated = value; OnPropertyChanged("IsIcubeModeActivated"); }
        }

        public bool IsZSpaceHardwarePresent
        {
            get { return _IsZSpaceHardwarePresent; }
            set { _IsZSpaceHardwarePresent = value; OnPropertyChanged("IsZSpaceHardwarePresent"); }
        }

        public bool IsLeonar3doHardwarePresent
        {
            get { return _IsLeonar3doHardwarePresent; }
            set { _IsLeonar3doHardwarePresent = value; OnPropertyChanged("IsLeonar3doHardwarePresent"); }
        }

        public bool IsEyeSwapped
        {
            get { return _IsEyeSwapped; }
            set { _IsEyeSwapped = value; OnPropertyChanged("IsEyeSwapped"); }
        }

        public bool IsStereoOptimizerDisplayed
        {
            get { return _IsStereoOptimizerDisplayed; }
            set { _IsStereoOptimizerDisplayed = value; OnPropertyChanged("IsStereoOptimizerDisplayed"); }
        }

        public virtual bool IsInQuizSessionMode
        {
            get { return _IsInQuizSessionMode; }
            set { _IsInQuizSessionMode = value; OnPropertyChanged("IsInQuizSessionMode"); }
        }
        #endregion

        #region Hardware
        public virtual void UpdateZSpaceHardwareStatus()
        {
            IsZSpaceHardwarePresent = IsDevicePresent("zSpace");
        }

        public virtual void UpdateLeonar3doHardwareStatus()
        {
            IsLeonar3doHardwarePresent = IsDevicePresent("Leonar3Do");
        }

        /// <summary>
        /// True when a plug-and-play device whose name contains the given text is connected.
        /// </summary>
        private static bool IsDevicePresent(string name)
        {
            try
            {
                // WQL LIKE with % on both sides matches the text anywhere in the device name, so
                // IsDevicePresent("zSpace") is true for any PnP entity whose Name contains zSpace.
                using (var searcher = new ManagementObjectSearcher("SELECT Name FROM Win32_PnPEntity WHERE Name LIKE '%" + name + "%'"))
                using (var devices = searcher.Get())
                {
                    return devices.Count > 0;
                }
            }
            catch (Exception ex)
            {
                // Any failure of the WMI query is logged and read as the device being absent, so
                // the Update methods set false rather than throw.
                log.Error("Unable to look for " + name + " hardware", ex);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// Hands the cached activation code to the licensing library with the key; the key comes
        /// back empty when the library refuses the code.
        /// </summary>
        public static void SetActivationCode(string activationCode, ref byte[] activationKey)
        {
            // A null key is passed as a zero-length array, so the library always gets an array and
            // a matching length.
            byte[] key = activationKey ?? new byte[0];
            int ret = AlvavelStandaloneDynLoad.Instance.SetActivationCode(activationCode, key, key.Length);
            // Through ref the caller's variable is replaced; on OK it holds the same array that
            // was handed to the library.
            activationKey = ret == (int)AlvavelStandaloneDynLoad.ESetActivationCode.OK ? key : new byte[0];
        }

        protected void OpenEonConfigurationCommandExecute(object obj)
        {
            if (_EonController == null)
                return;
            // The stereo dialog gets the controller both in its constructor and in
            // showStereoDialog. Its owner is the main window, so it stays in front of that window
            // and closes with it.
            StereoSettings settings = new StereoSettings(_EonController);
            settings.Owner = _MainView;
            settings.showStereoDialog(_EonController);
        }

        #region Travel journal
        /// <summary>
        /// The engine asks to travel through a gate: the scene being left goes on the travel
        /// history so the journal can lead back to it.
        /// </summary>
        protected virtual bool _EonController_GateTravelRequest(string json)
        {
            if (_EonController == null)
                return false;
            ExpScene current = new ExpScene();
            current.ScenePath = _EonController.CurrentEnvironmentPath;
            // The name prefers the scene metadata and otherwise falls back to the file name
            // without its extension, so a path ending in \Lab.scene with no metadata name gives
            // Lab. Both may stay empty when there is no path.
            if (_EonController.EOSInformation != null && _EonController.EOSInformation.SceneMetadata != null)
                current.SceneName = _EonController.EOSInformation.SceneMetadata.Name;
            if (string.IsNullOrEmpty(current.SceneName) && !string.IsNullOrEmpty(current.ScenePath))
                current.SceneName = System.IO.Path.GetFileNameWithoutExtension(current.ScenePath);
            _SceneTravelHistory.Push(current);
            // Turned on with the first push and never turned off in this class.
            ExpJournalEnabled = true;
            // True is returned whenever a controller exists, and false only when it has been
            // released or never set.
            return true;
        }

        public ExpTravelJournal ShowExperienceJournal()
        {
            // With an empty history no window is made and null comes back, so callers must allow
            // for null.
            if (_SceneTravelHistory.Count == 0)
                return null;
            ExpTravelJournal journal = new ExpTravelJournal();
            // The window is passed to its view model so that picking a scene can close it; the
            // view model copies the history at this moment.
            journal.DataContext = new ExpTravelJournalViewModel(journal, _SceneTravelHistory);
            journal.Owner = _MainView;
            // Show, not ShowDialog, so the journal is modeless and this returns while it is still
            // open.
            journal.Show();
            return journal;
        }
        #endregion

        #region Engine handlers
        protected void _EonController_StereoOn(bool isStereoModeOn)
        {
            // Off always gives NONSTEREO. On only moves NONSTEREO or NONE to STEREO; a mode
            // already set, such as STEREO_ABOVEBELOW, is kept, so switching stereo on does not
            // undo the chosen layout.
            if (!isStereoModeOn)
                CurrentRenderingMode = StereoMode.NONSTEREO;
            else if (CurrentRenderingMode == StereoMode.NONSTEREO || CurrentRenderingMode == StereoMode.NONE)
                CurrentRenderingMode = StereoMode.STEREO;
        }

        protected void _EonController_StereoSwapEyesChanged(bool stereoSwapEyesValue)
        {
            IsEyeSwapped = stereoSwapEyesValue;
        }

        protected void _EonController_StereoOptimizerVisible(bool bVisible)
        {
            IsStereoOptimizerDisplayed = bVisible;
        }

        protected void _EonController_LoadReadOnlyHyperlink(EONHyperlink request)
        {
            ShowMediaBrowser(request.Path);
        }

        protected void _EonController_LoadReadOnlyYoutube(EONYoutube request)
        {
            // Source is preferred and Path is used only when Source is null; an empty Source is
            // passed on and then dropped by ShowMediaBrowser's blank check.
            ShowMediaBrowser(request.Source ?? request.Path);
        }

        protected void _EonController_LoadReadOnlyWiki(EONWiki request)
        {
            ShowMediaBrowser(request.Path);
        }

        protected void _EonController_LoadReadOnlyQWiki(EONQWiki request)
        {
            ShowMediaBrowser(request.Path);
        }

        protected void _EonController_StopQWiki()
        {
            // With no media window open there is nothing to stop; otherwise the Closed handler set
            // in ShowMediaBrowser clears the field.
            if (_MediaBrowserWindow != null)
                _MediaBrowserWindow.Close();
        }

        /// <summary>
        /// Shows the page of a media item attached to a scene object in one browser window.
        /// </summary>
        private void ShowMediaBrowser(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return;
            // Invoke runs the body on the application's dispatcher thread and waits for it, so the
            // window is created and used on that thread whichever thread the engine event arrives
            // on.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                // Only one media window exists at a time: a later request reuses it and just
                // changes its URL.
                if (_MediaBrowserWindow == null)
                {
                    _MediaBrowserWindow = new BrowserWindow();
                    BrowserWindowViewModel vm = new BrowserWindowViewModel(_MediaBrowserWindow);
                    // The null check covers a close request that arrives after the window has
                    // already closed and the field was cleared.
                    vm.RequestClose += () => { if (_MediaBrowserWindow != null) _MediaBrowserWindow.Close(); };
                    _MediaBrowserWindow.DataContext = vm;
                    _MediaBrowserWindow.Owner = _MainView;
                    // Clearing the field on Closed is what lets the next request build a new
                    // window, since a closed WPF window cannot be shown again.
                    _MediaBrowserWindow.Closed += (sender, e) => _MediaBrowserWindow = null;
                    vm.URLString = url;
                    vm.Initilize();
                }
                else
                {
                    ((BrowserWindowViewModel)_MediaBrowserWindow.DataContext).URLString = url;
                }
                _MediaBrowserWindow.Show();
                // Show alone does not bring a window that is already open to the front, so
                // Activate follows.
                _MediaBrowserWindow.Activate();
            }));
        }
        #endregion

        /// <summary>
        /// Called when the process exits: releases the engine controller.
        /// </summary>
        public virtual void OnProcessExit(object sender, EventArgs e)
        {
            if (_EonController != null)
            {
                // Releasing the controller and clearing the field makes a second call do nothing
                // and turns the null-guarded methods into no-ops afterwards.
                _EonController.Dispose();
                _EonController = null;
            }
        }
    }
}
