using System.Windows;

namespace LorveVio.SharedComponent
{
    /// <summary>
    /// Interaction logic for IdeskDownloadManager.xaml (same window as IbenchMobileDownloadManager,
    /// for the Idesk templates).
    /// </summary>
    public partial class IdeskDownloadManager : Window
    {
        public IdeskDownloadManager()
        {
            InitializeComponent();
        }
    }
}
