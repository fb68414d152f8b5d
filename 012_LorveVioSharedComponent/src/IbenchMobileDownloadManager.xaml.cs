/*
 * Code-behind for a WPF window whose constructor only loads the content declared in its XAML; it
 * adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Threading;

namespace LorveVio.SharedComponent
{
    /// <summary>
    /// Interaction logic for IbenchMobileDownloadManager.xaml
    /// </summary>
    public partial class IbenchMobileDownloadManager : Window
    {
        public IbenchMobileDownloadManager()
        {
            InitializeComponent();
        }
    }
}
