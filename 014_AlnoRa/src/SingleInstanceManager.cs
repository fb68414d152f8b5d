using System;
using System.Windows;
using System.Windows.Threading;
using Microsoft.VisualBasic.ApplicationServices;

namespace AlnoRa
{
    /// <summary>
    /// This class makes sure that only one instance of the app runs
    /// </summary>
    public class SingleInstanceManager : WindowsFormsApplicationBase
    {
        //the running instance of the app
        private App app;

        public SingleInstanceManager()
        {
            // A second launch does not start another App. The running instance receives
            // OnStartupNextInstance instead.
            this.IsSingleInstance = true;//can be only one instance of the program
        }

        //overrided method for creation of the first instance of the app
        protected override bool OnStartup(Microsoft.VisualBasic.ApplicationServices.StartupEventArgs e)
        {
            var splashScreen = new SplashScreen("resources/img/splashscreen.png");
            splashScreen.Show(true);
            // Close starts a five-second fade right away instead of waiting for the main window.
            splashScreen.Close(TimeSpan.FromSeconds(5));
            app = new App();//create new instance of the app
            app.InitializeComponent();
            app.Run();
            // Run blocks until the WPF app exits. Returning false stops the base class from
            // starting its own main loop.
            return false;
        }

        //overrided method for creation of another instance of the app
        protected override void OnStartupNextInstance(Microsoft.VisualBasic.ApplicationServices.StartupNextInstanceEventArgs eventArgs)
        {
            base.OnStartupNextInstance(eventArgs);
            // Raised off the UI thread, so the window is reached through the app's Dispatcher.
            // MainWindow is still null until OnStartup has assigned it.
            app.Dispatcher.Invoke(() =>
            {
                if (app.MainWindow != null)
                {
                    app.MainWindow.Activate();
                }
            });
        }

    }
}
