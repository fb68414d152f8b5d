/*
 * Sets up the application process: it sends log4net file output to a per-launch, timestamped file
 * under the user's application-data folder. It logs unhandled UI exceptions without letting them
 * end the process. On startup it builds the main window and its view model and wires their close,
 * save-check and meet-now events together. A local flag shared by the Closed and MeetNowExecuted
 * handlers decides whether closing the window also runs the view model's process-exit handling.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls.Primitives;
using LorveVio.SharedComponent;
using AlnoRa.ViewModel;
using AlnoRa.View;
using System.Reflection;
using log4net.Repository;
using log4net.Appender;
using log4net.Config;
using log4net;

namespace AlnoRa
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Set once in the constructor and read afterwards through IsRunningInStereoMode.
        /// </summary>
        private static bool _IsRunningInStereo;

        /// <summary>
        /// Builds only the file name, not the path; the date and time parts are not zero-padded, so
        /// minute 7 becomes "7", not "07", and names do not sort by time as plain text.
        /// </summary>
        private string GetLogFilePath()
        {
            DateTime _curTime = DateTime.Now;
            String _filename = "log_creator_" + _curTime.Day + "_" + _curTime.Month + "_" + _curTime.Year + "_" + _curTime.Hour + "_" + _curTime.Minute + "_" + _curTime.Second + "_" + _curTime.Millisecond + ".txt";
            return _filename;
        }

        public App()
            : base()
        {
            ILoggerRepository rep = LogManager.GetRepository();
            this.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);

            // Only the first FileAppender found is redirected: its path becomes the Log folder
            // plus a per-launch name, and ActivateOptions reopens it at that path; any later file
            // appenders keep their configured paths.
            foreach (IAppender _appender in rep.GetAppenders())
            {
                FileAppender _fileappender = _appender as FileAppender;
                if (_fileappender != null)
                {
                    _fileappender.File = GetCurrentApplicationData() + "\\Log";
                    if (!Directory.Exists(_fileappender.File))
                    {
                        // The Log folder must exist before the appender reopens its file in it;
                        // GetCurrentApplicationData already creates its parent.
                        Directory.CreateDirectory(_fileappender.File);
                    }
                    _fileappender.File = _fileappender.File + "\\" + GetLogFilePath();
                    _fileappender.ActivateOptions();
                    break;
                }
            }

            _IsRunningInStereo = IsStereo();

            // Lifts the per-host cap on concurrent HTTP connections for all ServicePoint-based
            // requests in the process.
            System.Net.ServicePointManager.DefaultConnectionLimit = Int32.MaxValue;
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            log.Info("---- START ALNORA. VERSION: "+Assembly.GetExecutingAssembly().GetName().Version.ToString()+" ----");
            // Captured by both the Closed and MeetNowExecuted handlers below; the meet-now path
            // clears it so its own window close skips the process-exit handling.
            bool _IsShutDownWhenMainWindowClosed = true;

            AlnoRaWindowViewModel viewModel = new AlnoRaWindowViewModel();
            AlnoRaWindow window = new AlnoRaWindow();
            MainWindow = window;
            window.DataContext = viewModel;

            viewModel.RequestClose += new Action(window.Close);
            // Asks to save a changed scene first; Cancel there keeps the window open.
            window.Closing += (sender, eventArgs) => viewModel.CheckForUnsaveCommand.Execute(eventArgs);
            // Process-exit handling runs only while the flag is still true and only if the
            // window's DataContext is a LorveVioMainWindowViewModel.
            window.Closed += (sender, eventArgs) =>
            {
                if (_IsShutDownWhenMainWindowClosed)
                {
                    AlnoRaWindow _window = sender as AlnoRaWindow;
                    if(_window != null)
                    {
                        LorveVio.SharedComponent.ViewModel.LorveVioMainWindowViewModel _viewmodel = _window.DataContext as LorveVio.SharedComponent.ViewModel.LorveVioMainWindowViewModel;
                        if(_viewmodel != null)
                        {
                            _viewmodel.OnProcessExit(sender, eventArgs);
                        }
                    }
                }
            };
            viewModel.MeetNowExecuted += delegate(int contentid, int userID)
            {
                // Must be cleared before Close, because Close raises Closed synchronously and that
                // handler reads the flag.
                _IsShutDownWhenMainWindowClosed = false;
                window.Close();

                iC3D_Client.ColiseumManager manager = new iC3D_Client.ColiseumManager();
                manager.MeetNow(userID, contentid);
            };
            window.Show();
        }

        public void Activate()
        {
            // MainWindow is only assigned in OnStartup, so calling this earlier throws a
            // NullReferenceException.
            MainWindow.Activate();
        }

        private bool IsStereo()
        {
            return true;
        }

        public static Boolean IsRunningInStereoMode()
        {
            return _IsRunningInStereo;
        }

        /// <summary>
        /// Creates the fixed subfolder under the roaming application-data folder on first use, so
        /// callers may write into the returned path straight away.
        /// </summary>
        public static String GetCurrentApplicationData()
        {
            string _curdir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "ObdaTec\\AlnoRa");
            if (!Directory.Exists(_curdir))
            {
                Directory.CreateDirectory(_curdir);
            }
            return _curdir;
        }

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            log.Error("An unhandled error occured.", e.Exception);
            // Marking the exception handled keeps the dispatcher running, so the app does not
            // terminate after the error is logged.
            e.Handled = true;

        }
    }

}
