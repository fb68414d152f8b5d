/*
 * Shows an About window with the assembly version, a powered-by line, a credits panel and a
 * product update section driven by an AutomaticUpdater passed in by the caller. Once the window
 * has loaded, its system menu is removed and Initialize picks which update button, if any, to show
 * from the updater's current status. The download, progress and install buttons record the user's
 * choice in ActivateDownload or LaunchInstaller. They then hide the window and raise DialogClose,
 * so a subscriber can read those flags before the window closes.
 */
using System;
using System.Reflection;
using System.Windows;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Win32;
using System.Windows.Interop;
using SolneTro;


namespace AlnoRa
{
    using System.Runtime.InteropServices; //dllimport

    /// <summary>
    /// Provides application information, such as the version number and copyright information.
    /// </summary>
    public partial class AboutBox : System.Windows.Window
    {
        const int GWL_STYLE = -16, WS_SYSMENU = 0x80000; //take the system menu off
        [DllImport("user32.dll", SetLastError = true)]
        static extern int GetWindowLong( IntPtr hWnd, int nIndex );

        [DllImport("user32.dll")]
        static extern int SetWindowLong( IntPtr hWnd, int nIndex, int dwNewLong );

        /// <summary>
        /// Must be non-null, because Initialize dereferences it as soon as the window loads and
        /// again after each update check.
        /// </summary>
        private AutomaticUpdater _autoUpdater;
        /// <summary>
        /// Set just before DialogClose fires, by both the download and show-progress buttons, so a
        /// DialogClose handler can tell which action was chosen; LaunchInstaller plays the same
        /// role for the install button.
        /// </summary>
        public bool ActivateDownload;
        public bool LaunchInstaller;

        public delegate void DialogCloseHandler(AboutBox obj);
        public event DialogCloseHandler DialogClose;

        /// <summary>
        /// Collapses all four update buttons and shows the status text, then reveals at most one
        /// button from the updater status; because of this reset, calling it again after a new
        /// check never leaves an earlier button visible.
        /// </summary>
        private void Initialize()
        {
            this.button_applyupdate.Visibility = System.Windows.Visibility.Collapsed;
            this.button_checkupdates.Visibility = System.Windows.Visibility.Collapsed;
            this.button_downloadupdate.Visibility = System.Windows.Visibility.Collapsed;
            this.button_showprogress.Visibility = System.Windows.Visibility.Collapsed;
            this.tb_updatestatus.Visibility = System.Windows.Visibility.Visible;

            if (_autoUpdater.alreadycheckedupdate())
            {
                switch (_autoUpdater.UpdateStatus)
                {
                    case SolneTro.View.CheckForUpdates.CheckUpdateStatus.CHECK_NEW_UPDATE_FOUND:
                        {
                            // A found update is either already downloading, which offers the
                            // progress button, or not yet started, which offers the download
                            // button together with the new version.
                            if (_autoUpdater.DownloadingUpdate)
                            {
                                this.tb_updatestatus.Text = "An update is downloading now.";
                                this.button_showprogress.Visibility = System.Windows.Visibility.Visible;
                            }
                            else
                            {
                                this.tb_updatestatus.Text = "An update is available for download: " + _autoUpdater.NewProductVersion;
                                this.button_downloadupdate.Visibility = System.Windows.Visibility.Visible;
                            }
                            break;
                        }

                    case SolneTro.View.CheckForUpdates.CheckUpdateStatus.CHECK_UPDATE_DOWNLOADED_ALREADY:
                        {
                            this.tb_updatestatus.Text = "An update has been downloaded and is ready to install.";
                            this.button_applyupdate.Visibility = System.Windows.Visibility.Visible;
                            break;
                        }

                    case SolneTro.View.CheckForUpdates.CheckUpdateStatus.CHECK_NO_NEW_UPDATE:
                        {                           
                            this.tb_updatestatus.Text = Controller.CreatorUserProfile.Instance.GetLicenseName() + " is up to date.";
                            break;
                        }
                    // Any other status is treated as if no check had run: the status text is
                    // hidden and the check button is offered.
                    default:
                        {
                            this.tb_updatestatus.Visibility = System.Windows.Visibility.Collapsed;
                            this.button_checkupdates.Visibility = System.Windows.Visibility.Visible;
                            break;
                        }

                }
            }
            else
            {
                this.tb_updatestatus.Visibility = System.Windows.Visibility.Collapsed;
                this.button_checkupdates.Visibility = System.Windows.Visibility.Visible;                
            }
        }

