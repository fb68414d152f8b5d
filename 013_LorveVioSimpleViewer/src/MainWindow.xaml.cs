/*
 * Sets up the main window, keeps a view model already set by XAML or creates one, and hooks that
 * view model's load handler so the hosted control starts only after the window is loaded.
 */
using System.Windows;

namespace LorveVio.SimpleViewer
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();

            MainWindowViewModel viewModel = DataContext as MainWindowViewModel;

            if (viewModel == null) {
                DataContext = viewModel = new MainWindowViewModel();
            }

            if (viewModel != null) {
                Loaded += new RoutedEventHandler(viewModel.OnViewLoaded);
            }
        }
    }
}
