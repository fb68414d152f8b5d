/*
 * Drives the main player window: it opens simulations (.edz/.eoz), scenes (.eos), prototypes
 * (.eop), installed applications and portal downloads by hosting an AxQuavoTro.AxControl2 in the
 * window's eonhostwindow and wiring a LorveVioController to it. Opening a file goes through
 * OpenFileFromFilename or FinalInitialize to StartOpenningScene or StartOpenningEop, which check
 * templates and licenses, choose a viewer simulation and call StartSimulation;
 * DeplayOpenEnvironment and OpenEnvironment then load a scene, and _EonController_PlanLoaded
 * finishes the load. Shared state is talmeZoControl, _EonController and _IsTalmeZoRunning, which
 * StopCurrentTalmeZo resets together, plus CurrentRunningMode and CurrentRenderingMode, which most
 * handlers branch on. PassingView must run before any viewer starts, because starting and stopping
 * cast _MainView to BelreRelWindow. Stereo changes go through ChangeStereoMode and
 * SwitchCurrentViewMode, which may rebuild the control and reopen the cached file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.IO;
using System.Reflection;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ActiproSoftware.Windows.DocumentManagement;
using ApplicationRepository;
using LorveVio.Control.ContentRepository;
using LorveVio.SharedComponent;
using LorveVio.SharedComponent.Controller;
using LorveVio.SharedComponent.Model;
using LorveVio.SharedComponent.Profile;
using LorveVio.SharedComponent.Utilities;
using LorveVio.SharedComponent.View;
using LorveVio.SharedComponent.ViewModel;
using BelreRel.Model;
using BelreRel.View;
using SolneTro;
using log4net;
using Microsoft.Practices.Prism.Commands;
using Microsoft.VisualBasic.FileIO;
using Microsoft.Win32;
using BelreRel.Controller;
using System.Windows.Threading;
using Alvavel.Libs.SceneFileManager;
using Newtonsoft.Json.Linq;
using Alvavel.Libs.Utilities;
using CylaDor.ExperienceServices;
using CylaDor.ExperienceServices.CreatorServices;
using BribeNor.UI.SharedComponent.Utilities;
using NavMode = LorveVio.SharedComponent.Globals.NavMode;
using Configurations = LorveVio.Control.ContentRepository.Configurations;

namespace BelreRel.ViewModel
{
    class MainWindowViewModel : LorveVioMainWindowViewModel
    {
        #region DEFINITION
        #region DATA_MEMBER
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Initial window title; OpenEnvironment builds later titles from the scene name plus the
        /// same product suffix written as a literal.
        /// </summary>
        private const string _MainTitle = @"BelreRel 5.0";
        /// <summary>
        /// Viewer simulations bundled under the application's Resources folder, resolved once in
        /// the constructor from the base directory.
        /// </summary>
        private string CREATORSIMPATH;
        private string CREATORPROTOTYPEVIEWERPATH;
        private const string product_name = @"BelreRel";

        /// <summary>
        /// These four point into Configurations.UserSimulationPath, where the download completion
        /// handlers copy fetched templates; the dirty checks compare them with the server copies,
        /// and the openers use one only when its file exists there.
        /// </summary>
        private string IBENCHMOBILEPROTOTYPEVIEWERPATH;
        private string IBENCHMBOILEEOSVIEWERPATH;
        private string IBENCHMOBILEINTERACTIONSIM;
        private string IDESKPROTOTYPEVIEWERPATH;
        private string IDESKEOSVIEWERPATH;

        /// <summary>
        /// URLs waiting for download, shared by the Ibench and Idesk checks and handed as the same
        /// object to whichever download manager view model is created, so a URL queued by one check
        /// also makes the other check report true.
        /// </summary>
        private Queue<string> _DownloadUrlQueue = new Queue<string>();

        /// <summary>
        /// Cache the scene file path when downloading toolkit
        /// </summary>
        protected string _cachedSceneFilePath;

        private string _recentOpenningScene;

        /// <summary>
        /// Asks the view to close. With no subscriber, the updater and the install path shut the
        /// application down directly, while CloseApplicationCommandExecute and
        /// _EonController_CloseApplicationRequested do nothing.
        /// </summary>
        public event Action RequestClose;

        #endregion
        #region NOTIFY_PROPERTIES
        /// <summary>
        /// Kind of content currently loaded; StartSimulation, the download managers' Closed
        /// handlers, _EonController_SimulationLoaded, _EonController_PlanLoaded paths and
        /// SwitchCurrentViewMode all branch on it.
        /// </summary>
        private RunningMode _CurrentRunningMode = RunningMode.APPLICATION;
        public RunningMode CurrentRunningMode
        {
            get { return _CurrentRunningMode; }
            internal set
            {
                _CurrentRunningMode = value;
                OnPropertyChanged("CurrentRunningMode");
            }
        }
		
		/// <summary>
		/// Path last handed to OpenFileFromFilename after backslash clean-up; SwitchCurrentViewMode
		/// and the Icube activation handler reopen it to restart the content with a new rendering
		/// setup.
		/// </summary>
		protected string _CacheFilename;

        private bool isEonConfigEnabled;
        /// <summary>
        /// Turned on by talmeZoControl_OnStartComplete once a viewer has started; the setter raises
        /// a change only when the value really differs.
        /// </summary>
        public bool IsEonConfigEnabled
        {
            get
            {
                return isEonConfigEnabled;
            }
            set
            {
                if (isEonConfigEnabled != value)
                {
                    isEonConfigEnabled = value;
                    OnPropertyChanged("IsEonConfigEnabled");
                }
            }
        }

        /// <summary>
        /// Start-up request read by FinalInitialize: RequestedRunningMode picks the portal format
        /// to fetch, and ContentID or ApplicationID must be positive for a remote load or install
        /// to happen.
        /// </summary>
        public RunningMode RequestedRunningMode { get; set; }
        public bool IsLoadContentOnStartup { get; set; }
        public LoadingMode ContentLoadingMode { get; set; }
        public string LocalContentPath { get; set; }
        public int ContentID { get; set; }
        public int ApplicationID { get; set; }

        /// <summary>
        /// Application started by RunAppCommandExecute; OpenEnvironment clears it when a scene
        /// loads, and SwitchCurrentViewMode in APPLICATION mode reads its simulation paths.
        /// </summary>
        private EonApplication _CurrentApplication = null;

        private Version eonVersion = new Version();
        public Version EonVersion
        {
            get { return eonVersion; }
            set
            {
                // CompareTo keeps an equal version from raising change notifications; a new one
                // also rewrites PoweredByEon by appending the version text, e.g. a Version of
                // 5.0.1 appends " 5.0.1" to the fixed caption.
                if (value.CompareTo(eonVersion) != 0)
                {
                    eonVersion = value;
                    OnPropertyChanged("EonVersion");
                    PoweredByEon = "Powered by EON " + eonVersion.ToString();
                }
            }
        }
		
		/// <summary>
		/// Progress window shown while content loads; ShowPlanLoadingWindow creates it on demand,
		/// OpenEnvironment passes it to OpenPlan, and ClosePlanLoadingWindow closes it and sets it
		/// back to null so the next show builds a new one.
		/// </summary>
		PlanLoadingWindow planloadwindow = null;

        private string poweredByEon = "Powered by EON";
        public string PoweredByEon
        {
            get { return poweredByEon; }
            set
            {
                if (string.Compare(value, poweredByEon) != 0)
                {
                    poweredByEon = value;
                    OnPropertyChanged("PoweredByEon");
                }
            }
        }

        public string VersionString
        {
            get
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                AssemblyName name = assembly.GetName();
                Version version = name.Version;
                return version.ToString();
            }
        }

        /// <summary>
        /// Download folder for product updates under the roaming application data folder; the
        /// constructor creates it before giving it to the updater.
        /// </summary>
        string ProductUpdatesDirPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Northwind Studio\BelreRel\Updates";
        string ProductName = product_name;

        /// <summary>
        /// Updater shared by the start-up check, the manual check command and the About box; its
        /// events are wired in the constructor.
        /// </summary>
        SolneTro.AutomaticUpdater autoupdate = new AutomaticUpdater();

        private string _WindowTitle = _MainTitle;

        public string WindowTitle
        {
            get { return _WindowTitle; }

            set
            {
                _WindowTitle = value;
                OnPropertyChanged("WindowTitle");
            }
        }
        /// <summary>
        /// Prototype file the viewer receives as PrototypeName; empty until StartOpenningEop stores
        /// one, and reused by the download managers' Closed handlers to resume.
        /// </summary>
        private string EOPFilename = "";

        private bool _WorkspaceSelected = true;
        public bool WorkspaceSelected
        {
            get { return _WorkspaceSelected; }
            set
            {
                _WorkspaceSelected = value;
                OnPropertyChanged("WorkspaceSelected");
            }
        }

        private bool _ApplicationSelected = false;
        public bool ApplicationSelected
        {
            get { return _ApplicationSelected; }
            set
            {
                _ApplicationSelected = value;
                OnPropertyChanged("ApplicationSelected");
            }
        }

        private bool _IsObjectSelected = false;
        public bool IsObjectSelected
        {
            get
            {
                return _IsObjectSelected;
            }
            set
            {
                if (_IsObjectSelected != value)
                {
                    _IsObjectSelected = value;
                    OnPropertyChanged("IsObjectSelected");
                }
            }
        }

        private bool _OnlineStoreSelected = false;
        public bool OnlineStoreSelected
        {
            get { return _OnlineStoreSelected; }
            // Selecting the store requires a login: on success the embedded page logs in with the
            // stored credentials, otherwise the flag is reset and a change is raised so the bound
            // selection snaps back. Deselecting only stores the value.
            set
            {
                _OnlineStoreSelected = value;

                if (_OnlineStoreSelected)
                {
                    if (ForceLogin())
                    {
                        _webcontrol.NavigateHomePage(
                            BelreRel.Model.ExperiencePlayerUserProfile.Instance.Username,
                            BelreRel.Model.ExperiencePlayerUserProfile.Instance.Password);
                    }
                    else
                    {
                        _OnlineStoreSelected = false;
                        OnPropertyChanged("OnlineStoreSelected");
                    }
                }
            }
        }

        /// <summary>
        /// Same login gate as OnlineStoreSelected, but a failed login selects the application list
        /// instead.
        /// </summary>
        public void NavigateStorePage()
        {
            if (ForceLogin())
            {
                _webcontrol.NavigateHomePage(
                    BelreRel.Model.ExperiencePlayerUserProfile.Instance.Username,
                    BelreRel.Model.ExperiencePlayerUserProfile.Instance.Password);
            }
            else
            {
                ApplicationSelected = true;
            }
        }

        private bool bSimulationStereoMode = false;
        /// <summary>
        /// True while the running content uses a stereo rendering mode; set by the openers,
        /// RunAppCommandExecute, SwitchCurrentViewMode and ChangeStereoMode.
        /// </summary>
        public bool IsStereoSimulation
        {
            get { return bSimulationStereoMode; }
            set
            {
                if (bSimulationStereoMode != value)
                {
                    bSimulationStereoMode = value;
                    base.OnPropertyChanged("IsStereoSimulation");
                }
            }
        }

        public RecentDocumentManager RecentDocuments { get; internal set; }
        public EonApplicationCollection LocalApplicationList { get; internal set; }

        private ListCollectionView _LocalApplicationCollectionView = null;
        public ICollectionView LocalApplicationCollectionView
        {
            // Built lazily on the first read and reused afterwards, grouped by each item's
            // TopCategory; LocalApplicationList must already exist when this is first read.
            get
            {
                if (_LocalApplicationCollectionView == null)
                {
                    _LocalApplicationCollectionView = new ListCollectionView(LocalApplicationList);
                    var groupDescription = new PropertyGroupDescription();
                    groupDescription.PropertyName = "TopCategory";
                    _LocalApplicationCollectionView.GroupDescriptions.Add(groupDescription);
                    return _LocalApplicationCollectionView;
                }
                else
                {
                    return _LocalApplicationCollectionView;
                }
            }
        }

        public ICommand RunAppCommand { get; internal set; }
        public ICommand ShowAppHelpCommand { get; internal set; }
        public ICommand ActivateLicenseCommand { get; internal set; }
        public ICommand ViewAppInfoCommand { get; internal set; }
        public ICommand DeleteAppCommand { get; internal set; }
        public ICommand UpdateAppCommand { get; internal set; }
        public ICommand OpenEnvironmentCommand { get; private set; }
        public ICommand CloseApplicationCommand { get; internal set; }
        public ICommand ThreeDWalkCommand { get; private set; }
        public ICommand ThreeDOrbitCommand { get; private set; }
        public ICommand TwoDModeCommand { get; private set; }
        public ICommand FullScreenCommand { get; private set; }
        public ICommand HomeCommand { get; private set; }
        public ICommand ScreenCaptureCommand { get; private set; }
        public ICommand ZoomExtentsCommand { get; private set; }
        public ICommand ShowApplicationSettingsCommand { get; internal set; }
        public ICommand ShowExperienceJournalCommand { get; internal set; }
        public ICommand SubmitBugReportCommand { get; private set; }
        public ICommand OpenEonConfigurationCommand { get; private set; }
        public ICommand SwapEyeCommand { get; private set; }
        public ICommand OpenStereoOptimizerCommand { get; private set; }
        public ICommand OpenFarClipConfigurationCommand { get; private set; }
        public ICommand SetZeroParallaxToSelectedObjCommand { get; private set; }
        public ICommand StereoOnOffCommand { get; private set; }

        private NavMode _CurrentNavMode = NavMode.ThreeDWalk;
        /// <summary>
        /// Mirrors the engine's navigation mode: the view commands set it after sending the mode,
        /// and _EonController_NavigationModeChanged follows changes made inside the engine.
        /// </summary>
        public NavMode CurrentNavMode
        {
            get { return _CurrentNavMode; }
            set
            {
                _CurrentNavMode = value;
                OnPropertyChanged("CurrentNavMode");
            }
        }

        private bool _IsCheckUpdateEnabled = true;
        /// <summary>
        /// Disabled while a start-up update check runs and turned back on by the updater's
        /// CheckUpdateFinished event.
        /// </summary>
        public bool IsCheckUpdateEnabled
        {
            get { return _IsCheckUpdateEnabled; }
            set
            {
                _IsCheckUpdateEnabled = value;
                base.OnPropertyChanged("IsCheckUpdateEnabled");
            }
        }

        public ICommand LoadViewpointCommand { get; private set; }
        public ICommand CheckForProductUpdateCommand { get; internal set; }
        public ICommand ShowAboutUsCommand { get; internal set; }
        public ICommand ShowHelpCommand { get; private set; }
        public ICommand ShowLicenseToolCommand { get; internal set; }
        public ICommand LogoutCommand { get; private set; }

        private string _StatusMessage = @"Ready";
        public string StatusMessage
        {
            get { return _StatusMessage; }
            set { _StatusMessage = value; OnPropertyChanged("StatusMessage"); }
        }

        private bool _IsClippingChangerDisplayed = false;
        /// <summary>
        /// Tracks whether the far-clip panel is open; OpenFarClipConfigurationCommandExecute flips
        /// it and passes the new value to the controller.
        /// </summary>
        public bool IsClippingChangerDisplayed
        {
            get { return _IsClippingChangerDisplayed; }
            set
            {
                _IsClippingChangerDisplayed = value;
                base.OnPropertyChanged("IsClippingChangerDisplayed");
            }
        }

        private bool _IsStereoOptimizerEnabled = true;
        /// <summary>
        /// Once SetZeroParallaxToSelectedObjCommandExecute turns this off, later zero-parallax
        /// requests skip the confirmation prompt.
        /// </summary>
        public bool IsStereoOptimizerEnabled
        {
            get
            {
                return _IsStereoOptimizerEnabled;
            }
            set
            {
                _IsStereoOptimizerEnabled = value;
                base.OnPropertyChanged("IsStereoOptimizerEnabled");
            }
        }

        /// <summary>
        /// Viewpoints reported by the engine; _EonController_ViewMakerUserDataCollectionUpdated
        /// refills it and LoadViewpointCommandExecute sends the selected item's index back.
        /// </summary>
        public ObservableCollection<Viewpoint> ViewMakerUserData { get; internal set; }
        private Viewpoint _SelectedViewpoint = null;
        public Viewpoint SelectedViewpoint
        {
            get { return _SelectedViewpoint; }
            set
            {
                _SelectedViewpoint = value;
                OnPropertyChanged("SelectedViewpoint");
            }
        }
        #endregion
        #region SERVICE
        /// <summary>
        /// Hosted engine control; null until StartSimulation or ChangeStereoMode builds one, and
        /// set back to null by StopCurrentTalmeZo.
        /// </summary>
        private AxQuavoTro.AxControl2 talmeZoControl = null;
        /// <summary>
        /// Download windows kept while open so repeated validation reuses them; their Closed
        /// handlers set these fields back to null.
        /// </summary>
        private LorveVio.SharedComponent.IbenchMobileDownloadManager IbenchDownloadManager = null;
        private LorveVio.SharedComponent.IdeskDownloadManager IdeskDownloadManager = null;
        /// <summary>
        /// True from Start2 until StopCurrentTalmeZo; the openers combine it with the viewer's
        /// SimulationFile to decide between reusing and restarting the viewer.
        /// </summary>
        private bool _IsTalmeZoRunning = false;
        #endregion
        #region EVENT_HANDLER
        /// <summary>
        /// Delegates stored so ReleaseEonController can detach exactly the instances
        /// InitializeTalmeZo attached.
        /// </summary>
        private LorveVioController.StereoOnHandler stereoonhandler;
        private LorveVioController.ViewModeSetHandler viewmodesethandler;
        private LorveVioController.SimulationLoadedHandler simulationloadedhandler;
        private LorveVioController.PlanLoadedHandler planloadedhandler;
        private LorveVioController.ViewMakerUserDataCollectionUpdatedHandler viewmakerhandler;
        private LorveVioController.LoadReadOnlyHyperlinkHandler loadhyperlinkhandler;
        private LorveVioController.LoadReadOnlyWikiHandler loadreadonlywikihandler;
        private LorveVioController.LoadReadOnlyQWikiHandler loadreadonlyqwikihandler;
        private LorveVioController.StopQWikiHandler stopqwikihandler;
        private LorveVioController.GateTravelRequestHandler gatetravelrequesthandler;
        private LorveVioController.LoadReadOnlyYoutubeHandler loadreadonlyyoutubehandler;
        private LorveVioController.StereoSwapEyesHandler stereowaphandler;
        private LorveVioController.NavigationmodeHandler navigationModeHandler;
        #endregion
        #endregion
        #region CONSTRUCTOR
        /// <summary>
        /// Resolves file locations, configures the updater, wires commands and starts a background
        /// load of installed applications; _MainView and _webcontrol are not set here but by
        /// PassingView and InitializeEXPWebBrowser.
        /// </summary>
        public MainWindowViewModel()
        {
            // Bundled viewers resolve against the application base directory; downloaded templates
            // resolve against the user simulation folder.
            CREATORSIMPATH = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources\AlnoRaSim.edz");
            CREATORPROTOTYPEVIEWERPATH = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources\EonPrototypeViewer.edz");
            IBENCHMOBILEPROTOTYPEVIEWERPATH = System.IO.Path.Combine(Configurations.UserSimulationPath, "EonIbenchPrototypeViewer.edz");
            IBENCHMBOILEEOSVIEWERPATH = System.IO.Path.Combine(Configurations.UserSimulationPath, "IbenchMobileEosViewer.edz");
            IBENCHMOBILEINTERACTIONSIM = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"Resources\IbenchMobileInteraction.edz");
            IDESKPROTOTYPEVIEWERPATH = System.IO.Path.Combine(Configurations.UserSimulationPath, "IdeskPrototypeViewer.edz");
            IDESKEOSVIEWERPATH = System.IO.Path.Combine(Configurations.UserSimulationPath, "IdeskEosViewer.edz");

            Directory.CreateDirectory(ProductUpdatesDirPath);
            autoupdate.CheckForUpdateStartUp = BelreRel.Properties.Settings.Default.CheckForUpdateStartUp;
            autoupdate.ProductUpdatesDirPath = ProductUpdatesDirPath;
            autoupdate.ProductName = ProductName;
            autoupdate.CurrentVersionString = VersionString;

            autoupdate.ProductUpdateLink = BelreRel.Properties.Settings.Default.ProductUpdateLink;
            autoupdate.ProductUpdateChecksumURL = BelreRel.Properties.Settings.Default.UpdateChecksumURL;

            // Only assigns the user's start-up check choice to the setting; this delegate does not
            // call Save.
            autoupdate.SaveAutomaticCheck += delegate(bool autocheckatstartup)
            {
                BelreRel.Properties.Settings.Default.CheckForUpdateStartUp = autocheckatstartup;
            };

            // Once the installer is launched the player must close: the view is asked first
            // through RequestClose, otherwise the application shuts down.
            autoupdate.StartUpdateInstaller += delegate(string filepath)
            {
                Process.Start(filepath);

                if (RequestClose != null)
                {
                    RequestClose.Invoke();
                }
                else
                {
                    Application.Current.Shutdown();
                }
            };

            autoupdate.CheckUpdateFinished += delegate()
            {
                IsCheckUpdateEnabled = true;
            };

            ViewMakerUserData = new ObservableCollection<Viewpoint>();
            // With a start-up check pending, the update command stays disabled until
            // CheckUpdateFinished re-enables it.
            if (BelreRel.Properties.Settings.Default.CheckForUpdateStartUp) {
                IsCheckUpdateEnabled = false;
                OnPropertyChanged("IsCheckUpdateEnabled");
            }
            
            // Attached before LoadCacheLicenseToken, so any feature-bit update raised while the
            // cached token loads already reaches OnLicenseFeatureBitUpdated.
            BelreRel.Model.ExperiencePlayerUserProfile.Instance.LicenseFeatureBitUpdated +=
                new BelreRel.Model.ExperiencePlayerUserProfile.LicenseFeatureBitUpdatedHandler(OnLicenseFeatureBitUpdated);

            BelreRel.Model.ExperiencePlayerUserProfile.Instance.LoadCacheLicenseToken();

            // Attached before InitializeEx and InitializeCommands, so any property change raised
            // during them already reaches MainWindowViewModel_PropertyChanged.
            PropertyChanged += MainWindowViewModel_PropertyChanged;
            InitializeEx();
            InitializeCommands();
           
            OpenEnvironmentCommand = new DelegateCommand<object>(OpenEnvironmentCommandExecute);
            CloseApplicationCommand = new DelegateCommand<object>(CloseApplicationCommandExecute);
            ThreeDWalkCommand = new DelegateCommand<object>(ThreeDWalkCommandExecute);
            ThreeDOrbitCommand = new DelegateCommand<object>(ThreeDOrbitCommandExecute);
            TwoDModeCommand = new DelegateCommand<object>(TwoDModeCommandExecute);
            FullScreenCommand = new DelegateCommand<object>(FullScreenCommandExecute);
            HomeCommand = new DelegateCommand<object>(HomeCommandExecute);
            ScreenCaptureCommand = new DelegateCommand<object>(ScreenCaptureCommandExecute);
            ShowHelpCommand = new DelegateCommand<object>(ShowHelpCommandExecute);
            ZoomExtentsCommand = new DelegateCommand<object>(ZoomExtentsCommandExecute);
            ShowLicenseToolCommand = new DelegateCommand<object>(ShowLicenseToolCommandExecute);
            ShowAboutUsCommand = new DelegateCommand<object>(ShowAboutUsCommandExecute);
            OpenEonConfigurationCommand = new DelegateCommand<object>(OpenEonConfigurationCommandExecute);
            SwapEyeCommand = new DelegateCommand<object>(SwapEyeCommandExecute);
            OpenStereoOptimizerCommand = new DelegateCommand<object>(OpenStereoOptimizerCommandExecute);
            OpenFarClipConfigurationCommand = new DelegateCommand<object>(OpenFarClipConfigurationCommandExecute);
            SetZeroParallaxToSelectedObjCommand = new DelegateCommand<object>(SetZeroParallaxToSelectedObjCommandExecute);
            StereoOnOffCommand = new DelegateCommand<object>(StereoOnOffCommandExecute);
            LoadViewpointCommand = new DelegateCommand<object>(LoadViewpointCommandExecute);
            CheckForProductUpdateCommand = new DelegateCommand<object>(CheckForProductUpdateCommandExecute);
            ShowApplicationSettingsCommand = new DelegateCommand<object>(ShowApplicationSettingsCommandExecute);
            ShowExperienceJournalCommand = new DelegateCommand<object>(ShowExperienceJournalCommandExecute);
            RunAppCommand = new DelegateCommand<object>(RunAppCommandExecute);
            ViewAppInfoCommand = new DelegateCommand<object>(ViewAppInfoCommandExecute);
            DeleteAppCommand = new DelegateCommand<object>(DeleteAppCommandExecute);
            ActivateLicenseCommand = new DelegateCommand<object>(ActivateLicenseCommandExecute);
            UpdateAppCommand = new DelegateCommand<object>(UpdateAppCommandExecute);
            ShowAppHelpCommand = new DelegateCommand<object>(ShowAppHelpCommandExecute);
            SubmitBugReportCommand = new DelegateCommand<object>(SubmitBugCommandExecute);
            LogoutCommand = new DelegateCommand<object>(LogoutCommandExecute);

            LocalApplicationList = new EonApplicationCollection();
            // Installed applications load on a worker thread; the completion handler runs on the
            // thread that started the worker, fills the list, validates license caches and looks
            // for application updates. On error the list stays empty and nothing is reported.
            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += delegate(object sender, DoWorkEventArgs e)
            {
                e.Result = ApplicationRepositoryFactory.GetApplicationManager().LoadApplications();
            };
            worker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
            {
                if (e.Error == null)
                {
                    List<LocalApplicationInfor> list = e.Result as List<LocalApplicationInfor>;
                    LocalApplicationList.InitializeEonApplicationCollection(list);
                    LocalApplicationList.ValidateLicenseCache();
                    LocalApplicationList.GetEONApplicationUpdates();
                }
            };
            worker.RunWorkerAsync();

            // Leaves Icube mode off at the end of construction; the change handler acts only when
            // the mode is on, so this causes no reopen.
            IsIcubeModeActivated = false;
        }

        /// <summary>
        /// Rebuilds the cached activation code when online, turns the cached code into a key, then
        /// tells a running engine whether stereo is licensed.
        /// </summary>
        protected void OnLicenseFeatureBitUpdated(object sender, object args)
        {
            if (LorveVio.SharedComponent.NetworkMonitor.CheckForInternetConnection())
            {
                // Each enabled feature appends its token: with stereo and Idesk enabled and Ibench
                // not, builder holds " +ER0022 +ER0037"; with none enabled it stays empty and the
                // cached code is left unchanged.
                StringBuilder builder = new StringBuilder();
                bool bStereoLicense = BelreRel.Model.ExperiencePlayerUserProfile.Instance.StereoEnabled();
                bool bIbenchLicense = BelreRel.Model.ExperiencePlayerUserProfile.Instance.IbenchMobileEnabled();
                bool bIdeskLicense = BelreRel.Model.ExperiencePlayerUserProfile.Instance.IdeskEnabled();
                if (bStereoLicense)
                {
                    builder.Append(" +ER0022");
                }
                if (bIbenchLicense)
                {
                    builder.Append(" +ER0018");
                }
                if (bIdeskLicense)
                {
                    builder.Append(" +ER0037");
                }
                if (builder.Length > 0)
                {
                    // The cached code is "1 ", then a yyyy-MM-dd date fourteen days from now, then
                    // the tokens, giving the form "1 <date> +ER0022 +ER0037".
                    StringBuilder cacheActivationCode = new StringBuilder();
                    cacheActivationCode.Append("1 ");
                    cacheActivationCode.Append(DateTime.Now.AddDays(14).ToString("yyyy-MM-dd"));
                    cacheActivationCode.Append(builder.ToString());
                    BelreRel.Model.ExperiencePlayerUserProfile.Instance.CacheLicenseToken.CacheActivationCode = cacheActivationCode.ToString();
                }
            }
            // Runs offline too, so a code cached earlier still yields a key. The key goes by ref
            // so SetActivationCode can replace it, and it is stored back only when the result is
            // non-empty.
            if (!string.IsNullOrWhiteSpace(BelreRel.Model.ExperiencePlayerUserProfile.Instance.CacheLicenseToken.CacheActivationCode))
            {
                byte[] cacheActivationKey = BelreRel.Model.ExperiencePlayerUserProfile.Instance.CacheLicenseToken.CacheActivationKey;
                LorveVio.SharedComponent.ViewModel.LorveVioMainWindowViewModel.SetActivationCode(
                        BelreRel.Model.ExperiencePlayerUserProfile.Instance.CacheLicenseToken.CacheActivationCode,
                        ref cacheActivationKey);
                if (cacheActivationKey.Length > 0)
                {
                    BelreRel.Model.ExperiencePlayerUserProfile.Instance.CacheLicenseToken.CacheActivationKey = cacheActivationKey;
                }
            }
            // Convert.ToString of a bool gives "True" or "False", so the engine receives e.g.
            // "HasStereoLicense=True"; either the profile or the standalone check is enough.
            if (_EonController != null)
            {
                bool bHasStereoLicense = BelreRel.Model.ExperiencePlayerUserProfile.Instance.StereoEnabled() || AlvavelStandaloneDynLoad.Instance.ValidateStereoLicense();
                _EonController.SendEventToEon("HasStereoLicense=" + Convert.ToString(bHasStereoLicense));
            }
        }

        protected void MainWindowViewModel_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only IsIcubeModeActivated has behaviour; the two hardware branches are empty.
            if (args.PropertyName == "IsZSpaceHardwarePresent")
            {
            }
            else if (args.PropertyName == "IsLeonar3doHardwarePresent")
            {
            }
            else if (args.PropertyName == "IsIcubeModeActivated")
            {
                // Acts only in SCENE mode: shows the share warning unless suppressed, saves the
                // activation and restarts the cached file through StartOpenningScene, which then
                // picks the Icube viewer. In other modes the setting is not saved here.
                if (IsIcubeModeActivated && CurrentRunningMode == RunningMode.SCENE)
                {
                    if (BelreRel.Properties.Settings.Default.ShowIcubeWarning)
                    {
                        CustomMessageBox customDialog = new CustomMessageBox();
                        CustomMessageBoxViewModel viewModel = customDialog.DataContext as CustomMessageBoxViewModel;
                        viewModel.TitleBarCaption = "EON Icube Mode";
                        viewModel.YesButtonVisibility = Visibility.Collapsed;
                        viewModel.NoButtonVisibility = Visibility.Collapsed;
                        viewModel.CancelButtonLabel = "OK";
                        viewModel.CancelButtonCommand =
                            new DelegateCommand<object>(MessageBox_Close);
                        viewModel.CancelButtonVisibility = Visibility.Visible;
                        viewModel.CheckBoxLabel = "Do not show this message again.";
                        // Starts unchecked because this branch runs only while the warning is on;
                        // ticking it stores ShowIcubeWarning as false so later activations skip
                        // the dialog.
                        viewModel.IsCheckBoxChecked = !BelreRel.Properties.Settings.Default.ShowIcubeWarning;
                        viewModel.CheckBoxVisibility = Visibility.Visible;
                        StringBuilder sb = new StringBuilder();
                        sb.Append(@"Please ensure that """);
                        sb.Append(Configurations.RepositoryPath);
                        sb.Append(@""" and """);
                        sb.Append(Configurations.UserRepositoryPath);
                        sb.Append(@""" are shared on your network.");
                        sb.Append("\nIf they are not shared, our application will attempt to share them on your network.");
                        sb.Append(" You need to run our application with administrator privileges, though.");
                        viewModel.MessageBoxText = sb.ToString();
                        customDialog.ShowDialog();
                        BelreRel.Properties.Settings.Default.ShowIcubeWarning = !viewModel.IsCheckBoxChecked;
                        BelreRel.Properties.Settings.Default.Save();
                    }
                    BelreRel.Properties.Settings.Default.IsIcubeModeActivated = IsIcubeModeActivated;
                    BelreRel.Properties.Settings.Default.Save();
                    // With no file opened through OpenFileFromFilename, activation only saves the
                    // setting.
                    if (!string.IsNullOrEmpty(_CacheFilename))
                    {
                        StartOpenningScene(_CacheFilename);
                    }
                }
            }
        }

        /// <summary>
        /// Queues each Idesk template that needs downloading and reports whether the shared queue
        /// holds anything, which can include URLs queued by IsIbenchMobileTemplateDirty.
        /// </summary>
        public bool IsIdeskTemplateDirty()
        {
            // A missing local file counts as dirty. With a local copy, a HEAD request with a 30000
            // ms timeout compares its write time with the server's Last-Modified: a file written
            // an hour before the server copy is dirty. Any exception clears the flag, so an
            // unreachable server does not force a download.
            bool bDirty = true;
            if (File.Exists(IDESKPROTOTYPEVIEWERPATH))
            {
                try
                {
                    FileInfo localInfo = new FileInfo(IDESKPROTOTYPEVIEWERPATH);
                    var req = WebRequest.Create(BelreRel.Properties.Settings.Default.IdeskViewerURL);
                    req.Method = "HEAD";
                    req.Timeout = 30 * 1000;
                    HttpWebResponse remoteResponse = req.GetResponse() as HttpWebResponse;
                    if (remoteResponse.StatusCode == HttpStatusCode.OK)
                    {
                        bDirty = localInfo.LastWriteTime < remoteResponse.LastModified;
                    }
                    remoteResponse.Close();
                }
                catch (Exception e)
                {
                    log.Error("An exception is thrown in attempt to check whether Ibench Mobile EOP template is dirty or not", e);
                    bDirty = false;
                }
            }
            if (bDirty)
            {
                string url = BelreRel.Properties.Settings.Default.IdeskViewerURL;
                // Contains keeps a URL from being queued twice when validation runs again.
                if (!_DownloadUrlQueue.Contains(url))
                {
                    _DownloadUrlQueue.Enqueue(url);
                }
            }
            // Reset so the EOS template is judged on its own, independent of the prototype
            // template's result.
            bDirty = true;
            if (File.Exists(IDESKEOSVIEWERPATH))
            {
                try
                {
                    FileInfo localInfo = new FileInfo(IDESKEOSVIEWERPATH);
                    var req = WebRequest.Create(BelreRel.Properties.Settings.Default.IdeskEosViewerUrl);
                    req.Method = "HEAD";
                    req.Timeout = 30 * 1000;
                    HttpWebResponse remoteResponse = req.GetResponse() as HttpWebResponse;
                    if (remoteResponse.StatusCode == HttpStatusCode.OK)
                    {
                        bDirty = localInfo.LastWriteTime < remoteResponse.LastModified;
                    }
                    remoteResponse.Close();
                }
                catch (Exception e)
                {
                    log.Error("An exception is thrown in attempt to check whether Idesk EOS template is dirty or not", e);
                    bDirty = false;
                }
            }
            if (bDirty)
            {
                string url = BelreRel.Properties.Settings.Default.IdeskEosViewerUrl;
                if (!_DownloadUrlQueue.Contains(url))
                {
                    _DownloadUrlQueue.Enqueue(url);
                }
            }
            
            return _DownloadUrlQueue.Count > 0;
        }

        public void ValidateIdeskSystem()
        {
            // Shows the Idesk download window only when that hardware is present and something is
            // queued; && means no HEAD requests are made without the hardware.
            if (IsLeonar3doHardwarePresent && IsIdeskTemplateDirty())
            {
                // An open manager is reused. A new one gets a fresh random temp folder for
                // downloads and the shared queue object itself.
                if (IdeskDownloadManager == null)
                {
                    IdeskDownloadManager = new LorveVio.SharedComponent.IdeskDownloadManager();
                    IdeskDownloadManager.Closed += OnIdeskDownloadManagerClosed;
                    LorveVio.SharedComponent.ViewModel.IdeskDownloadManager viewModel = IdeskDownloadManager.DataContext as LorveVio.SharedComponent.ViewModel.IdeskDownloadManager;
                    if (viewModel != null)
                    {
                        string DownloadDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
                        System.IO.Directory.CreateDirectory(DownloadDirectory);
                        viewModel.DownloadFileUrlQueue = _DownloadUrlQueue;
                        viewModel.DownloadDirectory = DownloadDirectory;
                        viewModel.OnDownloadCompleted += OnDownloadIdeskFileCompleted;
                    }
                }
                IdeskDownloadManager.Show();
            }
        }

        private void OnIdeskDownloadManagerClosed(object sender, EventArgs args)
        {
            // After the download window closes, the interrupted open resumes with validation off
            // so the window does not come back: prototypes restart from EOPFilename and scenes
            // from _cachedSceneFilePath. Nothing resumes without a control, or in SIMULATION mode.
            IdeskDownloadManager = null;
            if (talmeZoControl != null)
            {
                switch (CurrentRunningMode)
                {
                    case RunningMode.SIMULATION:
                        break;
                    case RunningMode.PROTOTYPE:
                        StartOpenningEop(EOPFilename, false);
                        break;
                    case RunningMode.SCENE:
                        StartOpenningScene(_cachedSceneFilePath, false);
                        break;
                }
            }
        }

        private void OnDownloadIdeskFileCompleted(object viewModel)
        {
            // Copies each queued URL's file name found in the download folder into the user
            // simulation folder, overwriting the old template, e.g. a URL ending in
            // IdeskEosViewer.edz copies that file; closing the window then runs
            // OnIdeskDownloadManagerClosed.
            LorveVio.SharedComponent.ViewModel.IdeskDownloadManager vm = viewModel as LorveVio.SharedComponent.ViewModel.IdeskDownloadManager;
            if (vm != null)
            {
                vm.DownloadFileUrlQueue.ToList()
                    .ForEach((url) =>
                    {
                        string filename = Path.GetFileName(url);
                        string downloadedFile = Path.Combine(vm.DownloadDirectory, filename);
                        if (File.Exists(downloadedFile))
                        {
                            File.Copy(downloadedFile, System.IO.Path.Combine(Configurations.UserSimulationPath, filename), true);
                        }
                    });
            }
            if (IdeskDownloadManager != null)
            {
                IdeskDownloadManager.Close();
            }
        }

        /// <summary>
        /// Same check as IsIdeskTemplateDirty, applied to the Ibench prototype and EOS viewer
        /// templates and their settings URLs.
        /// </summary>
        public bool IsIbenchMobileTemplateDirty()
        {
            bool bDirty = true;
            if (File.Exists(IBENCHMOBILEPROTOTYPEVIEWERPATH))
            {
                try
                {
                    FileInfo localInfo = new FileInfo(IBENCHMOBILEPROTOTYPEVIEWERPATH);
                    var req = WebRequest.Create(BelreRel.Properties.Settings.Default.AlvavelIbenchMobileViewerURL);
                    req.Method = "HEAD";
                    req.Timeout = 30 * 1000;
                    HttpWebResponse remoteResponse = req.GetResponse() as HttpWebResponse;
                    if (remoteResponse.StatusCode == HttpStatusCode.OK)
                    {
                        bDirty = localInfo.LastWriteTime < remoteResponse.LastModified;
                    }
                    remoteResponse.Close();
                }
                catch (Exception e)
                {
                    log.Error("An exception is thrown in attempt to check whether Ibench Mobile EOP template is dirty or not", e);
                    bDirty = false;
                }
            }
            if (bDirty)
            {
                string url = BelreRel.Properties.Settings.Default.AlvavelIbenchMobileViewerURL;
                if (!_DownloadUrlQueue.Contains(url))
                {
                    _DownloadUrlQueue.Enqueue(url);
                }
            }
            bDirty = true;
            if (File.Exists(IBENCHMBOILEEOSVIEWERPATH))
            {
                try
                {
                    FileInfo localInfo = new FileInfo(IBENCHMBOILEEOSVIEWERPATH);
                    var req = WebRequest.Create(BelreRel.Properties.Settings.Default.IbenchMobileEosViewerUrl);
                    req.Method = "HEAD";
                    req.Timeout = 30 * 1000;
                    HttpWebResponse remoteResponse = req.GetResponse() as HttpWebResponse;
                    if (remoteResponse.StatusCode == HttpStatusCode.OK)
                    {
                        bDirty = localInfo.LastWriteTime < remoteResponse.LastModified;
                    }
                    remoteResponse.Close();
                }
                catch (Exception e)
                {
                    log.Error("An exception is thrown in attempt to check whether Ibench Mobile EOS template is dirty or not", e);
                    bDirty = false;
                }
            }
            if (bDirty)
            {
                string url = BelreRel.Properties.Settings.Default.IbenchMobileEosViewerUrl;
                if (!_DownloadUrlQueue.Contains(url))
                {
                    _DownloadUrlQueue.Enqueue(url);
                }
            }
            return _DownloadUrlQueue.Count > 0;
        }

        public void ValidateIbenchMobileSystem()
        {
            // Ibench counterpart of ValidateIdeskSystem, gated on IsZSpaceHardwarePresent.
            if (IsZSpaceHardwarePresent && IsIbenchMobileTemplateDirty())
            {
                if (IbenchDownloadManager == null)
                {
                    IbenchDownloadManager = new LorveVio.SharedComponent.IbenchMobileDownloadManager();
                    IbenchDownloadManager.Closed += OnIbenchDownloadManagerClosed;
                    LorveVio.SharedComponent.ViewModel.IbenchMobileDownloadManager viewModel = IbenchDownloadManager.DataContext as LorveVio.SharedComponent.ViewModel.IbenchMobileDownloadManager;
                    if (viewModel != null)
                    {
                        string DownloadDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
                        System.IO.Directory.CreateDirectory(DownloadDirectory);
                        viewModel.DownloadFileUrlQueue = _DownloadUrlQueue;
                        viewModel.DownloadDirectory = DownloadDirectory;
                        viewModel.OnDownloadCompleted += OnDownloadIbenchMobileFileCompleted;
                    }
                }
                IbenchDownloadManager.Show();
            }
        }

        private void OnIbenchDownloadManagerClosed(object sender, EventArgs args)
        {
            // Resumes the interrupted open in the same way as OnIdeskDownloadManagerClosed.
            IbenchDownloadManager = null;
            if (talmeZoControl != null)
            {
                switch (CurrentRunningMode)
                {
                    case RunningMode.SIMULATION:
                        break;
                    case RunningMode.PROTOTYPE:
                        StartOpenningEop(EOPFilename, false);
                        break;
                    case RunningMode.SCENE:
                        StartOpenningScene(_cachedSceneFilePath, false);
                        break;
                }
            }
        }

        private void OnDownloadIbenchMobileFileCompleted(object viewModel)
        {
            // Unlike the Idesk handler, this copies the manager's DownloadedFiles, which are full
            // paths, keeping each file's name in the user simulation folder.
            LorveVio.SharedComponent.ViewModel.IbenchMobileDownloadManager vm = viewModel as LorveVio.SharedComponent.ViewModel.IbenchMobileDownloadManager;
            if (vm != null)
            {
                vm.DownloadedFiles.ForEach(
                    (filename) =>
                    {
                        if (File.Exists(filename))
                        {
                            File.Copy(filename, System.IO.Path.Combine(Configurations.UserSimulationPath, System.IO.Path.GetFileName(filename)), true);
                        }
                    });
            }
            if (IbenchDownloadManager != null)
            {
                IbenchDownloadManager.Close();
            }
        }

        private void SubmitBugCommandExecute(object obj)
        {
            // Opens the bug report dialog modally with the Log folder under the application data
            // folder and the cached user name.
            BugReportWindow bugreportwindow = new BugReportWindow(
                System.IO.Path.Combine(App.GetCurrentApplicationData(),@"Log"),
                BelreRel.Properties.Settings.Default.CacheUserName);
            bugreportwindow.ShowDialog();
        }

        private void ShowApplicationSettingsCommandExecute(object obj)
        {
            new UserSettings() { Owner = _MainView }.ShowDialog();
        }

        /// <summary>
        /// Returns false without restarting when the requested file is already running, compared
        /// ignoring case; otherwise reuses or builds a control and starts it.
        /// </summary>
        private bool StartSimulation(string SimPath)
        {
            if (_IsTalmeZoRunning)
            {
                if (string.Compare(talmeZoControl.SimulationFile, SimPath, true) == 0)
                {
                    return false;
                }

                // A different file means the running control is torn down first. That also leaves
                // talmeZoControl null, so a new control is built below.
                StopCurrentTalmeZo();
            }
            if (talmeZoControl == null)
            {
                AxQuavoTro.AxControl2 newControl = new AxQuavoTro.AxControl2();
                System.Windows.Forms.Integration.WindowsFormsHost eonhostwindow = (_MainView as BelreRelWindow).eonhostwindow;
                eonhostwindow.Child = newControl;
                InitializeTalmeZo(newControl);
                // StopCurrentTalmeZo drops the old controller and every handler on it, including a
                // DeplayOpenEnvironment subscription made by StartOpenningScene. In scene mode it
                // is therefore attached again on the new controller.
                if (CurrentRunningMode == RunningMode.SCENE)
                {
                    _EonController.SimulationLoaded += DeplayOpenEnvironment;
                }
            }
            talmeZoControl.SimulationFile = SimPath;
            // Icube mode reads prototypes from the shared folder, otherwise from the local one.
            talmeZoControl.PrototypebaseURL = IsIcubeModeActivated ? Configurations.SharedPrototypesPath : Configurations.PrototypesPath;
            // talmeZoControl_OnStartComplete detaches itself, so attaching it here on every start
            // does not stack calls.
            talmeZoControl.OnStartComplete += this.talmeZoControl_OnStartComplete;
            // The user's engine stereo setting is saved before forcing the current rendering mode;
            // DeplayOpenEnvironment restores it once a scene's viewer has loaded.
            UserStereoMode = EonEngineUtils.StereoMode;
            EonEngineUtils.StereoMode = (int)this.CurrentRenderingMode;
            log.Debug("Starting TalmeZo with simulation file at " + talmeZoControl.SimulationFile);
            talmeZoControl.Start2(0);
            // This flag is true only while talmeZoControl is non-null; StopCurrentTalmeZo clears both
            // together.
            _IsTalmeZoRunning = true;
            return true;
        }

        public bool IsStereoLicensed
        {
            get
            {
                // Reads the profile only; the standalone license check used elsewhere is not part
                // of this value.
                return BelreRel.Model.ExperiencePlayerUserProfile.Instance.StereoEnabled();
            }
        }

        #region Functions

        /// <summary>
        /// Binds a new control: sets EonVersion from the control's version parts, e.g. parts 5, 0,
        /// 1 join to "5.0.1", switches on the GL and shader settings, builds the controller around
        /// the control and attaches its handlers. Runs once per new control, after it is placed in
        /// the host.
        /// </summary>
        public void InitializeTalmeZo(AxQuavoTro.AxControl2 talmezo)
        {
            talmeZoControl = talmezo;
            if (talmezo != null)
            {
                EonVersion = new Version(string.Join(".", (object[])talmezo.Version));
            }
            talmeZoControl.PrototypebaseURL = Configurations.PrototypesPath;
            EonEngineUtils.EnableGL = 1;
            EonEngineUtils.ShaderLanguage = 1;
            // The controller receives the field by ref. Only handlers stored in fields are
            // detached by ReleaseEonController; the swap-eye settings handler, OnTalmeZoEvent and
            // CloseApplicationRequested are attached without a stored delegate.
            _EonController = new LorveVioController(ref talmeZoControl);
            this.InitializeController(_EonController);
            stereoonhandler = new LorveVioController.StereoOnHandler(_EonController_StereoOn);
            _EonController.StereoOn += stereoonhandler;
            viewmodesethandler = new LorveVioController.ViewModeSetHandler(_EonController_ViewModeSet);
            _EonController.ViewModeSet += viewmodesethandler;
            simulationloadedhandler = new LorveVioController.SimulationLoadedHandler(_EonController_SimulationLoaded);
            _EonController.SimulationLoaded += simulationloadedhandler;
            planloadedhandler = new LorveVioController.PlanLoadedHandler(_EonController_PlanLoaded);
            _EonController.PlanLoaded += planloadedhandler;
            viewmakerhandler = new LorveVioController.ViewMakerUserDataCollectionUpdatedHandler(_EonController_ViewMakerUserDataCollectionUpdated);
            _EonController.ViewMakerUserDataCollectionUpdated += viewmakerhandler;
            loadhyperlinkhandler = new LorveVioController.LoadReadOnlyHyperlinkHandler(_EonController_LoadReadOnlyHyperlink);
            _EonController.LoadReadOnlyHyperlink += loadhyperlinkhandler;
            loadreadonlywikihandler = new LorveVioController.LoadReadOnlyWikiHandler(_EonController_LoadReadOnlyWiki);
            _EonController.LoadReadOnlyWiki += loadreadonlywikihandler;
            loadreadonlyqwikihandler = new LorveVioController.LoadReadOnlyQWikiHandler(_EonController_LoadReadOnlyQWiki);
            _EonController.LoadReadOnlyQWiki += loadreadonlyqwikihandler;
            stopqwikihandler = new LorveVioController.StopQWikiHandler(_EonController_StopQWiki);
            _EonController.StopQWiki += stopqwikihandler;
            gatetravelrequesthandler = new LorveVioController.GateTravelRequestHandler(this._EonController_GateTravelRequest);
            _EonController.GateTravelRequest += gatetravelrequesthandler;
            loadreadonlyyoutubehandler = new LorveVioController.LoadReadOnlyYoutubeHandler(_EonController_LoadReadOnlyYoutube);
            _EonController.LoadReadOnlyYoutube += loadreadonlyyoutubehandler;
            stereowaphandler = new LorveVioController.StereoSwapEyesHandler(_EonController_StereoSwapEyesChanged);
            _EonController.StereoSwapEyesChanged += stereowaphandler;
            _EonController.StereoSwapEyesChanged += MainWindowViewModel_StereoSwapEyesChanged;
            navigationModeHandler = new LorveVioController.NavigationmodeHandler(_EonController_NavigationModeChanged);
            _EonController.NavigationModeChanged += navigationModeHandler;
            _EonController.OnTalmeZoEvent += _EonController_OnTalmeZoEvent;
            _EonController.CloseApplicationRequested += _EonController_CloseApplicationRequested;
        }

        void MainWindowViewModel_StereoSwapEyesChanged(bool stereoSwapEyesValue)
        {
            // Persists each swap-eye change so prototype start and _EonController_PlanLoaded apply
            // it the next time.
            BelreRel.Properties.Settings.Default.SwapEyeState = stereoSwapEyesValue;
            BelreRel.Properties.Settings.Default.Save();
        }

        private void _EonController_CloseApplicationRequested()
        {
            // Unlike CloseApplicationCommandExecute, this path has no one-shot guard.
            if (RequestClose != null)
            {
                RequestClose.Invoke();
            }
        }

        private void _EonController_OnTalmeZoEvent(string _values)
        {
            // Engine events arrive as name=value. Everything after the first '=' becomes the
            // value, so "IbenchMobileViewer=a=b" gives name IbenchMobileViewer and value a=b; the
            // name match ignores case.
            string[] pairs = _values.Split(new[] { '=' });

            if (pairs.Length > 1)
            {
                try
                {
                    pairs[1] = _values.Substring(_values.IndexOf("=") + 1);
                }
                catch
                {
                    pairs[1] = _values.Split(new[] { '=' })[1];
                }
            }

            if (string.Compare(pairs[0], "IbenchMobileViewer", true) == 0)
            {
                try
                {
                    // Starts the viewer executable full screen with the interaction simulation and
                    // a JSON event naming the prototype; quotes are stripped from the value so it
                    // cannot break the quoted argument, e.g. value Car sends PrototypeName Car. A
                    // failed launch is only logged.
                    Process.Start(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"LorveVioViewer.exe"),
                        string.Format(@"-sim ""{0}"" -fullscreen -ev ""{{ \""PrototypeName\"": \""{1}\"" }}""",
                        IBENCHMOBILEINTERACTIONSIM, pairs[1].Replace("\"", string.Empty)));
                }
                catch (Exception e)
                {
                    log.Error("An error was encountered when opening Ibench Mobile Viewer!", e);
                }
            }
        }

        /// <summary>
        /// Detaches the handlers stored by InitializeTalmeZo, then disposes the controller. The
        /// controller is nulled, so a second call does nothing.
        /// </summary>
        private void ReleaseEonController()
        {
            if (_EonController != null)
            {
                if (stereoonhandler != null)
                {
                    _EonController.StereoOn -= stereoonhandler;
                    stereoonhandler = null;
                }
                if (viewmodesethandler != null)
                {
                    _EonController.ViewModeSet -= viewmodesethandler;
                    viewmodesethandler = null;
                }
                if (simulationloadedhandler != null)
                {
                    _EonController.SimulationLoaded -= simulationloadedhandler;
                    simulationloadedhandler = null;
                }
                if (planloadedhandler != null)
                {
                    _EonController.PlanLoaded -= planloadedhandler;
                    planloadedhandler = null;
                }
                if (viewmakerhandler != null)
                {
                    _EonController.ViewMakerUserDataCollectionUpdated -= viewmakerhandler;
                    viewmakerhandler = null;
                }
                if (loadhyperlinkhandler != null)
                {
                    _EonController.LoadReadOnlyHyperlink -= loadhyperlinkhandler;
                    loadhyperlinkhandler = null;
                }
                if (loadreadonlywikihandler != null)
                {
                    _EonController.LoadReadOnlyWiki -= loadreadonlywikihandler;
                    loadreadonlywikihandler = null;
                }
                if (loadreadonlyqwikihandler != null)
                {
                    _EonController.LoadReadOnlyQWiki -= loadreadonlyqwikihandler;
                    loadreadonlyqwikihandler = null;
                }
                if (stopqwikihandler != null)
                {
                    _EonController.StopQWiki -= stopqwikihandler;
                    stopqwikihandler = null;
                }
                if (gatetravelrequesthandler != null)
                {
                    _EonController.GateTravelRequest -= gatetravelrequesthandler;
                    gatetravelrequesthandler = null;
                }
                if (loadreadonlyyoutubehandler != null)
                {
                    _EonController.LoadReadOnlyYoutube -= loadreadonlyyoutubehandler;
                    loadreadonlyyoutubehandler = null;
                }
                if (stereowaphandler != null)
                {
                    _EonController.StereoSwapEyesChanged -= stereowaphandler;
                    stereowaphandler = null;
                }

                if (navigationModeHandler != null)
                {
                    _EonController.NavigationModeChanged -= navigationModeHandler;
                    navigationModeHandler = null;
                }
                // Disposed only after every stored handler has been detached.
                _EonController.Dispose();
                _EonController = null;
            }
        }

        void _EonController_ViewModeSet(int viewmode)
        {
            // When the engine reports 2D, the user is offered walk mode; the controller is checked
            // again after the modal prompt because it can have been released while the prompt was
            // open.
            if (viewmode == (int)LorveVioController.ViewMode.ViewMode2D)
            {
                MessageBoxResult result = System.Windows.MessageBox.Show("Camera Views Supported only in 3D Mode \n Do you want to Switch to 3D Walk mode?"
                      , "No Support in 2D Mode", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result == MessageBoxResult.Yes)
                {
                    if (_EonController == null)
                    {
                        return;
                    }
                    log.Debug("Set Navigation Mode to Walk");
                    _EonController.SetViewMode(LorveVioController.ViewMode.ViewMode3DWalk);
                    this.CurrentNavMode = NavMode.ThreeDWalk;
                }
            }
        }

        void _EonController_NavigationModeChanged(int mode)
        {
            // Any mode other than walk or orbit falls back to ThreeDWalk.
            switch (mode)
            {
                case (int)LorveVioController.NavigationMode.MODE_WALK:
                    CurrentNavMode = NavMode.ThreeDWalk;
                    break;
                case (int)LorveVioController.NavigationMode.MODE_ORBIT:
                    CurrentNavMode = NavMode.ThreeDOrbit;
                    break;
                default:
                    CurrentNavMode = NavMode.ThreeDWalk;
                    break;
            }
        }

        private void ShowPlanLoadingWindow()
        {
            try
            {
                // In PROTOTYPE mode the control first receives StartLoadingObject true. The window
                // is created once with the main view as owner and reused until
                // ClosePlanLoadingWindow; errors are only logged at debug level, so loading goes
                // on without the window.
                if (CurrentRunningMode == RunningMode.PROTOTYPE)
                {
                    if (talmeZoControl != null)
                    {
                        object param = true;
                        talmeZoControl.SendEvent("StartLoadingObject", ref param);
                    }
                }
                if (planloadwindow == null)
                {
                    planloadwindow = new PlanLoadingWindow();
                    planloadwindow.Owner = _MainView;
                }
                planloadwindow.Show();
            }
            catch (Exception e)
            {
                log.Debug("Error loading plan window load notification " + e);
            }
        }
        /// <summary>
        /// Routes a file to the opener for its extension after closing any loading window,
        /// defaulting rendering to NONSTEREO and refreshing the hardware flags the openers use to
        /// pick a viewer.
        /// </summary>
        public void OpenFileFromFilename(string filename)
        {
            ClosePlanLoadingWindow();
            if (StereoMode.NONE == CurrentRenderingMode)
            {
                CurrentRenderingMode = StereoMode.NONSTEREO;
            }
            UpdateZSpaceHardwareStatus();
            UpdateLeonar3doHardwareStatus();
            // Doubled backslashes collapse, e.g. C:\\x\\y.eos becomes C:\x\y.eos.
            string filePath = filename.Replace(@"\\", @"\");

            _CacheFilename = filePath;

            // Extension matching is exact, so .EOS or .Eop reaches the not-recognized message.
            // Simulations start directly and are recorded in recent documents; scenes and
            // prototypes go through their openers.
            if (System.IO.Path.GetExtension(filePath) == ".eoz" || System.IO.Path.GetExtension(filePath) == ".edz")
            {
                StartSimulation(filePath);
                CurrentRunningMode = RunningMode.SIMULATION;
                DocumentReferenceGenerator.AddDocumentReference(RecentDocuments, System.IO.Path.GetFileNameWithoutExtension(filePath), "EON Simulation", filePath, DocumentReferenceGenerator.DocumentType.Simulation);
            }else if (System.IO.Path.GetExtension(filePath) == ".eos"){
                StartOpenningScene(filePath);
            }
            else if (System.IO.Path.GetExtension(filePath) == ".eop")
            {
                StartOpenningEop(filePath);
            }
            else
            {
                System.Windows.MessageBox.Show(
                    "File type not recognized!",
                    "Error",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
        }

        void OpenEnvironmentCommandExecute(object obj)
        {
            // Needs a controller, so the dialog is not offered before any viewer has started. The
            // initial folder is the relative name Resources.
            if (_EonController == null)
            {
                return;
            }

            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = ""; // Default file name
            dlg.DefaultExt = ".eos"; // Default file extension
            dlg.Filter = "All EON Formats|*.edz;*.eoz;*.eos;*.eop|LorveVio Scene (*.eos)|*.eos|EON Simulation Files (*.edz, *.eoz)|*.edz;*.eoz|EON Prototypes (*.eop)|*.eop"; // Filter files by extension
            dlg.InitialDirectory = "Resources";
            dlg.Multiselect = false;
            // Show open file dialog box
            bool? result = dlg.ShowDialog(_MainView);

            if (result == true)
            {
                OpenFileFromFilename(dlg.FileName);
            }
        }

        /// <summary>
        /// Runs once per start because it detaches itself. For prototypes it sends the file name,
        /// goes full size and applies the saved swap-eye state; a missing file shows an error
        /// instead. Other modes only enable configuration.
        /// </summary>
        private void talmeZoControl_OnStartComplete(object sender, EventArgs e)
        {
            IsEonConfigEnabled = true;
            if (talmeZoControl != null)
            {
                talmeZoControl.OnStartComplete -= this.talmeZoControl_OnStartComplete;
            }
            switch (CurrentRunningMode)
            {
                case RunningMode.PROTOTYPE:
                    {
                        if (File.Exists(EOPFilename))
                        {
                            object param = EOPFilename;
                            talmeZoControl.OnEvent += talmeZoControl_OnEvent;
                            talmeZoControl.SendEvent("PrototypeName", ref param);
                            talmeZoControl.SetFullsize(1);
                            param = BelreRel.Properties.Settings.Default.SwapEyeState;
                            talmeZoControl.SendEvent("SwapEyes", ref param);
                        }
                        else
                        {
                            System.Windows.MessageBox.Show(
                                "Unable to locate " + EOPFilename,
                                "File access denied",
                                MessageBoxButton.OK,
                                MessageBoxImage.Error);
                        }
                    }
                    break;
            }
        }

        private void talmeZoControl_OnEvent(object sender, AxQuavoTro._IControlEvent_OnEventEvent e)
        {
            // Engine node CloseApplication closes the window through the one-shot close command.
            if (e.bstrNodeName == "CloseApplication")
            {
                CloseApplicationCommandExecute(null);
            }
        }

        /// <summary>
        /// One-shot SimulationLoaded handler attached by StartOpenningScene or StartSimulation:
        /// applies the three frame-packed stereo modes to the controller, shows the loading window,
        /// detaches itself, restores the engine stereo setting saved by StartSimulation, then opens
        /// the cached scene.
        /// </summary>
        void DeplayOpenEnvironment()
        {
            log.Debug("Openning scene");
            if (_CurrentRenderingMode == StereoMode.STEREO_ABOVEBELOW || _CurrentRenderingMode == StereoMode.STEREO_SIDEBYSIDE
                || _CurrentRenderingMode == StereoMode.STEREO_INTERLEAVE)
            {
                _EonController.SetStereoMode((int)CurrentRenderingMode);
            }
            ShowPlanLoadingWindow();
            _EonController.SimulationLoaded -= DeplayOpenEnvironment;
            EonEngineUtils.StereoMode = UserStereoMode;
            OpenEnvironment(_cachedSceneFilePath);
        }

        /// <summary>
        /// Returns true when the base accepts the request; the scene then downloads in the
        /// background and opens, and a download error reloads the previous scene from
        /// _SceneTravelHistory.
        /// </summary>
        protected override bool _EonController_GateTravelRequest(string json)
        {
            if (base._EonController_GateTravelRequest(json))
            {
                // destinationId is read as a string and converted, e.g. {"destinationId":"42"}
                // loads content 42; a non-numeric value throws here.
                int contentID = Convert.ToInt32((string)JObject.Parse(json)["destinationId"]);

                log.Debug("[Loading scene " + contentID + "] - receive load scene request");
                ShowPlanLoadingWindow();
                BackgroundWorker bw = new BackgroundWorker();
                bw.DoWork += delegate(object sender, DoWorkEventArgs e)
                {
                    int id = (int)e.Argument;
                    EonContent content = null;
                    var result = string.Empty;

                    log.Debug("[Loading scene " + contentID + "] - Access Exp Server for scene URL");
                    // get from online services
                    content = EEPortalServices.GetContent(id, FileFormat.Scene);

                    log.Debug("[Loading scene " + contentID + "] - Download scene file into local computer");
                    // Only content whose ColiseumType is Coliseum is downloaded; otherwise result
                    // stays empty and the completion handler reports a failure.
                    if (content != null && content.ColiseumType == ColiseumType.Coliseum)
                    {
                        BribeNor.UI.SharedComponent.Utilities.SceneUtils.DownloadContent(
                            content,
                            SceneUtils.ContentFormat.Scene,
                            out result);
                    }  
                    e.Result = result;
                };
                bw.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
                {
                    if (e.Error != null)
                    {
                        this.StatusMessage = "Fail";

                        log.Error("Fail to download scene from EEP", e.Error);
                        System.Windows.MessageBox.Show(
                            "Unable to load into 3D Scene", 
                            "Download Fail", 
                            MessageBoxButton.OK, 
                            MessageBoxImage.Warning);
                        ClosePlanLoadingWindow();

                        try
                        {
                            // Returns to the scene popped from history; an
                            // InvalidOperationException from the pop is only logged.
                            this.LoadSceneRequest(this._SceneTravelHistory.Pop());
                        }
                        catch (InvalidOperationException)
                        {
                            log.Error("Exception when trying to pop the _SceneTravelHistory");
                        }
                    }
                    else
                    {
                        this.StatusMessage = "Loaded";
                        string filename = e.Result as string;
                        // An empty path means nothing was downloaded; the user is told and the
                        // loading window closes without changing scene.
                        if (string.IsNullOrEmpty(filename))
                        {
                            log.Error("Fail to download scene from EEP", e.Error);
                            System.Windows.MessageBox.Show("Unable to load into 3D Scene", 
                                "Download Fail", 
                                MessageBoxButton.OK, 
                                MessageBoxImage.Warning);
                            ClosePlanLoadingWindow();
                        }
                        else if (filename != null)
                        {
                            log.Debug("[Loading scene " + contentID + "] - Opening scene file");
                            this.OpenEnvironment(filename);
                            // The download is counted with user id -1 after the scene starts
                            // opening.
                            EEPortalServices.IncreaseContentDownloadCount(
                                -1,
                                contentID);
                        }
                    }
                };
                StatusMessage = "Downloading from LorveVio Portal ...";
                bw.RunWorkerAsync(contentID);
                return true;
            }
            return false;
        }

        private void LoadSceneRequest(ExpScene scene)
        {
            // Null scenes and negative remote IDs are logged and ignored; an ID of zero is
            // accepted.
            if (scene == null || scene.SceneRemoteID < 0)
            {
                log.Error("Scene is empty or invalid");
            }
            else
            {
                ShowPlanLoadingWindow();
                this.OpenEnvironment(scene.ScenePath);
            }
        }

        /// <summary>
        /// Accepts only names ending in .eos, case-sensitive. The plan opens on a worker; on
        /// success the scene joins recent documents, the title becomes the scene name plus " -
        /// BelreRel 5.0" and the loading window shows its resource step, and
        /// _EonController_PlanLoaded closes it later.
        /// </summary>
        private void OpenEnvironment(string vFilename)
        {
            log.Debug("Trying to open file " + vFilename);
            if (!vFilename.EndsWith(".eos"))
            {
                log.Error("File extension is not .eos");
                System.Windows.MessageBox.Show("File is not a valid LorveVio scene file!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                ClosePlanLoadingWindow();
                return;
            }

            _recentOpenningScene = vFilename;

            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += delegate(object sender, DoWorkEventArgs e)
            {
                // Clearing the current application means a later APPLICATION-mode load sends no
                // license for it.
                _CurrentApplication = null;
                log.Debug("Open existing plan file " + vFilename);
                StatusMessage = "Loading 3D Scene..";
                // The completion handler calls UpdateStatus on planloadwindow, so the window must
                // still exist when OpenPlan finishes.
                _EonController.OpenPlan(vFilename, planloadwindow);
            };
            bw.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
            {
                if (e.Error != null)
                {
                    System.Windows.MessageBox.Show("File is not a valid LorveVio scene file!", "Error", MessageBoxButton.OK, MessageBoxImage.Error);
                    ClosePlanLoadingWindow();
                    log.Error("Exception when opennning scene", e.Error);
                }
                else
                {
                    DocumentReferenceGenerator.AddDocumentReference(
                        RecentDocuments,
                        _EonController.EOSInformation.SceneMetadata.Name,
                        _EonController.EOSInformation.SceneMetadata.Description,
                        vFilename,
                        DocumentReferenceGenerator.DocumentType.Scene);
                    WindowTitle = _EonController.EOSInformation.SceneMetadata.Name + " - BelreRel 5.0";
                    planloadwindow.UpdateStatus("Loading resources...");
                }
            };
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// One-shot guard: after the first close request, later ones return at once, even if
        /// RequestClose had no subscriber.
        /// </summary>
        bool _isCloseTrigger = false;
        void CloseApplicationCommandExecute(object obj)
        {
            if (_isCloseTrigger)
            {
                return;
            }
            _isCloseTrigger = true;

            if (RequestClose != null)
            {
                RequestClose.Invoke();
            }
        }

        /// <summary>
        /// Each view command sends its mode to the controller and then mirrors it in
        /// CurrentNavMode; without a controller nothing changes.
        /// </summary>
        void ThreeDWalkCommandExecute(object obj)
        {
            if (_EonController == null)
            {
                return;
            }
            _EonController.SetViewMode(LorveVioController.ViewMode.ViewMode3DWalk);
            this.CurrentNavMode = NavMode.ThreeDWalk;
        }

        void ThreeDOrbitCommandExecute(object obj)
        {
            if (_EonController == null)
            {
                return;
            }
            log.Debug("Set view mode to 3D Orbit View Mode");
            _EonController.SetViewMode(LorveVioController.ViewMode.ViewMode3D);
            this.CurrentNavMode = NavMode.ThreeDOrbit;
        }

        void TwoDModeCommandExecute(object obj)
        {
            if (_EonController == null)
            {
                return;
            }
            log.Debug("Set view mode to 2D View Mode");
            _EonController.SetViewMode(LorveVioController.ViewMode.ViewMode2D);
            this.CurrentNavMode = NavMode.TwoDView;
        }

        void FullScreenCommandExecute(object obj)
        {
            if (_EonController != null)
            {
                _EonController.SetFullSize(1);
            }
        }

        void HomeCommandExecute(object obj)
        {
            if (_EonController != null)
            {
                _EonController.GotoStartupPos();
            }
        }

        /// <summary>
        /// Counter for suggested screenshot names; it advances each time the dialog opens,
        /// cancelled or not, giving Creator Screen Grab1, then Creator Screen Grab2.
        /// </summary>
        private int _ScreenGrabNo = 1;
        void ScreenCaptureCommandExecute(object obj)
        {
            if (_EonController == null)
            {
                return;
            }

            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.FileName = "Creator Screen Grab" + _ScreenGrabNo++; // Default file name
            dlg.DefaultExt = ".png"; // Default file extension
            dlg.Filter = "Images (*.png)|*.png"; // Filter files by extension
            dlg.InitialDirectory = "Images";

            // Show save file dialog box
            bool? result = dlg.ShowDialog(_MainView);

            if (result == true)
            {
                string filePath = dlg.FileName.Replace(@"\\", @"\");
                log.Debug("Save screen grab to " + filePath);
                // Only paths ending in .png, case-sensitive, are captured; other names are dropped
                // without a message.
                if (filePath.EndsWith(".png"))
                {
                    _EonController.TakeScreenGab(filePath);
                }
            }
        }

        /// <summary>
        /// Must run before any viewer starts: StartSimulation, ChangeStereoMode and
        /// StopCurrentTalmeZo reach the host through this window.
        /// </summary>
        internal void PassingView(BelreRelWindow view)
        {
            _MainView = view;
        }

        public void StartAutoUpdateCheck()
        {
            // Does nothing when start-up checks are off; otherwise queues
            // ShowCheckForUpdates(true) on the dispatcher so it runs after the current work.
            if (BelreRel.Properties.Settings.Default.CheckForUpdateStartUp == false)
            {
                return;
            }

            Application.Current.Dispatcher.BeginInvoke(
                 new Action<bool>(autoupdate.ShowCheckForUpdates), true);
        }

        private void SendLicenseInformation(EonApplication app)
        {
            LicenseInfor licenseInfor = ApplicationRepositoryFactory.GetApplicationManager().GetLicenseInfo(app.ApplicationID);
            // EVALUATION sends trial mode; STANDARD and PROFESSIONAL send standard mode; any other
            // type sends nothing.
            switch (licenseInfor.LicenseType)
            {
                case LicenseType.EVALUATION:
                    _EonController.SendTrialModeCommand(app.ApplicationID);
                    break;
                case LicenseType.STANDARD:
                case LicenseType.PROFESSIONAL:
                    _EonController.SendStandardModeCommand(app.ApplicationID);
                    break;
            }
        }

        private void ClosePlanLoadingWindow()
        {
            // Repeated calls do nothing once the window is gone.
            if (planloadwindow != null)
            {
                planloadwindow.Close();
                planloadwindow = null;
            }
        }

        #endregion

        void _EonController_SimulationLoaded()
        {
            // After a viewer loads, scenes get the primary screen size, a display-change
            // subscription that resends it, and the stereo license flag; applications get their
            // license mode. Other modes do nothing.
            if (CurrentRunningMode == RunningMode.SCENE)
            {
                _EonController.SendPrimaryScreenSize(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
                Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(SystemEvents_DisplaySettingsChanged);
                bool bHasStereoLicense = BelreRel.Model.ExperiencePlayerUserProfile.Instance.StereoEnabled() || AlvavelStandaloneDynLoad.Instance.ValidateStereoLicense();
                _EonController.SendEventToEon("HasStereoLicense=" + Convert.ToString(bHasStereoLicense));
            }
            else if (CurrentRunningMode == RunningMode.APPLICATION)
            {
                if (_CurrentApplication != null)
                {
                    SendLicenseInformation(_CurrentApplication);
                }
            }
        }

        /// <summary>
        /// Opens a prototype: validates templates, picks a viewer by hardware and license, then
        /// either sends the prototype to a matching viewer already running or starts the viewer,
        /// whose OnStartComplete sends it.
        /// </summary>
        private void StartOpenningEop(string filename, bool bValidate = true)
        {
            ClosePlanLoadingWindow();
            CurrentRunningMode = RunningMode.PROTOTYPE;
            if (StereoMode.NONE == CurrentRenderingMode)
            {
                CurrentRenderingMode = StereoMode.NONSTEREO;
            }
            // Stored before validation so the download managers' Closed handlers can resume with
            // it. talmeZoControl_OnStartComplete sends it once the viewer starts.
            EOPFilename = filename;
            DocumentReferenceGenerator.AddDocumentReference(
                RecentDocuments,
                System.IO.Path.GetFileNameWithoutExtension(filename),
                "EON Prototype",
                EOPFilename,
                DocumentReferenceGenerator.DocumentType.Prototype);
            // While a download window is visible the open stops here; its Closed handler calls
            // back with bValidate false.
            if (bValidate)
            {
                ValidateIbenchMobileSystem();
                if (IbenchDownloadManager != null && IbenchDownloadManager.IsVisible)
                {
                    return;
                }
                ValidateIdeskSystem();
                if (IdeskDownloadManager != null && IdeskDownloadManager.IsVisible)
                {
                    return;
                }
            }
            // Default viewer; replaced only when the matching hardware is present, its template
            // exists and a license is found after the prompt loop.
            string SimPath = CREATORPROTOTYPEVIEWERPATH;
            if (IsZSpaceHardwarePresent && File.Exists(IBENCHMOBILEPROTOTYPEVIEWERPATH))
            {
                // Ibench Mobile License
                bool bLoop;
                // License prompt loop: OK closes with DialogResult false and ends the loop; Login,
                // offered only when not authenticated, closes with true, runs ForceLogin and
                // checks again. The license is read once more after the loop, since leaving it
                // does not prove one.
                do
                {
                    bLoop = false;
                    bool bIbenchLicense = BelreRel.Model.ExperiencePlayerUserProfile.Instance.IbenchMobileEnabled()
                        || AlvavelStandaloneDynLoad.Instance.ValidateIbenchMobileLicense();
                    if (!bIbenchLicense)
                    {
                        CustomMessageBox customDialog = new CustomMessageBox();
                        CustomMessageBoxViewModel viewModel = customDialog.DataContext as CustomMessageBoxViewModel;
                        viewModel.TitleBarCaption = "Ibench Mobile License";
                        viewModel.YesButtonLabel = "OK";
                        viewModel.YesButtonVisibility = Visibility.Visible;
                        viewModel.YesButtonCommand = new DelegateCommand<object>(MessageBox_Close);
                        viewModel.NoButtonVisibility = Visibility.Collapsed;
                        viewModel.CancelButtonVisibility = Visibility.Collapsed;
                        viewModel.CheckBoxVisibility = Visibility.Hidden;
                        StringBuilder sb = new StringBuilder();
                        sb.Append("Unable to detect a valid Ibench Mobile license.");
                        sb.Append(" Please contact our sales or support team to resolve this issue.");
                        if (!BelreRel.Model.ExperiencePlayerUserProfile.Instance.IsAuthenticated)
                        {
                            viewModel.NoButtonLabel = "Login";
                            viewModel.NoButtonVisibility = Visibility.Visible;
                            viewModel.NoButtonCommand = new DelegateCommand<object>(MessageBox_Login);
                            sb.Append("\nIf you activated the license in LorveVio Portal, ");
                            sb.Append("please login to your LorveVio account.");
                        }
                        viewModel.MessageBoxText = sb.ToString();
                        bool? result = customDialog.ShowDialog();
                        if (result.HasValue && result.Value)
                        {
                            ForceLogin();
                            bLoop = true;
                        }
                    }
                } while (bLoop);

                if (BelreRel.Model.ExperiencePlayerUserProfile.Instance.IbenchMobileEnabled()
                    || AlvavelStandaloneDynLoad.Instance.ValidateIbenchMobileLicense())
                {
                    SimPath = IBENCHMOBILEPROTOTYPEVIEWERPATH;
                    // This viewer forces full STEREO rendering, while the Idesk branch only turns
                    // NONSTEREO into interleaved.
                    CurrentRenderingMode = StereoMode.STEREO;
                }
            }
            else if (IsLeonar3doHardwarePresent && File.Exists(IDESKPROTOTYPEVIEWERPATH))
            {
                // Idesk license
                bool bLoop;
                do
                {
                    bLoop = false;
                    bool bIdeskLicense = BelreRel.Model.ExperiencePlayerUserProfile.Instance.IdeskEnabled()
                        || AlvavelStandaloneDynLoad.Instance.ValidateIdeskLicense();
                    if (!bIdeskLicense)
                    {
                        CustomMessageBox customDialog = new CustomMessageBox();
                        CustomMessageBoxViewModel viewModel = customDialog.DataContext as CustomMessageBoxViewModel;
                        viewModel.TitleBarCaption = "Idesk License";
                        viewModel.YesButtonLabel = "OK";
                        viewModel.YesButtonVisibility = Visibility.Visible;
                        viewModel.YesButtonCommand = new DelegateCommand<object>(MessageBox_Close);
                        viewModel.NoButtonVisibility = Visibility.Collapsed;
                        viewModel.CancelButtonVisibility = Visibility.Collapsed;
                        viewModel.CheckBoxVisibility = Visibility.Hidden;
                        StringBuilder sb = new StringBuilder();
                        sb.Append("Unable to detect a valid Idesk license.");
                        sb.Append(" Please contact our sales or support team to resolve this issue.");
                        if (!BelreRel.Model.ExperiencePlayerUserProfile.Instance.IsAuthenticated)
                        {
                            viewModel.NoButtonLabel = "Login";
                            viewModel.NoButtonVisibility = Visibility.Visible;
                            viewModel.NoButtonCommand = new DelegateCommand<object>(MessageBox_Login);
                            sb.Append("\nIf you activated the license in LorveVio Portal, ");
                            sb.Append("please login to your LorveVio account.");
                        }
                        viewModel.MessageBoxText = sb.ToString();
                        bool? result = customDialog.ShowDialog();
                        if (result.HasValue && result.Value)
                        {
                            ForceLogin();
                            bLoop = true;
                        }
                    }
                } while (bLoop);

                if (BelreRel.Model.ExperiencePlayerUserProfile.Instance.IdeskEnabled()
                    || AlvavelStandaloneDynLoad.Instance.ValidateIdeskLicense())
                {
                    SimPath = IDESKPROTOTYPEVIEWERPATH;
                    if (CurrentRenderingMode == StereoMode.NONSTEREO)
                    {
                        CurrentRenderingMode = StereoMode.STEREO_INTERLEAVE;
                    }
                }
            }
            bool bIsSameViewerRunning = false;
            // With the same viewer running, only the prototype name is sent and the view goes full
            // size, without a restart.
            if (talmeZoControl != null)
            {
                bIsSameViewerRunning = string.Compare(this.talmeZoControl.SimulationFile, SimPath, true) == 0;
            }

            if (_IsTalmeZoRunning)
            {
                if (bIsSameViewerRunning)
                {
                    object fileobj = EOPFilename;
                    talmeZoControl.SendEvent("PrototypeName", ref fileobj);
                    talmeZoControl.SetFullsize(1);
                    return;
                }
            }
            StartSimulation(SimPath);
        }

        void MessageBox_Close(object sender)
        {
            // The command parameter must be an element inside the dialog; DialogResult false tells
            // the license loops to stop.
            Window dialog = Window.GetWindow((DependencyObject)sender);
            dialog.DialogResult = false;
            dialog.Close();
        }

        void MessageBox_Login(object sender)
        {
            // DialogResult true makes the license loops run ForceLogin and check the license
            // again.
            Window dialog = Window.GetWindow((DependencyObject)sender);
            dialog.DialogResult = true;
            dialog.Close();
        }

        /// <summary>
        /// Opens a scene: validates templates, picks a viewer (Icube, Ibench, Idesk or the bundled
        /// one), then opens the scene in a matching running viewer or starts the viewer with
        /// DeplayOpenEnvironment queued to open it after load.
        /// </summary>
        private void StartOpenningScene(string vFilename, bool bValidate = true)
        {
            ClosePlanLoadingWindow();
            CurrentRunningMode = RunningMode.SCENE;
            if (StereoMode.NONE == CurrentRenderingMode)
            {
                CurrentRenderingMode = StereoMode.NONSTEREO;
            }
            if (bValidate)
            {
                ValidateIbenchMobileSystem();
                if (IbenchDownloadManager != null && IbenchDownloadManager.IsVisible)
                {
                    // The path is cached so the download window's Closed handler can resume this
                    // scene.
                    _cachedSceneFilePath = vFilename;
                    return;
                }
                ValidateIdeskSystem();
                if (IdeskDownloadManager != null && IdeskDownloadManager.IsVisible)
                {
                    _cachedSceneFilePath = vFilename;
                    return;
                }
            }
            string SimPath = CREATORSIMPATH;
            // Icube mode comes first and has no license or hardware check here; its viewer lives
            // in the shared user simulation folder and forces STEREO.
            if (IsIcubeModeActivated)
            {
                SimPath = System.IO.Path.Combine(Configurations.SharedUserSimulationPath, "IcubeEosViewer.eoz");
                CurrentRenderingMode = StereoMode.STEREO;
            }
            else if (IsZSpaceHardwarePresent && File.Exists(IBENCHMBOILEEOSVIEWERPATH))
            {
                // Ibench Mobile License
                bool bLoop;
                do
                {
                    bLoop = false;
                    bool bIbenchLicense = BelreRel.Model.ExperiencePlayerUserProfile.Instance.IbenchMobileEnabled()
                        || AlvavelStandaloneDynLoad.Instance.ValidateIbenchMobileLicense();
                    if (!bIbenchLicense)
                    {
                        CustomMessageBox customDialog = new CustomMessageBox();
                        CustomMessageBoxViewModel viewModel = customDialog.DataContext as CustomMessageBoxViewModel;
                        viewModel.TitleBarCaption = "Ibench Mobile License";
                        viewModel.YesButtonLabel = "OK";
                        viewModel.YesButtonVisibility = Visibility.Visible;
                        viewModel.YesButtonCommand = new DelegateCommand<object>(MessageBox_Close);
                        viewModel.NoButtonVisibility = Visibility.Collapsed;
                        viewModel.CancelButtonVisibility = Visibility.Collapsed;
                        viewModel.CheckBoxVisibility = Visibility.Hidden;
                        StringBuilder sb = new StringBuilder();
                        sb.Append("Unable to detect a valid Ibench Mobile license.");
                        sb.Append(" Please contact our sales or support team to resolve this issue.");
                        if (!BelreRel.Model.ExperiencePlayerUserProfile.Instance.IsAuthenticated)
                        {
                            viewModel.NoButtonLabel = "Login";
                            viewModel.NoButtonVisibility = Visibility.Visible;
                            viewModel.NoButtonCommand = new DelegateCommand<object>(MessageBox_Login);
                            sb.Append("\nIf you activated the license in LorveVio Portal, ");
                            sb.Append("please login to your LorveVio account.");
                        }
                        viewModel.MessageBoxText = sb.ToString();
                        bool? result = customDialog.ShowDialog();
                        if (result.HasValue && result.Value)
                        {
                            ForceLogin();
                            bLoop = true;
                        }
                    }
                } while (bLoop);

                if (BelreRel.Model.ExperiencePlayerUserProfile.Instance.IbenchMobileEnabled()
                    || AlvavelStandaloneDynLoad.Instance.ValidateIbenchMobileLicense())
                {
                    SimPath = IBENCHMBOILEEOSVIEWERPATH;
                    CurrentRenderingMode = StereoMode.STEREO;
                }
            }
            else if (IsLeonar3doHardwarePresent && File.Exists(IDESKEOSVIEWERPATH))
            {
                // Idesk License
                bool bLoop;
                do
                {
                    bLoop = false;
                    bool bIdeskLicense = BelreRel.Model.ExperiencePlayerUserProfile.Instance.IdeskEnabled()
                        || AlvavelStandaloneDynLoad.Instance.ValidateIdeskLicense();
                    if (!bIdeskLicense)
                    {
                        CustomMessageBox customDialog = new CustomMessageBox();
                        CustomMessageBoxViewModel viewModel = customDialog.DataContext as CustomMessageBoxViewModel;
                        viewModel.TitleBarCaption = "Idesk License";
                        viewModel.YesButtonLabel = "OK";
                        viewModel.YesButtonVisibility = Visibility.Visible;
                        viewModel.YesButtonCommand = new DelegateCommand<object>(MessageBox_Close);
                        viewModel.NoButtonVisibility = Visibility.Collapsed;
                        viewModel.CancelButtonVisibility = Visibility.Collapsed;
                        viewModel.CheckBoxVisibility = Visibility.Hidden;
                        StringBuilder sb = new StringBuilder();
                        sb.Append("Unable to detect a valid Idesk license.");
                        sb.Append(" Please contact our sales or support team to resolve this issue.");
                        if (!BelreRel.Model.ExperiencePlayerUserProfile.Instance.IsAuthenticated)
                        {
                            viewModel.NoButtonLabel = "Login";
                            viewModel.NoButtonVisibility = Visibility.Visible;
                            viewModel.NoButtonCommand = new DelegateCommand<object>(MessageBox_Login);
                            sb.Append("\nIf you activated the license in LorveVio Portal, ");
                            sb.Append("please login to your LorveVio account.");
                        }
                        viewModel.MessageBoxText = sb.ToString();
                        bool? result = customDialog.ShowDialog();
                        if (result.HasValue && result.Value)
                        {
                            ForceLogin();
                            bLoop = true;
                        }
                    }
                } while (bLoop);

                if (BelreRel.Model.ExperiencePlayerUserProfile.Instance.IdeskEnabled()
                    || AlvavelStandaloneDynLoad.Instance.ValidateIdeskLicense())
                {
                    SimPath = IDESKEOSVIEWERPATH;
                    if (CurrentRenderingMode == StereoMode.NONSTEREO)
                    {
                        CurrentRenderingMode = StereoMode.STEREO_INTERLEAVE;
                    }
                }
            } else {
                SimPath = CREATORSIMPATH;
            }

            // Any rendering mode other than NONSTEREO counts as stereo.
            IsStereoSimulation = !(this.CurrentRenderingMode == StereoMode.NONSTEREO);

            bool bIsSameViewerRunning = false;
            if (talmeZoControl != null)
            {
                bIsSameViewerRunning = string.Compare(this.talmeZoControl.SimulationFile, SimPath, true) == 0;
            }
            // The loading window is shown before branching, so both the direct open and the
            // restart show it.
            ShowPlanLoadingWindow();
            if(_IsTalmeZoRunning){
                if (bIsSameViewerRunning)
                {
                    OpenEnvironment(vFilename);
                    return;
                }
            }
            // Attached before the viewer starts so the load event is not missed;
            // _cachedSceneFilePath is the path DeplayOpenEnvironment opens.
            _EonController.SimulationLoaded += new LorveVioController.SimulationLoadedHandler(DeplayOpenEnvironment);
            _cachedSceneFilePath = vFilename;
            StartSimulation(SimPath);
        }

        void SystemEvents_DisplaySettingsChanged(object sender, EventArgs args)
        {
            // Resends the primary screen size whenever display settings change.
            _EonController.SendPrimaryScreenSize(SystemParameters.PrimaryScreenWidth, SystemParameters.PrimaryScreenHeight);
        }

        public void FileOpenCommand_Execute(object sender, ExecutedRoutedEventArgs e)
        {
            // Only IDocumentReference parameters open; the location's LocalPath goes through
            // OpenFileFromFilename like a chosen file.
            if (e.Parameter is IDocumentReference)
            {
                OpenFileFromFilename((e.Parameter as IDocumentReference).Location.LocalPath);
            }
        }

        private void ShowHelpCommandExecute(object obj)
        {
            // Opens the support FAQ under the configured site URL through the shell.
            Process.Start(new ProcessStartInfo(BelreRel.Properties.Settings.Default.AlvavelExpWebUrl + @"/support/experience-faq.aspx") { UseShellExecute = true });
        }

        private void ShowExperienceJournalCommandExecute(object obj)
        {
            // When the journal closes with a scene selected, history is unwound to that scene and
            // it loads, the engine gets GateTravelResponse=True, and the journal stays enabled
            // only while history remains. Closing without a selection changes nothing.
            ExpTravelJournal travelJournal = this.ShowExperienceJournal();
            if (travelJournal != null)
            {
                LorveVio.SharedComponent.ViewModel.ExpTravelJournalViewModel vm = travelJournal.DataContext as LorveVio.SharedComponent.ViewModel.ExpTravelJournalViewModel;
                if (vm != null)
                {
                    travelJournal.Closed +=
                        (sender, e) =>
                        {
                            if (vm.SelectedScene != null)
                            {
                                try
                                {
                                    this.LoadSceneRequest(this._SceneTravelHistory.PopTo(vm.SelectedScene.ID));
                                }
                                catch (InvalidOperationException)
                                {
                                    log.Error("Exception when trying to pop the _SceneTravelHistory");
                                }

                                _EonController.SendEventToEon("GateTravelResponse=" + true.ToString());
                                this.ExpJournalEnabled = _SceneTravelHistory.Count > 0;
                            }
                        };
                }
            }
        }

        /// <summary>
        /// Shows the login dialog only when not authenticated and returns the authentication state
        /// afterwards, so a cancelled dialog gives false.
        /// </summary>
        private bool ForceLogin()
        {
            log.Debug("Forcelogin value of isauthenticated is " + BelreRel.Model.ExperiencePlayerUserProfile.Instance.IsAuthenticated);
            if (!BelreRel.Model.ExperiencePlayerUserProfile.Instance.IsAuthenticated)
            {
                LoginDialog dlg = new LoginDialog() { Owner = _MainView };
                dlg.ShowDialog();

                if (!BelreRel.Model.ExperiencePlayerUserProfile.Instance.IsAuthenticated)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Shows the application list, then stops if the application is installed. A failed login
        /// with ShutdownPlayerIfNotAuthenticated closes the player; otherwise the download uses the
        /// profile's user ID and a failure is reported.
        /// </summary>
        public void DownloadandInstallEonApplication(int applicationid, bool ShutdownPlayerIfNotAuthenticated)
        {
            ApplicationSelected = true;
            if (LocalApplicationList.IsMelroNoInstalled(applicationid))
            {
                System.Windows.MessageBox.Show(
                    _MainView,
                    "Eon application already installed!",
                    "Application Found",
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);
                return;
            }
            if (!ForceLogin())
            {
                if (ShutdownPlayerIfNotAuthenticated)
                {
                    if (RequestClose != null)
                    {
                        RequestClose.Invoke();
                    }
                    else
                    {
                        Application.Current.Shutdown();
                    }
                    return;
                }
            }
            if (!LocalApplicationList.DownloadandInstallEonApplication(BelreRel.Model.ExperiencePlayerUserProfile.Instance.UserID, applicationid))
            {
                System.Windows.MessageBox.Show(
                    "Unable to download the EON Application, please try again later!",
                    "EON Application download error",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Needs a login. After a successful activation, if the running application is this one, it
        /// receives its new license mode and the workspace is shown.
        /// </summary>
        void ActivateLicenseCommandExecute(object obj)
        {
            EonApplication app = obj as EonApplication;

            if (!this.ForceLogin())
            {
                return;
            }

            ActivateLicense dlg = new ActivateLicense(app) { Owner = _MainView };
            dlg.ShowDialog();

            if (dlg.LicenseActivated)
            {
                System.Windows.MessageBox.Show(
                    "License key was successfully activated!",
                    "Activation successful",
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);

                if (app == this._CurrentApplication)
                {
                    WorkspaceSelected = true;
                    this.SendLicenseInformation(app);
                }                
            }
        }

        void ViewAppInfoCommandExecute(object obj)
        {
            EonApplication app = obj as EonApplication;
            AlvavelApplicationInfo dlg = new AlvavelApplicationInfo(app) { Owner = _MainView };
            dlg.ShowDialog();
        }

        void DeleteAppCommandExecute(object obj)
        {
            EonApplication app = obj as EonApplication;
            // Removes the application only after OK; any other answer keeps it.
            if (System.Windows.MessageBox.Show("Are you sure you want to delete the EON Application?", "Delete EON Application", MessageBoxButton.OKCancel, MessageBoxImage.Question) == MessageBoxResult.OK)
            {
                LocalApplicationList.RemoveEonApplication(app);
            }
        }

        void ShowAppHelpCommandExecute(object obj)
        {
            EonApplication app = obj as EonApplication;
            string url = app.ApplicationHelpUrl;

            // An empty help URL is skipped; otherwise it opens through the shell.
            if (!url.Equals(string.Empty))
            {
                Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
            }
        }

        void UpdateAppCommandExecute(object obj)
        {
            EonApplication app = obj as EonApplication;
            app.StartAppUpgrade();
        }

        /// <summary>
        /// Blocks unlicensed applications. A different application whose normal simulation file
        /// exists restarts the viewer in APPLICATION mode with stereo off; the same application
        /// keeps running. Either way the workspace is shown.
        /// </summary>
        void RunAppCommandExecute(object obj)
        {
            EonApplication app = obj as EonApplication;
            if (!app.HasValidLicense())
            {
                Globals.showCustomMessage(
                        _MainView,
                        "You don't have the license to run the EON Application, it may have expired.  http://www.store.example/buy.aspx",
                        "Buy Now!");

                return;
            }
            
            if (_CurrentApplication != app && System.IO.File.Exists(app.NormalSimulationFile))
            {
                IsStereoSimulation = false;
                CurrentRunningMode = RunningMode.APPLICATION;
                _CurrentApplication = app;
                StartSimulation(app.NormalSimulationFile);
            }

            WorkspaceSelected = true;
        }

        void ZoomExtentsCommandExecute(object obj)
        {
            if (_EonController == null)
            {
                return;
            }
            _EonController.ZoomExtents();
        }

        /// <summary>
        /// This method overrides the LorveVio Base MainWindowViewModel's method
        /// </summary>
        public override void UpdateZSpaceHardwareStatus()
        {
            // Exceptions from the base hardware probe are logged, not thrown, so opening goes on
            // with whatever flags the base call left.
            try
            {
                base.UpdateZSpaceHardwareStatus();
            }
            catch (Exception e)
            {
                log.Error("Encountered exception while trying to update status of zSpace hardware.", e);
            }
        }

        /// <summary>
        /// This method overrides the LorveVio Base MainWindowViewModel's method
        /// </summary>
        public override void UpdateLeonar3doHardwareStatus()
        {
            // Same handling as UpdateZSpaceHardwareStatus for the Idesk hardware probe.
            try
            {
                 base.UpdateLeonar3doHardwareStatus();
            }
            catch (Exception e)
            {
                log.Error("Encountered exception while trying to update status of Idesk hardware.", e);
            }
        }

        /// <summary>
        /// Final step after a plan loads: refreshes hardware flags, sends engine settings and, in
        /// Icube mode, the shared repository paths, locks the plan and sets the player mode,
        /// adjusts full size and eye swap, then closes the loading window.
        /// </summary>
        void _EonController_PlanLoaded()
        {
            if (_EonController == null)
            {
                return;
            }

            UpdateZSpaceHardwareStatus();
            UpdateLeonar3doHardwareStatus();

            if (_EonController != null)
            {
                _EonController.SendEventToEon("IsQwikiEnabled=False");
                if (IsIcubeModeActivated)
                {
                    _EonController.SendEventToEon("RepositoryPath=" + Configurations.SharedRepositoryPath);
                    _EonController.SendEventToEon("UserRepositoryPath=" + Configurations.SharedUserRepositoryPath);
                    _EonController.SendEventToEon("PrototypesPath=" + Configurations.SharedPrototypesPath);
                }
            }
            if (_EonController != null)
            {
                _EonController.LockPlan();
                _EonController.BelreRelMode();
            }
            // With IsZSpaceHardwarePresent the view goes full size; without it the saved swap-eye
            // state is applied. Idesk hardware or Icube mode also go full size.
            if (IsZSpaceHardwarePresent)
            {
                talmeZoControl.SetFullsize(1);
            }
            else
            {
                _EonController.SwapEye(BelreRel.Properties.Settings.Default.SwapEyeState);
            }

            if (IsLeonar3doHardwarePresent || IsIcubeModeActivated)
            {
                talmeZoControl.SetFullsize(1);
            }
            log.Debug("[Loading scene] - Finish initializing resources");
            StatusMessage = "Ready";
            ClosePlanLoadingWindow();
            // Above-below and side-by-side scenes also switch to full screen.
            if (_CurrentRenderingMode == StereoMode.STEREO_ABOVEBELOW || _CurrentRenderingMode == StereoMode.STEREO_SIDEBYSIDE)
            {
                FullScreenCommandExecute(null);
            }
        }

        private void SwapEyeCommandExecute(object obj)
        {
            // Toggles from the current IsEyeSwapped; the controller's change event then saves the
            // new state.
            _EonController.SwapEye(!IsEyeSwapped);
        }

        private void OpenStereoOptimizerCommandExecute(object obj)
        {
            _EonController.OpenStereoOptimizer(!IsStereoOptimizerDisplayed);
        }

        private void OpenFarClipConfigurationCommandExecute(object obj)
        {
            // Flips the flag first and passes the new value, so each call opens or closes the
            // panel.
            IsClippingChangerDisplayed = !IsClippingChangerDisplayed;
            _EonController.OpenFarClipConfiguration(IsClippingChangerDisplayed);
        }

        private void SetZeroParallaxToSelectedObjCommandExecute(object obj)
        {
            // The prompt appears only while the optimizer is enabled; after the first accepted
            // call the flag is off and later calls set zero parallax without asking.
            if (!IsStereoOptimizerEnabled ||
                System.Windows.MessageBoxResult.Yes ==
                System.Windows.MessageBox.Show(
                    @"You will not be able to set parallax distance manually until " +
                    @"BelreRel is restarted after this operation." + "\n\n" +
                    @"Do you want to continue?",
                    @"Disable Stereo Optimizer", System.Windows.MessageBoxButton.YesNo,
                    System.Windows.MessageBoxImage.Warning))
            {
                IsStereoOptimizerEnabled = false;
                _EonController.SetZeroParallax();
            }
        }

        private void StereoOnOffCommandExecute(object obj)
        {
            _EonController.SetStereoOnOff();
        }

        bool MelroNoStereoRunnable(EonApplication app)
        {
            // A null application counts as not runnable in stereo.
            return app != null && app.StereoEnabled();
        }

        public bool CanRunEonAppinStereo()
        {
            // Reports the missing license and turns stereo off when the current application is
            // absent or not stereo-enabled.
            if (!MelroNoStereoRunnable(_CurrentApplication))
            {
                Globals.showCustomMessage(
                        _MainView,
                        "Stereoscopic 3D license missing. Please activate your license first. Or, please purchase stereoscopic 3D license for this application from  http://www.store.example/buy.aspx",
                        "Buy Now!");
                IsStereoSimulation = false;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Applies a rendering mode by restarting content for the running mode. SCENE and PROTOTYPE
        /// reopen _CacheFilename through their openers with validation, so nothing restarts when no
        /// file came through OpenFileFromFilename; SIMULATION only records the mode.
        /// </summary>
        public void SwitchCurrentViewMode(StereoMode mode)
        {
            this.CurrentRenderingMode = mode;
            if (CurrentRunningMode == RunningMode.SCENE)
            {
                IsStereoSimulation = StereoMode.NONSTEREO != mode;
                if (!string.IsNullOrWhiteSpace(_CacheFilename))
                {
                    StartOpenningScene(_CacheFilename);
                }
            }
            else if (CurrentRunningMode == RunningMode.APPLICATION)
            {
                // Requires _CurrentApplication.
                switch (mode)
                {
                    // Each stereo mode has its own application simulation file; StartSimulation
                    // returns early when that file is already running.
                    case StereoMode.STEREO:
                        StartSimulation(_CurrentApplication.QuadbufferStereoSimulationFilePath);
                        IsStereoSimulation = true;
                        break;

                    case StereoMode.STEREO_INTERLEAVE:
                        StartSimulation(_CurrentApplication.InterleavedStereoSimulationFilePath);
                        IsStereoSimulation = true;
                        break;

                    case StereoMode.STEREO_ABOVEBELOW:
                        StartSimulation(_CurrentApplication.AboveBelowStereoSimulationFilePath);
                        IsStereoSimulation = true;
                        break;

                    case StereoMode.STEREO_SIDEBYSIDE:
                        StartSimulation(_CurrentApplication.LeftRightStereoSimulationFilePath);
                        IsStereoSimulation = true;
                        break;

                    // NONSTEREO and any other value fall back to the normal simulation file.
                    default:
                        StartSimulation(_CurrentApplication.NormalSimulationFile);
                        IsStereoSimulation = false;
                        break;
                }
            }
            else if (CurrentRunningMode == RunningMode.PROTOTYPE)
            {
                if (!string.IsNullOrWhiteSpace(_CacheFilename))
                {
                    StartOpenningEop(_CacheFilename);
                }
            }
        }

        void ShowLicenseToolCommandExecute(object obj)
        {
            Globals.ExecuteLicenseTool();
        }

        void ShowAboutUsCommandExecute(object obj)
        {
            // Non-modal About box sharing the updater; on close it either shows the
            // ready-to-install notice or starts the download.
            AboutBox aboutboxwindow = new AboutBox(autoupdate, PoweredByEon);
            aboutboxwindow.Owner = _MainView;

            aboutboxwindow.DialogClose += delegate(AboutBox aboutboxwindow1)
            {
                if (aboutboxwindow1.LaunchInstaller)
                {
                    this.autoupdate.ShowDownloadCompleteNotification();
                }
                else if (aboutboxwindow1.ActivateDownload)
                {
                    this.autoupdate.ShowDownloadUpdate();
                }
            };

            aboutboxwindow.Show();
        }

        public void LoadViewpointCommandExecute(object obj)
        {
            // Sends the selected viewpoint's position in ViewMakerUserData; with nothing selected
            // IndexOf gives -1 and that value is sent.
            _EonController.LoadCameraView(this.ViewMakerUserData.IndexOf(this.SelectedViewpoint));
        }

        private void _EonController_ViewMakerUserDataCollectionUpdated(string jsArray)
        {
            // Replaces ViewMakerUserData from the engine's JSON array. The walk follows sibling
            // links and stops at the first element that is not an object; only viewpoints whose
            // IsAvailable is false are added, each with the controller attached. Malformed JSON
            // makes JArray.Parse throw.
            JArray jarray = JArray.Parse(jsArray);
            if (jarray != null)
            {
                ViewMakerUserData.Clear();
                for (JObject jObject = jarray.First as JObject; jObject != null; jObject = jObject.Next as JObject)
                {
                    Viewpoint newViewpoint = new Viewpoint();
                    newViewpoint.FromJson(jObject);
                    if (!newViewpoint.IsAvailable)
                    {
                        newViewpoint.EonController = _EonController;
                        ViewMakerUserData.Add(newViewpoint);
                    }
                }
            }
        }

        void CheckForProductUpdateCommandExecute(object obj)
        {
            // An open update window is brought forward instead of starting a second check.
            if (autoupdate.ActiveUpdateWindow != null)
            {
                autoupdate.ActiveUpdateWindow.Activate();
                return;
            }

            autoupdate.ShowCheckForUpdates(false);
        }

        void LogoutCommandExecute(object obj)
        {
            // Logs the profile out, then the embedded page, passing the profile's username as read
            // after Logout.
            BelreRel.Model.ExperiencePlayerUserProfile.Instance.Logout();
            _webcontrol.LogOutHomePage(BelreRel.Model.ExperiencePlayerUserProfile.Instance.Username);
        }

        private BelreRel.Controller.EEPlayerWebController _webcontrol = null;

        /// <summary>
        /// Wraps the embedded browser: an expired session logs in again with the stored
        /// credentials, and a page download request installs the application without closing the
        /// player on a failed login.
        /// </summary>
        public void InitializeEXPWebBrowser(System.Windows.Controls.WebBrowser web)
        {
            _webcontrol = new EEPlayerWebController(web);

            _webcontrol.SessionExpired +=
                delegate()
                {
                    log.Info("Session Expired. Auto logging in");
                    _webcontrol.NavigateHomePage(
                        BelreRel.Model.ExperiencePlayerUserProfile.Instance.Username,
                        BelreRel.Model.ExperiencePlayerUserProfile.Instance.Password);
                };
            _webcontrol.DownloadApplicationRequested += delegate(int ApplicationId)
            {
                log.Info("Download Application Request is received");
                DownloadandInstallEonApplication(ApplicationId, false);
            };
        }
        
        /// <summary>
        /// Runs start-up content. A local path opens directly; a remote ContentID above zero
        /// downloads in the background for a non-APPLICATION mode; an ApplicationID above zero in
        /// APPLICATION mode installs it, closing the player if login fails. Anything else does
        /// nothing.
        /// </summary>
        public void FinalInitialize()
        {
            if (IsLoadContentOnStartup)
            {
                if ((ContentLoadingMode == LoadingMode.Local) && (!string.IsNullOrEmpty(LocalContentPath)))
                {
                    OpenFileFromFilename(LocalContentPath);
                    return;
                }
                if (ContentLoadingMode == LoadingMode.Remote && ContentID > 0 && RequestedRunningMode != RunningMode.APPLICATION)
                {
                    // Closing first makes ShowPlanLoadingWindow build a fresh window.
                    ClosePlanLoadingWindow();
                    ShowPlanLoadingWindow();
                    BackgroundWorker Downloadcontentworker = new BackgroundWorker();
                    Downloadcontentworker.DoWork += delegate(object sender, DoWorkEventArgs e)
                    {
                        EonContent content = null;
                        var result = string.Empty;

                        if (RequestedRunningMode == RunningMode.SCENE)
                        {
                            content = EEPortalServices.GetContent(ContentID, FileFormat.Scene);
                            if (content != null)
                            {
                                BribeNor.UI.SharedComponent.Utilities.SceneUtils.DownloadContent(
                                    content, 
                                    SceneUtils.ContentFormat.Scene, 
                                    out result);
                            }
                        }
                        else if (RequestedRunningMode == RunningMode.PROTOTYPE)
                        {
                            content = EEPortalServices.GetContent(ContentID, FileFormat.Prototype);
                            if (content != null)
                            {
                                BribeNor.UI.SharedComponent.Utilities.SceneUtils.DownloadContent(
                                    content,
                                    SceneUtils.ContentFormat.Component,
                                    out result);
                            }
                        }
                        else if (RequestedRunningMode == RunningMode.SIMULATION)
                        {
                            // Simulations try Eoz first and fall back to Edz when nothing or an ID
                            // of zero or less comes back.
                            content = EEPortalServices.GetContent(ContentID, FileFormat.Eoz);
                            if (content == null || content.ID <= 0)
                            {
                                content = EEPortalServices.GetContent(ContentID, FileFormat.Edz);
                            }

                            if (content != null)
                            {
                                BribeNor.UI.SharedComponent.Utilities.SceneUtils.DownloadContent(
                                    content,
                                    SceneUtils.ContentFormat.Simulation,
                                    out result);
                            }
                        }
                        e.Result = result;
                    };
                    Downloadcontentworker.RunWorkerCompleted += delegate(object sender, RunWorkerCompletedEventArgs e)
                    {
                        if (e.Error != null)
                        {
                            this.StatusMessage = "Fail";
                            log.Error("Fail to download scene from EEP", e.Error);
                            System.Windows.MessageBox.Show("Unable to load into 3D Scene", "Download Fail", MessageBoxButton.OK, MessageBoxImage.Warning);
                            ClosePlanLoadingWindow();
                            return;
                        }
                        else
                        {
                            this.StatusMessage = "Loaded";
                            string filename = e.Result as string;
                            if (string.IsNullOrEmpty(filename))
                            {
                                log.Error("Fail to download scene from EEP", e.Error);
                                System.Windows.MessageBox.Show("Unable to load into 3D Scene", "Download Fail", MessageBoxButton.OK, MessageBoxImage.Warning);
                                ClosePlanLoadingWindow();
                                return;
                            }
                            else
                            {
                                // The file then goes through OpenFileFromFilename, so its
                                // extension picks the opener and it becomes _CacheFilename.
                                EEPortalServices.IncreaseContentDownloadCount(CylaDor.ExperienceServices.Configurations.DefaultUserid, ContentID);
                                OpenFileFromFilename(filename);
                            }
                        }
                    };
                    StatusMessage = "Downloading from LorveVio Portal ...";
                    Downloadcontentworker.RunWorkerAsync();
                }
                else if (RequestedRunningMode == RunningMode.APPLICATION && ApplicationID > 0)
                {
                    DownloadandInstallEonApplication(ApplicationID, true);
                }
            }
        }

        public bool CanRunEonSceneStereo()
        {
            // Login comes first and && short-circuits, so a refused login skips the license
            // checks.
            return ForceLogin() && (BelreRel.Model.ExperiencePlayerUserProfile.Instance.StereoEnabled() || AlvavelStandaloneDynLoad.Instance.ValidateStereoLicense());
        }

        /// <summary>
        /// Detaches the control from the window's host, then drops the controller and its handlers.
        /// _MainView must be an BelreRelWindow by now.
        /// </summary>
        public void StopCurrentTalmeZo()
        {
            if (talmeZoControl != null)
            {
                System.Windows.Forms.Integration.WindowsFormsHost eonhostwindow = (_MainView as BelreRelWindow).eonhostwindow;
                eonhostwindow.Child = null;
                this.ReleaseEonController();
                talmeZoControl = null;
                _IsTalmeZoRunning = false;
            }
        }

        public override void OnProcessExit(object sender, EventArgs e)
        {
            // Hooks Disposed before stopping, so Application.Current.Shutdown runs once the
            // control has been disposed; a control already disposed or disposing gets no hook.
            AxQuavoTro.AxControl2 control = talmeZoControl;
            if (control != null && !control.IsDisposed && !control.Disposing)
            {
                control.Disposed += OnTalmeZoStopCompletedShutdown;
            }
            StopCurrentTalmeZo();
            base.OnProcessExit(sender, e);
        }

        private void OnTalmeZoStopCompletedShutdown(object sender, EventArgs e)
        {
            // Detaches itself before shutting down so it cannot run twice for the same control.
            AxQuavoTro.AxControl2 control = sender as AxQuavoTro.AxControl2;
            if (control != null)
            {
                control.Disposed -= OnTalmeZoStopCompletedShutdown;
            }
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Returns false when the mode would not change or the license prompt is dismissed. NONE
        /// stands for the engine's current stereo setting cast to StereoMode.
        /// </summary>
        public bool ChangeStereoMode(StereoMode stereoMode)
        {
            if (StereoMode.NONE == stereoMode)
            {
                stereoMode = (StereoMode)LorveVio.SharedComponent.Utilities.EonEngineUtils.StereoMode;
            }
            if (this.CurrentRenderingMode == stereoMode)
            {
                return false;
            }

            // Any stereo target needs a license; unlike the openers, dismissing the prompt with OK
            // returns false at once.
            if (stereoMode != StereoMode.NONSTEREO)
            {
                bool bLoop;
                // Stereo license
                do
                {
                    bLoop = false;
                    bool bLicense = BelreRel.Model.ExperiencePlayerUserProfile.Instance.StereoEnabled()
                        || AlvavelStandaloneDynLoad.Instance.ValidateStereoLicense();
                    if (!bLicense)
                    {
                        CustomMessageBox customDialog = new CustomMessageBox();
                        CustomMessageBoxViewModel viewModel = customDialog.DataContext as CustomMessageBoxViewModel;
                        viewModel.TitleBarCaption = "Stereo License";
                        viewModel.YesButtonLabel = "OK";
                        viewModel.YesButtonVisibility = Visibility.Visible;
                        viewModel.YesButtonCommand = new DelegateCommand<object>(MessageBox_Close);
                        viewModel.NoButtonVisibility = Visibility.Collapsed;
                        viewModel.CancelButtonVisibility = Visibility.Collapsed;
                        viewModel.CheckBoxVisibility = Visibility.Hidden;
                        StringBuilder sb = new StringBuilder();
                        sb.Append("Unable to detect a valid stereo license.");
                        sb.Append(" Please contact our sales or support team to resolve this issue.");
                        if (!BelreRel.Model.ExperiencePlayerUserProfile.Instance.IsAuthenticated)
                        {
                            viewModel.NoButtonLabel = "Login";
                            viewModel.NoButtonVisibility = Visibility.Visible;
                            viewModel.NoButtonCommand = new DelegateCommand<object>(MessageBox_Login);
                            sb.Append("\nIf you activated the license in LorveVio Portal, ");
                            sb.Append("please login to your LorveVio account.");
                        }
                        viewModel.MessageBoxText = sb.ToString();
                        bool? result = customDialog.ShowDialog();
                        if (result.HasValue && result.Value)
                        {
                            ForceLogin();
                            bLoop = true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                } while (bLoop);
            }

            // The control is rebuilt only when STEREO is on either side, e.g. NONSTEREO to STEREO
            // rebuilds, while NONSTEREO to STEREO_INTERLEAVE is applied to the running controller.
            bool changeTalmeZo = (StereoMode.STEREO == this.CurrentRenderingMode || StereoMode.STEREO == stereoMode);
            if (changeTalmeZo)
            {
                this.StopCurrentTalmeZo();
                AxQuavoTro.AxControl2 newControl = new AxQuavoTro.AxControl2();
                System.Windows.Forms.Integration.WindowsFormsHost eonhostwindow = (_MainView as BelreRelWindow).eonhostwindow;
                eonhostwindow.Child = newControl;
                // The window's stereo start-complete handler is attached before InitializeTalmeZo and
                // SwitchCurrentViewMode. SwitchCurrentViewMode is what starts the simulation, and
                // StartSimulation then reuses this control instead of building another.
                newControl.OnStartComplete += (_MainView as BelreRelWindow).talmeZoControl_OnStereoStartComplete;
                InitializeTalmeZo(newControl);
                SwitchCurrentViewMode(stereoMode);
            }
            else
            {
                // In-place change: stereo flag, rendering mode, engine stereo mode, then stereo
                // enabled or disabled.
                IsStereoSimulation = !(StereoMode.NONSTEREO == stereoMode);
                this.CurrentRenderingMode = stereoMode;
                _EonController.SetStereoMode((int)stereoMode);
                _EonController.EnableStereo(IsStereoSimulation);
            }
            return true;
        }
        #endregion
    }
}
