/*
 * Keeps the program to one running process by building on the Visual Basic application base: a
 * later launch hands its command line to the first process and then exits. The first launch shows
 * a splash screen and runs the WPF App on the calling thread until the App ends. Each forwarded
 * command line is moved onto the App's Dispatcher and parsed into a startup mode. Depending on the
 * mode, it either restarts the App or fills in the main window's view model with content to load
 * and runs its FinalInitialize again.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using Microsoft.VisualBasic.ApplicationServices;
using ApplicationRepository;
using System.Linq;
using BelreRel.View;
using BelreRel.ViewModel;
using LorveVio.SharedComponent;
using System.IO;

namespace BelreRel
{
    /// <summary>
    /// This class controls the whole process for a single application instance:
    /// http://msdn.microsoft.com/en-us/aa231270
    /// </summary>
    public class SingleInstanceManager : WindowsFormsApplicationBase
    {
        #region Fields
        /// <summary>
        /// Set in OnStartup and replaced on every restart. OnStartupNextInstance dereferences it,
        /// so it must already be set when a second launch is forwarded.
        /// </summary>
        private App app;
        #endregion

        #region Constructor
        /// <summary> Constructor
        /// </summary>
        public SingleInstanceManager()
        {
            // With this flag set, a later launch does not run OnStartup itself. Its arguments are
            // delivered to the first process through OnStartupNextInstance.
            this.IsSingleInstance = true;
        }
        #endregion
        #region Overridden Methods

        /// <summary> Override to create a main application window and run the application.
        /// </summary>
        /// <returns></returns>
        protected override bool OnStartup(Microsoft.VisualBasic.ApplicationServices.StartupEventArgs e)
        {
            SplashScreen splash = new SplashScreen("resources/images/EONSplashscreen_EXPERIENCEPLAYER_JULY_2011.png");
            // Passing true closes the splash screen automatically once the application has
            // finished loading.
            splash.Show(true);

            app = new App();
            app.InitializeComponent();
            // Run blocks until the App shuts down, so OnStartup only returns after the UI is gone.
            app.Run();
            // Returning false stops the base class from going on to its own Windows Forms run loop
            // after the App has already finished.
            return false;
        }

        private ReadOnlyCollection<string> _commandLine;

        /// <summary> Processes a new instance of an application.
        /// </summary>
        /// <param name="eventArgs">eventArgs</param>
        protected override void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs)
        {
            // Raised off the UI thread, so the forwarded arguments are handled on the app's Dispatcher.
            app.Dispatcher.Invoke(() => StartupNextInstance(eventArgs));
        }

        /// <summary>
        /// Runs on the App's Dispatcher thread. The existing window is brought forward first, and
        /// only then do the new arguments decide what happens to the running App.
        /// </summary>
        private void StartupNextInstance(StartupNextInstanceEventArgs eventArgs)
        {
            // Lets the base class raise its StartupNextInstance event before the App is handled
            // here.
            base.OnStartupNextInstance(eventArgs);

            //We already have an instance, go and use it 
            if (app.MainWindow != null)
            {
                //use current window 
                app.MainWindow.Activate();
            }
            else
            {
                //try use the first one if we can
                if (app.Windows.Count > 0)
                {
                    app.Windows[0].Activate();
                }
            }
            // The mode comes from all forwarded arguments, but the load branches below read only
            // the first argument.
            StartupMode sm = App.ParseCommandArgumentForStartupMode(eventArgs.CommandLine.ToArray());

            var eonwindow = app.MainWindow as BelreRelWindow;
            if (eonwindow != null)
            {
                var mainViewModel = eonwindow.DataContext as BelreRel.ViewModel.MainWindowViewModel;
                // Meeting modes are not handled in place. The current App is told to shut down,
                // and OnStartup, which never reads its argument, builds and runs a new App behind
                // a new splash screen.
                if (sm == StartupMode.JoinMeeting || sm == StartupMode.NormalColiseum || sm == StartupMode.StartMeeting)
                {
                    app.Shutdown();
                    OnStartup(null);
                }
                else if(sm == StartupMode.LoadPrototype || sm == StartupMode.LoadSimulation || sm == StartupMode.LoadScene || sm == StartupMode.LoadApplication)
                {
                    // Every load branch follows the same steps: it extracts the id from the first
                    // argument, sets the running mode, asks for remote loading on startup, stores
                    // the id and calls FinalInitialize last, once the request is complete. The
                    // application case stores its id in ApplicationID instead of ContentID.
                    switch (sm)
                    {
                        case StartupMode.LoadPrototype:
                            int protoid = Globals.ExtractPrototypeIdForLoading(eventArgs.CommandLine.ToArray()[0]);
                            mainViewModel.RequestedRunningMode = RunningMode.PROTOTYPE;
                            mainViewModel.IsLoadContentOnStartup = true;
                            mainViewModel.ContentLoadingMode = LoadingMode.Remote;
                            mainViewModel.ContentID = protoid;
                            mainViewModel.FinalInitialize();
                            break;

                        case StartupMode.LoadSimulation:
                            int simuid = Globals.ExtractSimulationIdForLoading(eventArgs.CommandLine.ToArray()[0]);
                            mainViewModel.RequestedRunningMode = RunningMode.SIMULATION;
                            mainViewModel.IsLoadContentOnStartup = true;
                            mainViewModel.ContentLoadingMode = LoadingMode.Remote;
                            mainViewModel.ContentID = simuid;
                            mainViewModel.FinalInitialize();
                            break;
                        case StartupMode.LoadScene:
                            int sceneid = Globals.ExtractSceneIdForLoading(eventArgs.CommandLine.ToArray()[0]);
                            mainViewModel.RequestedRunningMode = RunningMode.SCENE;
                            mainViewModel.IsLoadContentOnStartup = true;
                            mainViewModel.ContentLoadingMode = LoadingMode.Remote;
                            mainViewModel.ContentID = sceneid;
                            mainViewModel.FinalInitialize();
                            break;
                        case StartupMode.LoadApplication:
                            int userId;
                            int applicationId;
                            Globals.ExtractApplicationIDForDownload(eventArgs.CommandLine.ToArray()[0], out userId, out applicationId);
                            mainViewModel.RequestedRunningMode = RunningMode.APPLICATION;
                            mainViewModel.IsLoadContentOnStartup = true;
                            mainViewModel.ContentLoadingMode = LoadingMode.Remote;
                            mainViewModel.ApplicationID = applicationId;
                            mainViewModel.FinalInitialize();
                            break;
                    }
                   
                }
                else if (sm == StartupMode.NormalPlayer)
                {
                    // Without a usable local file, this branch still initialises again, but with
                    // loading switched off and an empty path.
                    bool isloading = false;
                    string localsceneid = string.Empty;
                    if (eventArgs.CommandLine.ToArray().Length >= 1)
                    {
                        string commandline = eventArgs.CommandLine.ToArray()[0];
                        Globals.LoadProtocol lp = Globals.CheckArgument(commandline);
                        if (lp == Globals.LoadProtocol.local_file)
                        {
                            // Doubled backslashes are collapsed, so C:\\dir\\file becomes
                            // C:\dir\file; the leading \\ of a network path stays.
                            localsceneid = commandline.StartsWith("\\\\") ? "\\\\" + commandline.TrimStart('\\').Replace("\\\\", @"\") : commandline.Replace("\\\\", @"\");
                            // The converted path is stored even when the file is missing; only the
                            // loading flag depends on whether the file exists.
                            if (System.IO.File.Exists(localsceneid))
                            {
                                isloading = true;
                            }
                        }
                    }

                    mainViewModel.IsLoadContentOnStartup = isloading;
                    mainViewModel.ContentLoadingMode = LoadingMode.Local;
                    mainViewModel.LocalContentPath = localsceneid;
                    mainViewModel.FinalInitialize();
                }
            }
            else
            {
                // When the main window is absent or not of the expected window type, the App is
                // restarted the same way as for the meeting modes.
                app.Shutdown();
                OnStartup(null);
            }
        }
        #endregion
    }
}
