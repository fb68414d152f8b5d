/*
 * Runs one update check behind a small status window. On load, the window strips its title-bar
 * system menu, optionally minimises itself and starts a background worker. The worker reads the
 * server's update data and compares its version with the installed version and with any version
 * recorded in latestversion.txt in the updates folder. It stores the result in status and
 * eonUpdater. When the worker finishes, the window closes itself and raises NotificationClose, so
 * owners read status after that event or after a modal ShowDialog returns.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using System.IO;
using log4net;


namespace SolneTro.View
{
    /// <summary>
    /// Interaction logic for CheckForUpdates.xaml
    /// </summary>
    /// 
    public partial class CheckForUpdates : Window
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public delegate void NotificationCloseHandler(CheckForUpdates obj);
        public event NotificationCloseHandler NotificationClose;

        public String ProductName { get; set; }
        public String ProductVersion { get; set; }
        public String ProductUpdateFolderPath { get; set; }
        public String ProductUpdateXmlUrl { get; set; }
        public Boolean IsHidden { get; set; }

        /// <summary>
        /// Possible outcomes of a check. Only the first member has an explicit value; the rest
        /// follow in order from 1.
        /// </summary>
        public enum CheckUpdateStatus
        {
            CHECK_NEW_UPDATE_FOUND = 0,
            CHECK_NO_NEW_UPDATE,
            CHECK_CANCELLED,
            CHECK_FAILED,
            CHECK_UPDATE_DOWNLOADED_ALREADY,
            CHECK_UNDEFINED
        };

        /// <summary>
        /// Stays CHECK_UNDEFINED until CheckForUpdate assigns a result.
        /// </summary>
        public CheckUpdateStatus status = CheckUpdateStatus.CHECK_UNDEFINED;

        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        /// <summary>
        /// Win32 index of the window style, and the style bit for the title-bar system menu; both
        /// are used in Window_Loaded.
        /// </summary>
        const int GWL_STYLE = -16;
        const int WS_SYSMENU = 0x80000;
        /// <summary>
        /// Created at the start of each check; it stays null if its construction throws.
        /// </summary>
        public EONUpdater eonUpdater;

        public CheckForUpdates()
        {
            InitializeComponent();
            IsHidden = false;
        }

        /// <summary>
        /// Returns only the first line of the file. An empty file yields null, which
        /// IsNewProductVersion treats as not newer because the resulting exception is caught there.
        /// </summary>
        private String ReadVersionFromFile(String filepath)
        {
            String productversion = "";

            using (StreamReader sr = File.OpenText(filepath))
            {
                productversion = sr.ReadLine();
            }

            return productversion;
        }

        private Boolean IsNewProductVersion(String updatedproductversion, String installedproductversion)
        {

            bool HasMajorChanged = false;
            bool HasMinorChanged = false;

            try
            {
                String[] localVersion = installedproductversion.Split('.');
                String[] updatedVersion = updatedproductversion.Split('.');

                int localM1, localM2, localm1, localm2, updatedM1, updatedM2, updatedm1, updatedm2;

                localM1 = Convert.ToInt32(localVersion[0]);
                updatedM1 = Convert.ToInt32(updatedVersion[0]);

                // A smaller first part sets neither flag and so falls through to false.
                if (updatedM1 > localM1)
                {
                    HasMajorChanged = true;
                }
                else if (updatedM1 == localM1)
                {

                    localM2 = Convert.ToInt32(localVersion[1]);
                    updatedM2 = Convert.ToInt32(updatedVersion[1]);

                    if (localM2 < updatedM2)
                    {
                        HasMinorChanged = true;
                    }
                    else if (localM2 > updatedM2)
                    {
                        return false;
                    }
                    else
                    {

                        localm1 = Convert.ToInt32(localVersion[2]);
                        updatedm1 = Convert.ToInt32(updatedVersion[2]);

                        if (localm1 < updatedm1)
                        {
                            HasMinorChanged = true;
                        }
                        else if (localm1 > updatedm1)
                        {
                            return false;
                        }
                        else
                        {

                            localm2 = Convert.ToInt32(localVersion[3]);
                            updatedm2 = Convert.ToInt32(updatedVersion[3]);

                            if (localm2 < updatedm2)
                            {
                                HasMinorChanged = true;
                            }
                            else if (localm2 > updatedm2)
                            {
                                return false;
                            }

                        }
                    }
                }

                return HasMajorChanged || HasMinorChanged;
            }
            catch (Exception)
            {
                return false;
            }

        }


        private void CheckForUpdate()
        {
            try
            {
                eonUpdater = new EONUpdater(ProductName, ProductUpdateXmlUrl);
                if (eonUpdater.ReadUpdateXML())
                {
                    String filename = ProductUpdateFolderPath + "\\latestversion.txt";
                    if (System.IO.File.Exists(filename))
                    {
                        String productversion = ReadVersionFromFile(filename);
                        if (IsNewProductVersion(eonUpdater.getNewProductVersion(), productversion))
                        {
                            if (IsNewProductVersion(eonUpdater.getNewProductVersion(), ProductVersion))
                                status = CheckUpdateStatus.CHECK_NEW_UPDATE_FOUND;
                            else
                                status = CheckUpdateStatus.CHECK_NO_NEW_UPDATE;
                        }
                        else
                        {
                            if (IsNewProductVersion(productversion, ProductVersion))
                                status = CheckUpdateStatus.CHECK_UPDATE_DOWNLOADED_ALREADY;
                            else
                                status = CheckUpdateStatus.CHECK_NO_NEW_UPDATE;
                            
                        }

                    }
                    else
                    {
                        // Without a recorded download, an exact string match settles the check
                        // first. Otherwise the numeric comparison decides, so a server version
                        // older than the installed one also counts as no new update.
                        if (ProductVersion.Equals(eonUpdater.getNewProductVersion()))
                        {
                            status = CheckUpdateStatus.CHECK_NO_NEW_UPDATE;
                        }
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
                    // This runs on the worker thread, so the message box is marshalled to the
                    // window's thread.
                    Dispatcher.Invoke(new Action(() => MessageBox.Show(this, "Internal error, product is not registered in update server", "Error Checking for Update", MessageBoxButton.OK)));
                    status = CheckUpdateStatus.CHECK_FAILED;
                }
            }
            catch (Exception exc)
            {
                log.Debug("Error checking For update " + exc);
                Dispatcher.Invoke(new Action(() => MessageBox.Show(this, "Could not connect to update server, please try again later.", "Error Checking for Update", MessageBoxButton.OK)));
                status = CheckUpdateStatus.CHECK_FAILED;
            }

        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            // Clearing the system-menu bit removes the title-bar menu and its close button.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);

            if (IsHidden)
            {
                this.WindowState = System.Windows.WindowState.Minimized;
                this.ShowInTaskbar = false;
            }

            label_currentversion.Content = "Current Version : " + ProductVersion;

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += (send, workargs) =>
            {
                CheckForUpdate();
            };
            // Completion runs on the UI thread. The window closes before NotificationClose fires,
            // so handlers see the final status and updater.
            worker.RunWorkerCompleted += (send, workargs) =>
            {
                this.Close();
                if (NotificationClose != null)
                    NotificationClose(this);
            };
            worker.RunWorkerAsync();
        }






    }
}
