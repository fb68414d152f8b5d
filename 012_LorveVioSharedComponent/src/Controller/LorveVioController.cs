/*
 * Connects the host application with an embedded 3D viewer control. Outgoing commands are built as
 * "Name=value" strings and passed to the inherited event sender. Incoming viewer messages are
 * parsed in ProcessOutEvent and raised as typed .NET events. Many outgoing commands are dropped
 * until the viewer reports Loaded, which sets _IsSimulationLoaded. OpenPlan resets the scene
 * information on the dispatcher thread, parses a .eos file into it and checks its content version
 * against the running assembly. It then passes the scene source to a lazily created content
 * loader, which the viewer's ContentLoadCompleted message finalizes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using AxQuavoTro;
using LorveVio.SharedComponent.Model;
using System.Windows;
using Alvavel.Libs.SceneFileManager;
using LorveVio.SharedComponent.View;
using LorveVio.Control.ContentRepository.Models;
using LorveVio.SharedComponent.Model.Media;
using System.Threading;

namespace LorveVio.SharedComponent.Controller
{
    /// <summary>
    /// The members _EonEventSender, _TalmeZoControl and log are not declared in this class, so they
    /// come from EonController. Every method here reaches the viewer through one of the first two.
    /// </summary>
    public class LorveVioController : EonController
    {
        #region Constant commands
        /// <summary>
        /// The three edition commands are appended after a '#' to an ApplicationId prefix by the
        /// Send…ModeCommand methods, not sent on their own.
        /// </summary>
        private const string TRIALMODECOMMAND = "Trial=1";
        private const string STANDARDMODECOMMAND = "Standard=1";
        private const string PROFESSIONALMODECOMMAND = "Professional=1";
	    /// <summary>
	    /// Prefixes ending in '=' get a value appended at the call site. The others are sent
	    /// exactly as written.
	    /// </summary>
	    private const string SetViewModePrefix = "ViewMode=";
        private const string GotoStartupPosPrefix = "GotoStartupPosition=1";
        private const string SwapEyePrefix = "SwapEye=";
        private const string ShowStereoOptimizerPrefix = "ShowStereoOptimizer=";
        private const string ShowFarClipSettingPrefix = "ShowFarClipSetting=";
        private const string EnableStereoPrefix = "EnableStereo=1";
        private const string SetZeroParallaxPrefix = "SetZeroParallax=1";
        private const string SetStereoOnOffPrefix = "SetStereoOnOff=1";
        private const string LockPlanPrefix = "LockPlan=";
        private const string HideRunModeButtonPrefix = "HideRunModeButton";
        private const string LoadCameraViewPrefix = "CameraViewLoad=";
        private const string HideEvaluationPrefix = "HideEvaluation";
        private const string ShowRunModePrefix = "ShowRunModeButton";
        private const string ShowEvaluationPrefix = "ShowEvaluation";
        private const string HideExpiredLicensePrefix = "HideExpiredLicenseMessage";
        private const string ShowExpiredLicensePrefix = "ShowExpiredLicenseMessage";
        private const string CancelQWikiRequestPrefix = "CancelQwikiRequest=";
        private const string SetStereoModePrefix = "StereoMode=";
        private const string OpenFilePrefix = "FileOpen=";
        #endregion
        #region Members
        #region Private Properties
        /// <summary>
        /// Created on the first successful .eos load in OpenPlan and reused for every later plan.
        /// Until then a ContentLoadCompleted message does nothing.
        /// </summary>
        private EonContentLoader _ContentLoader;
        /// <summary>
        /// Set to true only by an incoming Loaded message, and nothing in this class sets it back
        /// to false. It is the gate checked by most outgoing commands and by OpenPlan.
        /// </summary>
        protected bool _IsSimulationLoaded = false;
        #endregion
        #region Private Variables
        /// <summary>
        /// Replaced with a fresh instance by the constructor and by every CleanUp. EoSFile.Load in
        /// OpenPlan fills it, so readers of EOSInformation see the most recent plan's data.
        /// </summary>
        private EoSInformation _EOSInformation;
        /// <summary>
        /// Holds the last PlanLoaded value from the viewer, which bool.Parse reads. "True" or
        /// "false" in any letter case is accepted, while "1" throws FormatException.
        /// </summary>
        private bool _IsPlanLoaded = false;
        /// <summary>
        /// Static, so the counter is shared by all controller instances in the process.
        /// </summary>
        private static ulong WorkingDirectoryID = 0;
        #endregion
        #region Public Variables
        /// <summary>
        /// OpenPlan sets it to the plan path only for .eos files, and CleanUp clears it to an empty
        /// string before each open.
        /// </summary>
        public string CurrentEnvironmentPath
        {
            get;
            set;
        }
        #endregion
        #endregion//members

        #region Event Declaration
        public delegate void ViewModeSetHandler(int viewmode);
        public event ViewModeSetHandler ViewModeSet;
        public delegate void SimulationLoadedHandler();
        public event SimulationLoadedHandler SimulationLoaded;
        public delegate void PlanLoadedHandler();
        public event PlanLoadedHandler PlanLoaded;
        public delegate void LicenseStereoCheckHandler(bool bExist);
        public event LicenseStereoCheckHandler LicenseStereoCheck;
        public delegate void ViewMakerUserDataUpdatedHandler(string jsObject);
        public event ViewMakerUserDataUpdatedHandler ViewMakerUserDataUpdated;
        public delegate void ViewMakerUserDataCollectionUpdatedHandler(string jsArray);
        public event ViewMakerUserDataCollectionUpdatedHandler ViewMakerUserDataCollectionUpdated;
        public delegate void LoadReadOnlyHyperlinkHandler(EONHyperlink request);
        public event LoadReadOnlyHyperlinkHandler LoadReadOnlyHyperlink;
        public delegate void LoadReadOnlyYoutubeHandler(EONYoutube request);
        public event LoadReadOnlyYoutubeHandler LoadReadOnlyYoutube;
        public delegate void LoadReadOnlyWikiHandler(EONWiki request);
        public event LoadReadOnlyWikiHandler LoadReadOnlyWiki;
        public delegate void StopQWikiHandler();
        public event StopQWikiHandler StopQWiki;
        public delegate void LoadReadOnlyQWikiHandler(EONQWiki request);
        public event LoadReadOnlyQWikiHandler LoadReadOnlyQWiki;
        /// <summary>
        /// This is the only handler that returns a value, and ProcessOutEvent discards it.
        /// </summary>
        public delegate bool GateTravelRequestHandler(String json);
        public event GateTravelRequestHandler GateTravelRequest;
        public delegate void ClippingChangerVisibleHandler(bool bVisible);
        public event ClippingChangerVisibleHandler ClippingChangerVisible;
        public delegate void SelectedObjectRequiredHandler();
        public event SelectedObjectRequiredHandler SelectedObjectRequired;
        public delegate void StereoOnHandler(bool isStereoModeOn);
        public event StereoOnHandler StereoOn;
        public delegate void StereoSwapEyesHandler(bool stereoSwapEyesValue);
        public event StereoSwapEyesHandler StereoSwapEyesChanged;
        public delegate void StereoOptimizerVisibleHandler(bool bVisible);
        public event StereoOptimizerVisibleHandler StereoOptimizerVisible;
        public delegate void StartQuizSessionHandler(bool value);
        public event StartQuizSessionHandler StartQuizSession;
        public delegate void NavigationmodeHandler(int mode);
        public event NavigationmodeHandler NavigationModeChanged;
        public delegate void ExplorerActiveHandler(bool bActivated);
        public event ExplorerActiveHandler ExplorerActiveChanged;
        public delegate void CloseApplicationRequestedHandler();
        public event CloseApplicationRequestedHandler CloseApplicationRequested;
        public delegate void TalmeZoEventHandler(String ev);
        public event TalmeZoEventHandler OnTalmeZoEvent;
        #endregion//Event declaration

        #region Enums
        public enum ViewMode
        {
		    ViewMode2D = 1,
            ViewMode3D = 2,
            ViewMode3DWalk = 3
        }

        /// <summary>
        /// Navigation mode reported by the engine's NavigationMode event (same values as the 3D
        /// view modes).
        /// </summary>
        public enum NavigationMode
        {
            MODE_ORBIT = ViewMode.ViewMode3D,
            MODE_WALK = ViewMode.ViewMode3DWalk
        }
        #endregion
		
        #region Public Properties
        public ViewMode CurrentViewMode
        {
            get { return _CurrentViewMode; }
        }
        #endregion
        #region Private Variables
        /// <summary>
        /// Starts as walk mode and changes only through SetViewMode. An incoming ViewMode message
        /// raises ViewModeSet without touching this field.
        /// </summary>
        private ViewMode _CurrentViewMode = ViewMode.ViewMode3DWalk;
        #endregion
        #region Public Methods
        /// <summary>
        /// This method set the current view mode as requested new view mode.
        /// </summary>
        /// <param name="mode">The ViewMode enumeration value</param>
        public void SetViewMode(ViewMode mode)
        {
            // When no simulation is loaded, both the field update and the command are skipped, so
            // CurrentViewMode keeps its old value.
            if (_IsSimulationLoaded)
            {
                _CurrentViewMode = mode;
                // The enum's number is sent, not its name, so ViewMode3D becomes "ViewMode=2".
                SendEventToEon(SetViewModePrefix + (int) mode);
            }
        }

        /// <summary>
        /// Values -1, 0, 1, 2, 3 and 5 pass through unchanged. Any other value, such as 4, leaves
        /// the default of -1, so SetStereoMode(4) sends "StereoMode=-1".
        /// </summary>
        public void SetStereoMode(int mode)
        {
	        int eon3modeValue = -1; 	// None
	        switch (mode)
	        {
	            case -1:
	                eon3modeValue = -1;
	                break;
	            case 0:
	                eon3modeValue = 0; 		// None = 0	
	                break;
	            case 1: 
	                eon3modeValue = 1; 		// Interlaced	
	                break;
	            case 2:	
	                eon3modeValue = 2; 		// Anaglyph	
	                break;
	            case 3:	
	                eon3modeValue = 3; 		// Synced Shutterglasses
	                break;
	            case 5:
	                eon3modeValue = 5; 		// Single Window
	                break;
	        }
            // The mapping runs even when nothing is loaded, but the command is only sent once a
            // simulation is loaded.
            if (_IsSimulationLoaded)
            {
                SendEventToEon(SetStereoModePrefix + eon3modeValue);
            }
        }
        public EoSInformation EOSInformation
        {
            get
            {
                return _EOSInformation;
            }
        }
        public bool IsPlanLoaded
        {
            get
            {
                return _IsPlanLoaded;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The control is passed by reference to the base class, which keeps it. A fresh
        /// scene-information object is created at once, so EOSInformation is never null after
        /// construction.
        /// </summary>
        public LorveVioController(ref AxControl2 talmezo)
            : base(ref talmezo)
        {
            _EOSInformation = new EoSInformation(GenerateNewCreatorWorkingDirectory());
            log.Debug("Start LorveVio Controller");
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Every command in the class goes through the same sender. This wrapper is the only one
        /// that quietly skips sending when the sender is null.
        /// </summary>
        public void SendEventToEon(string eventValueStr)
        {
            if (_EonEventSender != null)
                _EonEventSender.SendEventToEon(eventValueStr);
        }
        #endregion

        /// <summary>
        /// Dispatches one viewer message of the form "Name=payload" to the matching host event.
        /// Names are compared case-insensitively except for ClippingChangerVisible, StereoOn,
        /// NoObjectSelectedException and StereoOptimizerVisible, which need an exact match and a
        /// subscriber; otherwise they fall through to OnTalmeZoEvent. A name with no '=' leaves tokens
        /// with one entry, so any branch that reads tokens[1] would then throw
        /// IndexOutOfRangeException. Parse failures are not caught here and propagate to the
        /// caller.
        /// </summary>
        public override void ProcessOutEvent(string _values)
        {
            if (string.IsNullOrWhiteSpace(_values))
            {
                return;
            }
            // The split breaks on every '=', so tokens[0] is the message name and the later pieces
            // may be fragments of the payload.
            string[] tokens = _values.Split(new char[] { '=' });
            if (tokens.Length > 1)
            {
                try
                {
                    // This rebuilds the payload as everything after the first '='. For example,
                    // "GateTravelRequest={\"q\":\"a=b\"}" splits into three pieces, but tokens[1]
                    // becomes {"q":"a=b"} intact.
                    tokens[1] = _values.Substring(_values.IndexOf("=") + 1);
                }
                catch
                {
                    tokens[1] = _values.Split(new char[] { '=' })[1];
                }
            }
            // Each branch below tests the name in order, and only the first match runs.
            if (string.Compare(tokens[0], "ViewMode", true) == 0)
            {
                int viewmode = int.Parse(tokens[1]);
                if (ViewModeSet != null)
                    ViewModeSet(viewmode);
            }
            else if (string.Compare(tokens[0], "Loaded", true) == 0)
            {
                // This flag lets most outgoing commands through from now on.
                _IsSimulationLoaded = true;
                log.Debug("AlnoRa Simulation is loaded successfully");
                if (SimulationLoaded != null)
                {
                    SimulationLoaded();
                }
            }
            else if (string.Compare(tokens[0], "ContentLoadCompleted", true) == 0)
            {
                // A completion message with no loader yet is ignored rather than failing.
                if (_ContentLoader != null)
                    _ContentLoader.FinalizeLoadScene();
            }
            else if (string.Compare(tokens[0], "LicenseCheckStereoSuccess", true) == 0)
            {
                log.Debug("Valid stereo license found");
                if (LicenseStereoCheck != null)
                {
                    LicenseStereoCheck(true);
                }
            }
            else if (string.Compare(tokens[0], "IsFullscreen", true) == 0)
            {
                // The value parsed from the viewer goes straight to SetFullSize, which changes the
                // control's full-size state only if a simulation is loaded.
                SetFullSize(int.Parse(tokens[1]));
            }
            else if (string.Compare(tokens[0], "PlanLoaded", true) == 0)
            {
                _IsPlanLoaded = bool.Parse(tokens[1]);
                // PlanLoaded subscribers are raised only for true. A false value updates
                // IsPlanLoaded silently.
                if (_IsPlanLoaded)
                {
                    if (PlanLoaded != null)
                    {
                        PlanLoaded();
                    }
                }
            }
            else if (tokens[0].Equals("ClippingChangerVisible") && ClippingChangerVisible != null)
            {
                int bVisible = int.Parse(tokens[1]);
                // Only exactly 1 means visible, so 0, 2 or -1 all report false.
                if (bVisible == 1)
                    ClippingChangerVisible(true);
                else
                    ClippingChangerVisible(false);
            }
            else if (tokens[0].Equals("StereoOn") && StereoOn != null)
            {
                int stereoOn = int.Parse(tokens[1]);
                if (stereoOn == 1)
                    StereoOn(true);
                else
                    StereoOn(false);
            }
            else if (tokens[0].Equals("NoObjectSelectedException") && SelectedObjectRequired != null)
            {
                SelectedObjectRequired();
            }
            else if (string.Compare(tokens[0], "StereoSwapEyes", true) == 0)
            {
                if (StereoSwapEyesChanged != null)
                {
                    // Convert.ToBoolean on a string accepts only "true" or "false" in any case. A
                    // value such as "1" throws FormatException.
                    StereoSwapEyesChanged(Convert.ToBoolean(tokens[1]));
                }
            }
            else if (tokens[0].Equals("StereoOptimizerVisible") && StereoOptimizerVisible != null)
            {
                int bVisible = int.Parse(tokens[1]);
                if (bVisible == 1)
                    StereoOptimizerVisible(true);
                else
                    StereoOptimizerVisible(false);
            }
            else if (string.Compare(tokens[0], "ViewMakerUserDataUpdated", true) == 0)
            {
                // The payload is forwarded as raw text, and no JSON parsing happens here.
                if (ViewMakerUserDataUpdated != null)
                    ViewMakerUserDataUpdated(tokens[1]);
            }
            else if (string.Compare(tokens[0], "ViewMakerUserDataCollectionUpdated", true) == 0)
            {
                if (ViewMakerUserDataCollectionUpdated != null)
                    ViewMakerUserDataCollectionUpdated(tokens[1]);
            }
            else if (string.Compare(tokens[0], "LoadReadOnlyWiki", true) == 0)
            {
                // The four LoadReadOnly branches build a request object from the raw payload
                // before raising the event, so a payload those constructors cannot handle surfaces
                // here.
                if (LoadReadOnlyWiki != null)
                    LoadReadOnlyWiki(new EONWiki(tokens[1]));
            }
            else if (string.Compare(tokens[0], "LoadReadOnlyHyperlink", true) == 0)
            {
                if (LoadReadOnlyHyperlink != null)
                    LoadReadOnlyHyperlink(new EONHyperlink(tokens[1]));
            }
            else if (string.Compare(tokens[0], "LoadReadOnlyYoutube", true) == 0)
            {
                if (LoadReadOnlyYoutube != null)
                    LoadReadOnlyYoutube(new EONYoutube(tokens[1]));
            }
            else if (string.Compare(tokens[0], "LoadReadOnlyQwiki", true) == 0)
            {
                if (LoadReadOnlyQWiki != null)
                    LoadReadOnlyQWiki(new EONQWiki(tokens[1]));
            }
            else if (string.Compare(tokens[0], "GateTravelRequest", true) == 0)
            {
                if (GateTravelRequest != null)
                    GateTravelRequest(tokens[1]);
            }
            else if (string.Compare(tokens[0], "StopQwiki", true) == 0)
            {
                if (StopQWiki != null)
                    StopQWiki();
            }
            else if (string.Compare(tokens[0], "IsInQuizSessionMode", true) == 0)
            {
                if (StartQuizSession != null)
                {
                    StartQuizSession(Convert.ToBoolean(tokens[1]));
                }
            }
            else if (string.Compare(tokens[0], "NavigationMode", true) == 0)
            {
                if (NavigationModeChanged != null)
                {
                    // Convert.ToInt32 throws FormatException on non-numeric text. The number is
                    // passed on as an int rather than as the NavigationMode enum.
                    NavigationModeChanged(Convert.ToInt32(tokens[1]));
                }
            }
            else if (string.Compare(tokens[0], "IsExplorerActive", true) == 0)
            {
                if (ExplorerActiveChanged != null)
                {
                    ExplorerActiveChanged(Convert.ToBoolean(tokens[1]));
                }
            }
            else if (string.Compare(tokens[0], "CloseApplication", true) == 0)
            {
                if (CloseApplicationRequested != null)
                {
                    CloseApplicationRequested();
                }
            }
            else
            {
                // Any message not matched above goes whole, name included, to OnTalmeZoEvent; it is
                // logged as unrecognized only when nobody subscribes.
                if (OnTalmeZoEvent != null)
                {
                    OnTalmeZoEvent(_values);
                }
                else
                {
                    log.Error("Unrecognized event: " + _values);
                }
            }
        }

        /// <summary>
        /// Exceptions from the control are logged and swallowed, so callers get no failure signal.
        /// The call is skipped entirely when the control is missing, disposed or not yet loaded.
        /// </summary>
        public void SetFullSize(int bEnable)
        {
            if (_TalmeZoControl != null && _TalmeZoControl.IsDisposed == false && _IsSimulationLoaded)
            {
                try
                {
                    _TalmeZoControl.SetFullsize(bEnable);
                }
                catch (System.Exception ex)
                {
                    log.Error(ex.ToString());
                }
            }
        }

		/// <summary>
		/// This is the reverse direction of SetFullSize: it tells the viewer script the full-screen
		/// value as "IsFullscreen=1" or "IsFullscreen=0".
		/// </summary>
		public void SendFullSizeValueToEon(int value)
        {
            if (_EonEventSender != null && _IsSimulationLoaded)
                _EonEventSender.SendEventToEon("IsFullscreen=" + value.ToString());
        }

        /// <summary>
        /// Send the current monitor screen size to runner, so runner can change its size to 
        /// the desired value.
        /// </summary>
        public void SendPrimaryScreenSize(double width, double height)
        {
            // This is not gated on a loaded simulation, so it can be sent before the scene is
            // ready.
            if (_EonEventSender != null)
            {
                // Invariant culture with two decimals keeps the separator a period on every
                // locale. A width of 1366.456 becomes "PrimaryScreenWidth=1366.46" and 1920
                // becomes "1920.00".
                _EonEventSender.SendEventToEon("PrimaryScreenWidth=" + width.ToString("0.00", CultureInfo.InvariantCulture));
                _EonEventSender.SendEventToEon("PrimaryScreenHeight=" + height.ToString("0.00", CultureInfo.InvariantCulture));
            } 
        }

        private static ulong NextWorkingDirectoryID
        {
            get
            {
                // Post-increment returns the current value and then advances it, so the first read
                // gives 0 and the next gives 1.
                return WorkingDirectoryID++;
            }
        }

        /// <summary>
        /// This only builds a path string: the temp folder, then "Space", then a random name from
        /// Path.GetRandomFileName. Each call yields a different path.
        /// </summary>
        private string GenerateNewCreatorWorkingDirectory()
        {
            return Path.Combine(Path.GetTempPath(), "Space\\" + ( Path.GetRandomFileName()));
        }

        #region Private Methods
        private void SendPrepareLoadSceneEvent(String xmlpath)
        {
            // The event is sent only when the XML file is present on disk. For a missing path
            // nothing is sent and no error is raised.
            if (File.Exists(xmlpath))
            { 
                SendEventToEon("PrepareLoadScene=" + xmlpath);
            }
                
        }
        #endregion

        #region Load Plan

        /// <summary>
        /// When no simulation is loaded the call does nothing at all, not even CleanUp. For paths
        /// not ending in ".eos", only CleanUp runs. The suffix check is case-sensitive, so ".EOS"
        /// does not match.
        /// </summary>
        public void OpenPlan(String path, object sender)
        {
            if (_IsSimulationLoaded)
            {
                PlanLoadingWindow win = sender as PlanLoadingWindow;
                // CleanUp runs synchronously on the WPF dispatcher thread and replaces
                // _EOSInformation with a new instance, which EoSFile.Load then fills.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(CleanUp));
                // Both early returns leave the previous loader and viewer state alone, apart from
                // the reset that CleanUp has just done.
                if (path.EndsWith(".eos"))
                {
                    CurrentEnvironmentPath = path;
                    EonContentVersion contentVersion;
                    // The running assembly version is the ceiling: a scene whose ContentVersion is
                    // greater is refused, and a missing ContentVersion is accepted. The version is
                    // read from the scene's metadata, so the file is loaded before the check.
                    if(EonContentVersion.ParseString(Assembly.GetExecutingAssembly().GetName().Version.ToString(), out contentVersion))
                    {
                        EoSFile _EoSFile = new EoSFile();
                        win.UpdateStatus("Parsing Scene File...");
                        // If Load returns false, the method returns without loading anything and
                        // without any error, with the freshly reset scene information left partly
                        // filled.
                        if (_EoSFile.Load(_EOSInformation, path))
                        {
                            if (_EOSInformation.SceneMetadata.ContentVersion == null || _EOSInformation.SceneMetadata.ContentVersion <= contentVersion)
                            {
                                // The LoadCompleted handler is attached only when the loader is
                                // created, so repeated opens never subscribe it twice.
                                if (_ContentLoader == null)
                                {
                                    _ContentLoader = new EonContentLoader(_EonEventSender);
                                    _ContentLoader.LoadCompleted += new EonContentLoader.LoadCompletedHandler(ContentLoadCompleted);
                                }
                                _ContentLoader.LoadPlan(_EOSInformation.SceneMetadata.Source);
                            }
                            else
                            {
                                // The question is only an offer. Whatever the user answers, the
                                // open is aborted by the exception below.
                                if (MessageBox.Show("This 3D scene is created with a newer version of the software.\nYou are required to install the latest version before loading this scene.\nDo you want to download the latest version and update your software?","Obsolete Version Detected",MessageBoxButton.YesNo,MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                                {
                                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("http://downloads.example/downloads/download-creator.aspx") { UseShellExecute = true });
                                }
                                throw new ApplicationException("Current Version is Not Supported!");
                            }
                        }
                    }
                    else
                    {
                        log.Error("Unable to identify the current version of the product");
                        throw new ApplicationException("Unable to identify the current version of the product");
                    }
                }
            }
        }

        /// <summary>
        /// This is attached to the content loader's LoadCompleted event and receives the loaded
        /// object nodes, but its body takes no action with them.
        /// </summary>
        protected void ContentLoadCompleted(IList<XmlNode> objectNodes)
        {
        }

        /// <summary>
        /// This is virtual so derived controllers can reset more state. OpenPlan always calls it
        /// through the WPF dispatcher before parsing a new plan.
        /// </summary>
        protected virtual void CleanUp()
        {
            CurrentEnvironmentPath = String.Empty;
            _EOSInformation = new EoSInformation(GenerateNewCreatorWorkingDirectory());
        }

        #endregion
        #region GotoStartupPos
        public void GotoStartupPos()
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(GotoStartupPosPrefix);
            }
        }
        #endregion
        #region SetFullScreen
        /// <summary>
        /// This acts on the control directly, with no loaded-simulation check, unlike SetFullSize.
        /// It sends 1 for true and 0 for false.
        /// </summary>
        public void SetFullScreen(bool p)
        {
            if (_TalmeZoControl == null)
                return;
            if (p == true)
                _TalmeZoControl.SetFullsize(1);
            else
                _TalmeZoControl.SetFullsize(0);
        }

        public bool IsFullScreen
        {
            get
            {
                if (_TalmeZoControl == null)
                    return false;
                // Any nonzero value from the control counts as full screen, so 2 also reads as
                // true.
                return _TalmeZoControl.GetFullsize() == 0 ? false : true;
            }
        }
        #endregion
        #region TakeScreenGab
        /// <summary>
        /// This asks the control to save a snapshot to the given file and then blocks the calling
        /// thread for one second before returning.
        /// </summary>
        public void TakeScreenGab(string vFilename)
        {
            _TalmeZoControl.SaveSnapshot(vFilename);
            Thread.Sleep(1000);
        }
        #endregion
        #region ZoomExtents
        public void ZoomExtents()
        {
            if (_IsSimulationLoaded)
            {
                SendEventToEon("ZoomExtents");
            }
        }
        #endregion //ZoomExtents
        #region  Playermode
        /// <summary>
        /// Run-mode, evaluation and expired-licence commands are sent whether or not a simulation
        /// is loaded, and they carry no value.
        /// </summary>
        public void HideRunMode()
        {
            _EonEventSender.SendEventToEon(HideRunModeButtonPrefix);
        }
        #endregion
        #region Run Mode
        public void ShowRunMode()
        {
            _EonEventSender.SendEventToEon(ShowRunModePrefix);
        }
        #endregion //Run Mode

        #region EvaulationPlayerMode
        /// <summary>
        /// This sends the same HideRunModeButton command as HideRunMode.
        /// </summary>
        public void BelreRelMode()
        {
            _EonEventSender.SendEventToEon(HideRunModeButtonPrefix);
        }
        #endregion
        #region Evaulation Message
        public void ShowEvaluation()
        {
            _EonEventSender.SendEventToEon(ShowEvaluationPrefix);
        }
        #endregion //Evaulation Message
        #region Evaulation Message
        public void HideEvaluation()
        {
            _EonEventSender.SendEventToEon(HideEvaluationPrefix);
        }
        #endregion //Evaulation Message
        #region Expired License Message
        public void ShowExpired()
        {
            _EonEventSender.SendEventToEon(ShowExpiredLicensePrefix);
        }
        #endregion //Expired License Message
        #region Expired License Message
        public void HideExpired()
        {
            _EonEventSender.SendEventToEon(HideExpiredLicensePrefix);
        }
        #endregion //Expired License Message
        #region OpenEonConfiguration
        public void OpenEonConfiguration()
        {
            // This opens the control's own settings dialog directly, without going through the
            // event sender.
            _TalmeZoControl.ShowSettingsDialog();
        }
        #endregion
        #region SwapEyes
        public void SwapEye(bool p)
        {
            if (_IsSimulationLoaded)
            {
                // A bool formats as "True" or "False", so the viewer receives "SwapEye=True".
                _EonEventSender.SendEventToEon(SwapEyePrefix + p.ToString());
            }
        }
        #endregion//SwapEyes
        #region EnableStereoAccordingly
        public void OpenStereoOptimizer(bool p)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(ShowStereoOptimizerPrefix + p.ToString());
            }
        }

        public void OpenFarClipConfiguration(bool p)
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(ShowFarClipSettingPrefix + p.ToString());
            }
        }

        public void EnableStereo(bool p)
        {
            if (_IsSimulationLoaded)
            {
                // The command is always the fixed "EnableStereo=1".
                _EonEventSender.SendEventToEon(EnableStereoPrefix);
            }
        }

        public void SetZeroParallax()
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon(SetZeroParallaxPrefix);
            }
        }

        public void SetStereoOnOff()
        {
            if (_IsSimulationLoaded)
            {
                // The command carries no state, so each call asks the viewer to switch stereo on
                // or off relative to its current state.
                _EonEventSender.SendEventToEon(SetStereoOnOffPrefix);
            }
        }

        #endregion
        #region Lock Plan
        public void LockPlan()
        {
            if (_IsSimulationLoaded)
            {
                // These send literal strings rather than the LockPlan= prefix constant, so
                // "LockPlan=1" locks the plan and "LockPlan=0" unlocks it.
                _EonEventSender.SendEventToEon("LockPlan=1");
            }
        }
        #endregion//Lock Plan
        #region Unlock Plan
        public void UnlockPlan()
        {
            if (_IsSimulationLoaded)
            {
                _EonEventSender.SendEventToEon("LockPlan=0");
            }
        }
        #endregion//Unlock Plan
        #region Update Viewpoint
        public void UpdateViewpoint(Viewpoint viewpoint)
        {
            if (_IsSimulationLoaded)
            {
                // The viewpoint is serialized by its own ToJson and sent unescaped after the '=',
                // matching how ProcessOutEvent keeps everything after the first '=' on the way in.
                _EonEventSender.SendEventToEon("ViewpointUpdate=" + viewpoint.ToJson());
            }
        }
        #endregion
        #region LoadView
        public void LoadCameraView(int ViewNumber)
        {
            if (_IsSimulationLoaded)
            {
                // The view number is appended as decimal text, for example "CameraViewLoad=3".
                _EonEventSender.SendEventToEon(LoadCameraViewPrefix + ViewNumber);
            }
        }
        #endregion
        #region CancelLoadQWiki
        public void CancelLoadQWiki(EONQWiki request)
        {
            if (_IsSimulationLoaded)
            {
                // This sends the request's JSON so the viewer can match it to the QWiki load it
                // should cancel.
                _EonEventSender.SendEventToEon(CancelQWikiRequestPrefix + request.ToJSONString());
            }
        }
        #endregion
        #region Trial Mode
        public void SendTrialModeCommand(int appid)
        {
            if (_IsSimulationLoaded)
            {
                // For appid 42 the command is "ApplicationId=42#Trial=1", with a '#' between the
                // id and the edition command.
                SendEventToEon("ApplicationId=" + appid + "#" + TRIALMODECOMMAND);
            }
        }
        #endregion
        #region Standard Mode
        public void SendStandardModeCommand(int appid)
        {
            if (_IsSimulationLoaded)
            {
                SendEventToEon("ApplicationId=" + appid + "#" + STANDARDMODECOMMAND);
            }
        }
        #endregion
        #region Professional Mode
        public void SendProfessionalModeCommand(int appid)
        {
           
            if (_IsSimulationLoaded)
            {
                // This is built the same way as trial and standard mode, and gated the same way on
                // a loaded simulation.
                SendEventToEon("ApplicationId=" + appid + "#" + PROFESSIONALMODECOMMAND);
            }
        }
        #endregion
    }
}
