using System.Windows;

namespace LorveVio.SharedComponent.View
{
    /// <summary>
    /// Interaction logic for BrowserWindow.xaml: a web page in a WebBrowser (webcontrol) driven by
    /// BrowserWindowViewModel.
    /// </summary>
    public partial class BrowserWindow : Window
    {
        public BrowserWindow()
        {
            InitializeComponent();
        }
    }
}
