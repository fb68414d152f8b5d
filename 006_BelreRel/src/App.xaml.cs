/*
 * Starts the WPF application and decides from the first command-line argument what it opens. The
 * constructor points the first log4net file appender at a new timestamped file under a per-user
 * data folder. It also lifts the outgoing connection limit, logs and absorbs UI-thread exceptions,
 * and hooks an exit step that releases the application manager. OnStartup turns the argument into
 * a StartupMode with ParseCommandArgumentForStartupMode and stores it in ApplicationStartupMode.
 * For meeting modes it hands control to a ColiseumManager. For every other mode it configures a
 * MainWindowViewModel for local or remote content, binds it to a new BelreRelWindow and shows it.
 */
using System.Windows;
using iC3D_Client;
using System.Diagnostics;
using BelreRel.ViewModel;
using System;
using BelreRel.View;
using LorveVio.SharedComponent.ViewModel;
using log4net;
using LorveVio.SharedComponent;
using System.Windows.Threading;
using BelreRel.Model;
using System.Reflection;
using ApplicationRepository;
using log4net.Repository;
using log4net.Appender;
using System.IO;
using System.Net;

namespace BelreRel
{
    public partial class App : Application
    {
        #region PrivateNetworkSearch
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Builds the log file name from the local time with no zero padding. For example, day 5,
        /// month 3, hour 9, minute 7, second 3 and millisecond 45 give
        /// "log_eeplayer_5_3_&lt;year&gt;_9_7_3_45.txt". Including milliseconds keeps launches a
        /// second apart from sharing a file name.
        /// </summary>
        private string GetLogFilePath()
        {
            DateTime now = DateTime.Now;

            return "log_eeplayer_" + now.Day + "_" + now.Month + "_" + now.Year + "_" + now.Hour + "_" + now.Minute + "_" + now.Second + "_" + now.Millisecond + ".txt";
        }
        #endregion PrivateNetworkSearch

        #region ConstructorDestructor
        public App()
        {
            
            // The loop walks the appenders already configured in the default log4net repository.
            // Only the first FileAppender found is redirected, because of the break; any further
            // file appenders keep their configured paths.
            ILoggerRepository currentLog = LogManager.GetRepository();
            DispatcherUnhandledException += this.App_DispatcherUnhandledException;

            foreach (IAppender appender in currentLog.GetAppenders())
            {
                if (appender is FileAppender)
                {
                    FileAppender fileAppender = (FileAppender)appender;
                    // GetCurrentApplicationData creates the base folder if it is missing and
                    // returns it without a trailing separator, so the separator is added here. The
                    // Log subfolder is created separately.
                    string logPath = GetCurrentApplicationData() + "\\Log";
                    if (!Directory.Exists(logPath))
                    {
                        Directory.CreateDirectory(logPath);
                    }

                    fileAppender.File = logPath + "\\" + GetLogFilePath();
                    // log4net applies a changed File value only after ActivateOptions, so from
                    // here on the appender writes to the new file.
                    fileAppender.ActivateOptions();
                    break;
                }
            }

            // this is to make sure we can make multiple requests to the web service
            // by default .Net Framework 4.0 set maximum to default 2 concurrent connection
            ServicePointManager.DefaultConnectionLimit = int.MaxValue;

            // Runs once per process, in the constructor, so it happens before WPF calls OnStartup
            // and before any window is created.
            LorveVio.Control.ContentRepository.Utility.CreateRepository();
            this.Exit += App_Exit;
        }

        /// <summary>
        /// Raised when the application shuts down, after the windows have closed, so the
        /// application manager is released as the last step.
        /// </summary>
        void App_Exit(object sender, ExitEventArgs e)
        {
            ApplicationRepositoryFactory.GetApplicationManager().Release();
        }

        /// <summary>
        /// Setting Handled keeps the dispatcher running after the error is logged, so an exception
        /// on the UI thread does not end the process.
        /// </summary>
        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            log.Error("An unhandled error occured.", e.Exception);
            e.Handled = true;
        }
        #endregion ConstructorDestructor