        public AboutBox(AutomaticUpdater autoUpdater, string poweredBy = "")
        {
            InitializeComponent();
            _autoUpdater = autoUpdater;

            // The native window handle is not available in the constructor, so the style change
            // and Initialize wait for Loaded.
            this.Loaded += (sender, e) =>
            {
                IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
                // Reads the current style and clears only the WS_SYSMENU bit, keeping every other
                // bit; e.g. a style of 0x00CF0000 becomes 0x00C70000, which also removes the
                // title-bar close button.
                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
                Initialize();
            };
            TextBlockPoweredBy.Text = poweredBy;
            Assembly assembly = Assembly.GetExecutingAssembly();
            VersionText.Text = "Version: " + assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// Swaps the information panel for the credits panel and the Credit button for the Back
        /// button; BackBt_Click undoes exactly these changes.
        /// </summary>
        private void CreditBt_Click(object sender, RoutedEventArgs e)
        {
            CreditBt.Visibility = Visibility.Collapsed;
            CreditBt.IsEnabled = false;
            BackBt.Visibility = Visibility.Visible;
            BackBt.IsEnabled = true;

            //bump over InforPanel 
            InforPanel.Visibility = Visibility.Collapsed;
            
            CreditPanel.Visibility = Visibility.Visible;
        }

        private void BackBt_Click(object sender, RoutedEventArgs e)
        {            
            CreditBt.Visibility = Visibility.Visible;
            CreditBt.IsEnabled = true;            
            BackBt.Visibility = Visibility.Collapsed;
            BackBt.IsEnabled = false;

            InforPanel.Visibility = Visibility.Visible;
            CreditPanel.Visibility = Visibility.Collapsed;
        }

        private void LicenseInfoBt_Click(object sender, RoutedEventArgs e)
        {
            LorveVio.SharedComponent.Globals.ExecuteLicenseTool();
        }

        /// <summary>
        /// Hides the window and drops its taskbar entry before notifying subscribers, so the window
        /// is already off screen while they act; the event fires only when a handler is attached.
        /// </summary>
        private void HideDialog()
        {
            this.ShowInTaskbar = false;
            this.Hide();

            if (DialogClose != null)
                this.DialogClose (this);
        }

        private void OKBt_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void button_downloadupdate_Click(object sender, RoutedEventArgs e)
        {            
            this.ActivateDownload = true; 
            this.HideDialog();
            this.Close();
        }

        private void button_applyupdate_Click(object sender, RoutedEventArgs e)
        {            
            this.LaunchInstaller = true;
            this.HideDialog();
            this.Close();
        }

        /// <summary>
        /// Uses the same flag as the download button, so subscribers handle viewing progress and
        /// starting a download alike.
        /// </summary>
        private void button_showprogress_Click(object sender, RoutedEventArgs e)
        {
            this.ActivateDownload = true;
            this.HideDialog(); 
            this.Close();
        }

        private void button_checkupdates_Click(object sender, RoutedEventArgs e)
        {
            // Initialize runs again after ShowCheckForUpdates returns, so the update area reflects
            // the updater's status after that check.
            _autoUpdater.ShowCheckForUpdates();
            Initialize();
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            Hyperlink hyperlink = sender as Hyperlink;
            // UseShellExecute lets the shell open the link's URI with its registered handler, such
            // as the default browser; senders that are not a Hyperlink are ignored.
            if (hyperlink != null)
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(hyperlink.NavigateUri.ToString()) { UseShellExecute = true });
        }
    }
}
