using System.Windows;
using AlnoRa.Model;

namespace AlnoRa.View
{
    /// <summary>
    /// Edits the engine's annotation setting; the owner sends it back when the window closes.
    /// </summary>
    public partial class AnnotationConfigurationWindow : Window
    {
        public AnnotationConfigurationWindow(AnnotationSetting config)
        {
            InitializeComponent();
            DataContext = config;
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
