using System;
using System.ComponentModel; // For BackgroundWorker
using System.IO; // For File, Path, StreamReader
using System.Runtime.InteropServices; // For P/Invoke
using System.Windows; // For Window, RoutedEventArgs
using System.Windows.Controls; // For Label, Button
using System.Windows.Interop; // For WindowInteropHelper
using System.Reflection; // For MethodBase
using System.Windows.Threading; // For Dispatcher

using log4net; // For ILog

namespace SolneTro.View
{
    public partial class CheckForUpdates : Window
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 524288;
        
        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        
        public enum CheckUpdateStatus
        {
            CHECK_NEW_UPDATE_FOUND,
            CHECK_NO_NEW_UPDATE,
            CHECK_CANCELLED,
            CHECK_FAILED,
            CHECK_UPDATE_DOWNLOADED_ALREADY,
            CHECK_UNDEFINED,
            // Names the about boxes use.
            UpdateAvailable = CHECK_NEW_UPDATE_FOUND,
            UpdateDownloaded = CHECK_UPDATE_DOWNLOADED_ALREADY,
            NoUpdateAvailable = CHECK_NO_NEW_UPDATE,
        }
        
        public CheckUpdateStatus status = CheckUpdateStatus.CHECK_UNDEFINED;
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
        public string ProductUpdateFolderPath { get; set; }
        public string ProductUpdateXmlUrl { get; set; }
        public EONUpdater eonUpdater;
        public bool IsHidden { get; set; }
        
        public delegate void NotificationCloseHandler(CheckForUpdates obj);
        public event NotificationCloseHandler NotificationClose;
        
        public CheckForUpdates()
        {
            InitializeComponent();
            IsHidden = false;
        }

        private string ReadVersionFromFile(string filepath)
        {
            string versionstr = "";
            
            using (StreamReader sr = File.OpenText(filepath))
            {
                versionstr = sr.ReadLine();
            }
            return versionstr;
        }

        private bool IsNewProductVersion(string updatedproductversion, String installedproductversion)
        {
            try
            {
                System.Version updatedversion = new System.Version(updatedproductversion);
                System.Version oldversion = new System.Version(installedproductversion);
                if (updatedversion > oldversion)
                    return true;
            }
            catch (System.Exception)
            {
                return false;
            }
            return false;
        }

        private void CheckForUpdate()
        {
            try
            {            
                eonUpdater = new EONUpdater(ProductName, ProductUpdateXmlUrl);
                
                if (eonUpdater.ReadUpdateXML())
                { 
                    string newversionfile = ProductUpdateFolderPath + "\\latestversion.txt";
                    if (File.Exists(newversionfile))
                    {
                        string versionstr = ReadVersionFromFile(newversionfile);

                        if (IsNewProductVersion(eonUpdater.getNewProductVersion(), versionstr))
                        {
                            if (IsNewProductVersion(eonUpdater.getNewProductVersion(), ProductVersion))
                                status = CheckUpdateStatus.CHECK_NEW_UPDATE_FOUND;
                            else
                                status = CheckUpdateStatus.CHECK_NO_NEW_UPDATE;
                        }
                        else if (IsNewProductVersion(versionstr, ProductVersion))
                        {
                            status = CheckUpdateStatus.CHECK_UPDATE_DOWNLOADED_ALREADY;
                        }
                        else
                        {
                            status = CheckUpdateStatus.CHECK_NO_NEW_UPDATE;
                        }
                    }
                    else
                    {
                        
                        if (ProductVersion.Equals(eonUpdater.getNewProductVersion()))
                            status = CheckUpdateStatus.CHECK_NO_NEW_UPDATE;
                        else if (IsNewProductVersion(eonUpdater.getNewProductVersion(), ProductVersion))
                        {
                            status = CheckUpdateStatus.CHECK_NEW_UPDATE_FOUND;
                        }
                        else
                        {
                            status = CheckUpdateStatus.CHECK_NO_NEW_UPDATE;
                        }
                    }
                }
                else
                {
                    Dispatcher.Invoke(new Action(() => MessageBox.Show(this, "Internal error, product is not registered in update server", "Error Checking for Update", MessageBoxButton.OK)));
                    status = CheckUpdateStatus.CHECK_FAILED;
                    return;
                }
            }
            catch (System.Exception e)
            {
                log.Debug("Error checking For update " + e);
                status = CheckUpdateStatus.CHECK_FAILED;
                Dispatcher.Invoke(new Action(() => MessageBox.Show(this, "Could not connect to update server, please try again later.", "Error Checking for Update", MessageBoxButton.OK)));
                return;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
            
            if (IsHidden)
            {
                this.WindowState = WindowState.Minimized;
                this.ShowInTaskbar = false;
            }
            label_currentversion.Content = "Current Version : " + ProductVersion;
            
            BackgroundWorker backgroundWorker = new BackgroundWorker();
            
            backgroundWorker.DoWork += delegate(object send, DoWorkEventArgs workargs)
            {
                CheckForUpdate();
            };
            
            backgroundWorker.RunWorkerCompleted += delegate(object send, RunWorkerCompletedEventArgs workargs)
            {
                Close();
                if (NotificationClose != null)
                {
                    NotificationClose(this);
                }
            };
            
            backgroundWorker.RunWorkerAsync();
        }
    }
}