        public static StartupMode ParseCommandArgumentForStartupMode(string[] arg)
        {
            StartupMode startupMode = StartupMode.NormalPlayer;
            if (arg.Length >= 1)
            {
                string firstArg = arg[0];
                log.Debug("OnStartup - argument is " + firstArg);
                if (firstArg.Equals("COLISEUMMODE"))
                {
                    startupMode = StartupMode.NormalColiseum;
                }
                else if (firstArg.StartsWith("creator://"))
                {
                    if (firstArg.Contains("joinmeeting_"))
                    {
                        startupMode = StartupMode.JoinMeeting;
                    }
                    else if (firstArg.Contains("startmeeting_"))
                    {
                        startupMode = StartupMode.StartMeeting;
                    }
                    else if (firstArg.Contains("eonapplication_"))
                    {
                        startupMode = StartupMode.LoadApplication;
                    }
                    else if (firstArg.Contains("environment_"))
                    {
                        startupMode = StartupMode.LoadScene;
                    }
                    else if (firstArg.Contains("component_"))
                    {
                        startupMode = StartupMode.LoadPrototype;
                    }
                    else if (firstArg.Contains("simulation_"))
                    {
                        startupMode = StartupMode.LoadSimulation;
                    }
                }
                else
                {
                    startupMode = StartupMode.NormalPlayer;
                }
            }
            else
            {
                startupMode = StartupMode.NormalPlayer;
            }

            return startupMode;
        }

        
        /// <summary>
        /// Set once at the start of OnStartup, before any window or meeting connection is created.
        /// It is public so other code can read how the process was launched.
        /// </summary>
        public StartupMode ApplicationStartupMode;
        /// <summary>
        /// Override that process startup argument passed to the Application.
        /// How the application start up will determined by the startup argument in this fact.
        /// </summary>
        /// <param name="e">StartupEventArgs</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            log.Info("---- START BELREREL. VERSION: " + Assembly.GetExecutingAssembly().GetName().Version.ToString() + " ----");

            this.ApplicationStartupMode = ParseCommandArgumentForStartupMode(e.Args);

