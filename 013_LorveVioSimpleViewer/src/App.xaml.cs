/*
 * Keeps the startup command-line arguments in a static field so the main window's view model can
 * parse them once loaded.
 */
using System.Windows;

namespace LorveVio.SimpleViewer
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Stays null when the application starts without arguments.
        /// </summary>
        public static string[] Args;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            if (e.Args != null && e.Args.Length > 0)
            {
                Args = e.Args;
            }
        }
    }
}
