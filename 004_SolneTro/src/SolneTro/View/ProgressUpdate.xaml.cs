/*
 * Downloads the update from DownLoadUrl into a new temporary file while showing progress, then
 * reports the outcome. Window_Loaded wires the WebClient events and starts an asynchronous
 * download. Progress events update the title and bar, and the completion event sets status, raises
 * NotificationDownloadComplete and closes the window. Subscribers find the saved file at
 * DownloadFile.
 */
using System;
using System.ComponentModel; // For BackgroundWorker, AsyncCompletedEventArgs
using System.IO; // For FileInfo, FileStream, Path
using System.Net; // For WebRequest, HttpWebRequest, HttpWebResponse
using System.Runtime.InteropServices; // For P/Invoke
using System.Windows; // For Window, RoutedEventArgs, WindowState
using System.Windows.Controls; // For ProgressBar, Button
using System.Windows.Interop; // For WindowInteropHelper
using System.Reflection; // For MethodBase

using log4net; // For ILog

namespace SolneTro.View
{
    public partial class ProgressUpdate : Window
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 524288;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        private BackgroundWorker _bw;

        public enum DownloadStatus
        {
            DOWNLOAD_COMPLETE,
            DOWNLOAD_CANCEL,
            DOWNLOAD_FAIL,
            DOWNLOAD_NOTSTARTED,
        }

        public delegate void NotificationDownloadCompleteHandler(ProgressUpdate obj);
        public event NotificationDownloadCompleteHandler NotificationDownloadComplete;
        /// <summary>
        /// Stays DOWNLOAD_NOTSTARTED until the completion handler runs.
        /// </summary>
        public DownloadStatus status = DownloadStatus.DOWNLOAD_NOTSTARTED;
        public string DownLoadUrl { get; set; }
        public String DownloadFile { get; set; }
        private WebClient wc = new WebClient();

        private WebRequest GetRequest(string url)
        {
            WebRequest request = WebRequest.Create(url);
            request.Timeout = 30000;
            return request;
        }

        private void GetFileInfo(string url, out Stream stream, out long filesize)
        {
            HttpWebRequest request = (HttpWebRequest)GetRequest(url);            
            HttpWebResponse response = (HttpWebResponse)request.GetResponse();                        
            filesize = response.ContentLength;
            stream = response.GetResponseStream();
        }

        private void CreateNewFile(string file_path, long file_size)
        {
            FileInfo file = new FileInfo(file_path);
            if (!Directory.Exists(file.DirectoryName))
            {
                Directory.CreateDirectory(file.DirectoryName);
            }
            using (FileStream fs = new FileStream(file_path, FileMode.Create, FileAccess.Write))
            {
                fs.SetLength(Math.Max(file_size, 0));
            }
        }
        
        public ProgressUpdate()
        {
            InitializeComponent();
            progressBar1.Value = 0;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
            wc.DownloadProgressChanged += new DownloadProgressChangedEventHandler(wc_DownloadProgressChanged);
            wc.DownloadFileCompleted += new AsyncCompletedEventHandler(wc_DownloadFileCompleted);
            // GetTempFileName creates an empty file with a unique name and returns its path, which
            // the download then overwrites. Any value set in DownloadFile before loading is
            // replaced.
            DownloadFile = Path.GetTempFileName();
            // DownLoadUrl must be an absolute URI, or the Uri constructor throws before the
            // download starts.
            wc.DownloadFileAsync(new System.Uri(DownLoadUrl), DownloadFile);
        }

        void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // Cancellation is checked before the error, so a download stopped with the Cancel
            // button reports DOWNLOAD_CANCEL. Any other failure reports DOWNLOAD_FAIL.
            if (e.Cancelled)
                status = DownloadStatus.DOWNLOAD_CANCEL;
            else if (e.Error != null)
                status = DownloadStatus.DOWNLOAD_FAIL;
            else
                status = DownloadStatus.DOWNLOAD_COMPLETE;
            
            // Status is set before subscribers are notified, so they see the final outcome. The
            // window closes after they return.
            if (NotificationDownloadComplete != null)
            {
                NotificationDownloadComplete(this);
            }
            this.Close();
        }


        void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {            
            // The same percentage drives the title and the bar; for example, 42 shows "Downloading
            // Update 42%".
            this.Title = "Downloading Update " + Convert.ToString(e.ProgressPercentage) + "%";            
            progressBar1.Value = e.ProgressPercentage;            
        }

        private void buttoncancel_Click(object sender, RoutedEventArgs e)
        {
            // This only requests cancellation. The window stays open until DownloadFileCompleted
            // arrives with Cancelled set.
            wc.CancelAsync();            
        }

        private void buttonminimize_Click(object sender, RoutedEventArgs e)
        {
            // Minimizing leaves the download running and the completion handler still closes the
            // window.
            this.WindowState = WindowState.Minimized;
        }
    }
}