            // The two Coliseum modes create no MainWindow here; what appears next is left to
            // ColiseumManager. Each remaining case builds its own view model and window.
            switch (this.ApplicationStartupMode)
            {
                case StartupMode.NormalColiseum:
                    {
                        IColiseum coliseumConnection = new ColiseumManager();
                        coliseumConnection.JoinMeeting();
                        break;
                    }
                case StartupMode.JoinMeeting:
                    {
                        // Any id of zero or less counts as invalid. The user is then warned and
                        // JoinMeeting is called without an id, which the message text says shows a
                        // dialog for entering one.
                        int meetingId = Globals.ExtractMeetingIdForJoinMeeting(e.Args[0]);
                        IColiseum coliseumConnection = new ColiseumManager();
                        if (meetingId > 0)
                        {
                            coliseumConnection.JoinMeeting(meetingId);
                        }
                        else
                        {
                            MessageBox.Show("Invalid Meeting ID is provided.  Please input the correct Meeting ID in the next dialog.");
                            coliseumConnection.JoinMeeting();
                        }
                        break;
                    }
                case StartupMode.StartMeeting:
                    {
                        int eonApplicationId;
                        int meetingId;
                        // Both ids come back through out parameters from the same argument.
                        // MeetNow takes them in the order meetingId, then application id.
                        Globals.ExtractMeetingIdForStartMeeting(e.Args[0], out eonApplicationId, out meetingId);
                        IColiseum coliseumConnection = new ColiseumManager();
                        coliseumConnection.MeetNow(meetingId, eonApplicationId);
                        break;
                    }
                case StartupMode.NormalPlayer:
                    {
                        bool isLocalContentLoad = false;
                        string localFilePath = string.Empty;
                        if (e.Args.Length >= 1)
                        {
                            string arg = e.Args[0];
                            if (Globals.CheckArgument(arg) == Globals.LoadProtocol.local_file)
                            {
                                // Collapses doubled backslashes while keeping the two leading
                                // backslashes of a UNC path. For example, "\\\srv\\dir\f" is
                                // trimmed to "srv\\dir\f", reduced to "srv\dir\f" and prefixed
                                // back to "\\srv\dir\f". A local "C:\\dir\\f" becomes "C:\dir\f".
                                localFilePath = arg.StartsWith("\\\\") ? "\\\\" + arg.TrimStart('\\').Replace("\\\\", "\\") : arg.Replace("\\\\", "\\");
                                // Content loads at startup only when the normalized file exists.
                                // Otherwise the window opens in Local mode with the path set but
                                // nothing loaded.
                                if (System.IO.File.Exists(localFilePath))
                                {
                                    isLocalContentLoad = true;
                                }
                            }
                        }

                        MainWindowViewModel mainWindowVM = new MainWindowViewModel
                        {
                            IsLoadContentOnStartup = isLocalContentLoad,
                            ContentLoadingMode = LoadingMode.Local,
                            LocalContentPath = localFilePath
                        };
                        // Assigning Application.MainWindow before Show makes this the main window.
                        // Subscribing to RequestClose lets the view model close its own view
                        // without holding a reference to it.
                        MainWindow = new BelreRelWindow();
                        MainWindow.DataContext = mainWindowVM;
                        mainWindowVM.RequestClose += MainWindow.Close;
                        // When the window closes, OnProcessExit is forwarded only if the window's
                        // DataContext is a LorveVioMainWindowViewModel at that moment. The same
                        // handler is repeated in every window-opening case below.
                        MainWindow.Closed += (sender, ev) =>
                        {
                            {
                                if (sender is BelreRelWindow)
                                {
                                    BelreRelWindow exp = sender as BelreRelWindow;
                                    if (exp.DataContext is LorveVioMainWindowViewModel)
                                    {
                                        ((LorveVioMainWindowViewModel)exp.DataContext).OnProcessExit(sender, ev);
                                    }
                                }
                            }
                        };
                        MainWindow.Show();
                        break;
                    }
                case StartupMode.LoadApplication:
                    {
                        int applicationId;
                        int userId;
                        // The extractor fills userId and applicationId from the URI, in that
                        // order. Only applicationId is handed to the view model.
                        Globals.ExtractApplicationIDForDownload(e.Args[0], out userId, out applicationId);

                        // Remote modes are told apart by RequestedRunningMode. The application
                        // case sets ApplicationID, while the prototype, scene and simulation cases
                        // set ContentID.
                        MainWindowViewModel mainWindowVM = new MainWindowViewModel
                        {
                            RequestedRunningMode = RunningMode.APPLICATION,
                            IsLoadContentOnStartup = true,
                            ContentLoadingMode = LoadingMode.Remote,
                            ApplicationID = applicationId
                        };
                        MainWindow = new BelreRelWindow();
                        MainWindow.DataContext = mainWindowVM;
                        mainWindowVM.RequestClose += MainWindow.Close;
                        MainWindow.Closed += (sender, ev) =>
                        {
                            {
                                if (sender is BelreRelWindow)
                                {
                                    BelreRelWindow exp = sender as BelreRelWindow;
                                    if (exp.DataContext is LorveVioMainWindowViewModel)
                                    {
                                        ((LorveVioMainWindowViewModel)exp.DataContext).OnProcessExit(sender, ev);
                                    }
                                }
                            }
                        };
                        MainWindow.Show();

                        break;
                    }
                case StartupMode.LoadPrototype:
                    {
                        int componentId = Globals.ExtractPrototypeIdForLoading(e.Args[0]);

                        // A component id taken from a "component_" URI is loaded as a PROTOTYPE
                        // through ContentID.
                        MainWindowViewModel mainWindowVM = new MainWindowViewModel
                        {
                            RequestedRunningMode = RunningMode.PROTOTYPE,
                            IsLoadContentOnStartup = true,
                            ContentLoadingMode = LoadingMode.Remote,
                            ContentID = componentId
                        };
                        MainWindow = new BelreRelWindow();
                        MainWindow.DataContext = mainWindowVM;
                        mainWindowVM.RequestClose += MainWindow.Close;
                        MainWindow.Closed += (sender, ev) =>
                        {
                            {
                                if (sender is BelreRelWindow)
                                {
                                    BelreRelWindow exp = sender as BelreRelWindow;
                                    if (exp.DataContext is LorveVioMainWindowViewModel)
                                    {
                                        ((LorveVioMainWindowViewModel)exp.DataContext).OnProcessExit(sender, ev);
                                    }
                                }
                            }
                        };
                        MainWindow.Show();
                       
                        break;
                    }
                case StartupMode.LoadScene:
                    {
                        int sceneId = Globals.ExtractSceneIdForLoading(e.Args[0]);

                        // An "environment_" URI maps to LoadScene, so its id is loaded with
                        // running mode SCENE.
                        MainWindowViewModel mainWindowVM = new MainWindowViewModel
                        {
                            RequestedRunningMode = RunningMode.SCENE,
                            IsLoadContentOnStartup = true,
                            ContentLoadingMode = LoadingMode.Remote,
                            ContentID = sceneId
                        };
                        MainWindow = new BelreRelWindow();
                        MainWindow.DataContext = mainWindowVM;
                        mainWindowVM.RequestClose += MainWindow.Close;
                        MainWindow.Closed += (sender, ev) =>
                        {
                            {
                                if (sender is BelreRelWindow)
                                {
                                    BelreRelWindow exp = sender as BelreRelWindow;
                                    if (exp.DataContext is LorveVioMainWindowViewModel)
                                    {
                                        ((LorveVioMainWindowViewModel)exp.DataContext).OnProcessExit(sender, ev);
                                    }
                                }
                            }
                        };
                        MainWindow.Show();

                        break;
                    }
                case StartupMode.LoadSimulation:
                    {
                        int simulationId = Globals.ExtractSimulationIdForLoading(e.Args[0]);

                        // A "simulation_" URI's id is loaded with running mode SIMULATION, again
                        // through ContentID.
                        MainWindowViewModel mainWindowVM = new MainWindowViewModel
                        {
                            RequestedRunningMode = RunningMode.SIMULATION,
                            IsLoadContentOnStartup = true,
                            ContentLoadingMode = LoadingMode.Remote,
                            ContentID = simulationId
                        };
                        MainWindow = new BelreRelWindow();
                        MainWindow.DataContext = mainWindowVM;
                        mainWindowVM.RequestClose += MainWindow.Close;
                        MainWindow.Closed += (sender, ev) =>
                        {
                            {
                                if (sender is BelreRelWindow)
                                {
                                    BelreRelWindow exp = sender as BelreRelWindow;
                                    if (exp.DataContext is LorveVioMainWindowViewModel)
                                    {
                                        ((LorveVioMainWindowViewModel)exp.DataContext).OnProcessExit(sender, ev);
                                    }
                                }
                            }
                        };
                        MainWindow.Show();
                        break;
                    }
            }
        }

        /// <summary>
        /// Returns a fixed subfolder of the current user's roaming application-data folder,
        /// creating it if absent. It is checked on every call, so callers can use the path without
        /// creating it themselves.
        /// </summary>
        public static string GetCurrentApplicationData()
        {
            string appDir = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData), "Contoso Vision\\BelreRel");
            if (!System.IO.Directory.Exists(appDir))
            {
                Directory.CreateDirectory(appDir);
            }

            return appDir;
        }
    }
}
