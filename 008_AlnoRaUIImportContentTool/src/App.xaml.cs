/*
 * Stores the startup command-line arguments in a shared static field for later use by other code.
 */
using System.Windows;

namespace AlnoRa.UI.ImportContentTool
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public static string[] Args = null;
        
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // An empty argument list leaves Args null rather than an empty array.
            if (e.Args != null && e.Args.Length > 0)
            {
                Args = e.Args;
            }
        }
    }
}
