using System;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;


namespace BelreRel.View {
    /// <summary>
    /// AboutBox
    /// </summary>
    public partial class AboutBox : System.Windows.Window {
        
        private const int GWL_STYLE = -16;        
        private const int WS_SYSMENU = 0x80000;

        private SolneTro.AutomaticUpdater _autoUpdater;

        public event DialogCloseHandler DialogClose;
        
        public delegate void DialogCloseHandler(AboutBox obj);


        [DllImport("user32.dll", SetLastError = true)] 
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex); 
        
        [DllImport("user32.dll")] 
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        public bool ActivateDownload = false;
        public bool LaunchInstaller = false;

        private void Initialize()
        {
            button_applyupdate.Visibility = Visibility.Hidden;
            button_checkupdates.Visibility = Visibility.Hidden;
            button_downloadupdate.Visibility = Visibility.Hidden;
            button_showprogress.Visibility = Visibility.Hidden;
            tb_updatestatus.Visibility = Visibility.Visible;
            if (_autoUpdater.alreadycheckedupdate() == false)
            {
                tb_updatestatus.Visibility = Visibility.Hidden;
                button_checkupdates.Visibility = Visibility.Visible;
                return;
            }
            switch (_autoUpdater.UpdateStatus)
            {
                case SolneTro.View.CheckForUpdates.CheckUpdateStatus.UpdateAvailable:
                    {
                        if (_autoUpdater.DownloadingUpdate == true)
                        {
                            tb_updatestatus.Text = "An update is downloading now.";
                            button_showprogress.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            tb_updatestatus.Text = "An update is available for download: " + _autoUpdater.NewProductVersion;
                            button_downloadupdate.Visibility = Visibility.Visible;
                        }
                    }
                    break;
                case SolneTro.View.CheckForUpdates.CheckUpdateStatus.UpdateDownloaded:
                    tb_updatestatus.Text = "An update has been downloaded and is ready to install.";
                    button_applyupdate.Visibility = Visibility.Visible;
                    break;
                case SolneTro.View.CheckForUpdates.CheckUpdateStatus.NoUpdateAvailable:
                    tb_updatestatus.Text = "BelreRel is up to date.";
                    break;
                default:
                    tb_updatestatus.Visibility = Visibility.Hidden;
                    button_checkupdates.Visibility = Visibility.Visible;
                    break;
            }
        }

        public AboutBox(SolneTro.AutomaticUpdater autoUpdater, string poweredBy = "")
        {
            this.InitializeComponent();
            _autoUpdater = autoUpdater;
            
            this.Loaded += new RoutedEventHandler((sender, e) =>
            {
                var interopHelper = new WindowInteropHelper(this);
                var hwnd = interopHelper.Handle;
                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
                Initialize();
            }
            );

            TextBlockPoweredBy.Text = poweredBy;
            var productVersion = Assembly.GetExecutingAssembly(); 
            VersionText.Text = "Version: " + productVersion.GetName().Version.ToString();
        }

        private void CreditBt_Click(object sender, RoutedEventArgs e)
        {
            CreditBt.Visibility = Visibility.Hidden;
            CreditBt.IsEnabled = false;

            BackBt.Visibility = Visibility.Visible;
            BackBt.IsEnabled = true;

            InforPanel.Visibility = Visibility.Hidden;
            CreditPanel.Visibility = Visibility.Visible;
        }

        private void BackBt_Click(object sender, RoutedEventArgs e)
        {
            CreditBt.Visibility = Visibility.Visible;
            CreditBt.IsEnabled = true;

            BackBt.Visibility = Visibility.Hidden;
            BackBt.IsEnabled = false;

            InforPanel.Visibility = Visibility.Visible;
            CreditPanel.Visibility = Visibility.Hidden;
        }

        private void LicenseInfoBt_Click(object sender, RoutedEventArgs e)
        {
             LorveVio.SharedComponent.Globals.ExecuteLicenseTool();
        }

        private void HideDialog()
        {
            ShowInTaskbar = false;
            this.Hide();
            if (DialogClose != null) DialogClose(this);            
        }        

        private void OKBt_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void button_downloadupdate_Click(object sender, RoutedEventArgs e)
        {
            ActivateDownload = true;
            HideDialog();
            this.Close();
        }

        private void button_applyupdate_Click(object sender, RoutedEventArgs e)
        {
            LaunchInstaller = true;
            HideDialog();
            this.Close();
        }

        private void button_showprogress_Click(object sender, RoutedEventArgs e)
        {
            ActivateDownload = true;
            HideDialog();
            this.Close();
        }

        private void button_checkupdates_Click(object sender, RoutedEventArgs e)
        {
            _autoUpdater.ShowCheckForUpdates();
            Initialize();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink hplink = sender as Hyperlink;
            if (hplink != null)
            {
                Process.Start(new ProcessStartInfo(hplink.NavigateUri.ToString()) { UseShellExecute = true });
            }
        }
    }
}
