/*
 * Builds the main window, reuses a MainViewModel already set as DataContext or creates one, and
 * subscribes its OnViewLoaded to the window's Loaded event; also defines content-type and privacy
 * enums.
 */
using System;
using System.Windows;

namespace AlnoRa.UI.ImportContentTool
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            MainViewModel mainViewModel = this.DataContext as MainViewModel;
            if (mainViewModel == null)
            {
                this.DataContext = mainViewModel = new MainViewModel();
            }

            if (mainViewModel != null)
                Loaded += mainViewModel.OnViewLoaded;
        }
    }

    public enum EContentType
    {
        Unknown = 0,
        Object = 1,
        /// <summary>
        /// Numeric values are explicit and not sequential, so declaration order differs from
        /// numeric order.
        /// </summary>
        Environment = 7,
        Avatar = 4
    }

    public enum EPrivacySettings
    {
        Unknown = 0,
        Public = 1,
        Private = 2,
        Share = 3
    }
}
