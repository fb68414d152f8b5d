using System.Windows;

namespace AlnoRa.View
{
    /// <summary>
    /// Asks whether run mode goes full screen, and whether to remember the answer.
    /// </summary>
    public partial class GoFullScreenDialog : Window
    {
        public GoFullScreenDialog()
        {
            InitializeComponent();
        }

        public bool IsRememberSettings
        {
            get { return rememberCheckBox.IsChecked == true; }
        }

        public bool IsGoFullScreen { get; private set; }

        private void YesButton_Click(object sender, RoutedEventArgs e)
        {
            IsGoFullScreen = true;
            Close();
        }

        private void NoButton_Click(object sender, RoutedEventArgs e)
        {
            IsGoFullScreen = false;
            Close();
        }
    }
}
