using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Windows.Shapes;
using System.Windows.Shell;


namespace SolneTro.View {
    public partial class ProgressUpdate : System.Windows.Window {
        
        [global::System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(global::System.IntPtr hWnd, int nIndex);

        [global::System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SetWindowLong(global::System.IntPtr hWnd, int nIndex, int dwNewLong);

        const int GWL_STYLE = -16;
        const int WS_SYSMENU = 0x80000;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        public enum DownloadStatus{DOWNLOAD_COMPLETE, DOWNLOAD_CANCEL, DOWNLOAD_FAIL, DOWNLOAD_NOTSTARTED};
        public DownloadStatus status= DownloadStatus.DOWNLOAD_NOTSTARTED;

        public delegate void NotificationDownloadCompleteHandler(ProgressUpdate obj);
        public event NotificationDownloadCompleteHandler NotificationDownloadComplete;
        private System.ComponentModel.BackgroundWorker _bw;

        public string DownLoadUrl{get; set;}
        public string DownloadFile {get; set;}

        private System.Net.WebRequest GetRequest(string url)
        {
            System.Net.WebRequest request = System.Net.WebRequest.Create(url);
            request.Timeout = 30000;
            return request;
        }

        private void GetFileInfo(string url, out System.IO.Stream stream, out long filesize)
        {
            System.Net.HttpWebRequest request = (System.Net.HttpWebRequest)GetRequest(url);
            System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse();
            filesize = response.ContentLength;
            stream = response.GetResponseStream();
        }

        private void CreateNewFile(string file_path, long file_size)
        {
            System.IO.FileInfo fileInfo = new System.IO.FileInfo(file_path);
            if (!System.IO.Directory.Exists(fileInfo.DirectoryName))
                System.IO.Directory.CreateDirectory(fileInfo.DirectoryName);
            using (System.IO.FileStream fs = new System.IO.FileStream(file_path, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                fs.SetLength(Math.Max(file_size, 0));
        }

        public ProgressUpdate()
        {
            InitializeComponent();
            progressBar1.Value = 0;
            _bw = new System.ComponentModel.BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            _bw.DoWork += new System.ComponentModel.DoWorkEventHandler(bw_DoWork);
            _bw.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(bw_ProgressChanged);
            _bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
        }

        private void bw_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            int bytes_read;
            long totalbytesread;
            long filesize;
            System.IO.Stream inStream;
            totalbytesread = 0;
            int bytesize = 1024 * 8;

            byte[] buffer = new byte[bytesize];

            DownloadFile = System.IO.Path.GetTempFileName();

            if (DownLoadUrl.Length == 0)
            {
                System.Windows.MessageBox.Show("Internal error, download url should contain something");
                throw new Exception();
            }

            GetFileInfo(DownLoadUrl, out inStream, out filesize);


            CreateNewFile(DownloadFile, filesize);
            log.Debug("Starting download update from  " + DownLoadUrl + " to " + DownloadFile);

            using (System.IO.FileStream fs = new System.IO.FileStream(DownloadFile, System.IO.FileMode.Open, System.IO.FileAccess.Write))
            {
                do
                {
                    if (_bw.CancellationPending)
                    {
                        e.Cancel = true;
                        log.Debug("Stopped downloading update from  " + DownLoadUrl + " to " + DownloadFile);
                        break;                        
                    }
                    bytes_read = inStream.Read(buffer, 0, bytesize);
                    fs.Position = totalbytesread;
                    fs.Write(buffer, 0, bytes_read);
                    totalbytesread += bytes_read;

                    double fractionCompleted = ((double)totalbytesread) / ((double)filesize);
                    int progress = (int)(fractionCompleted * 100);

                    _bw.ReportProgress(progress);

                }
                while (bytes_read > 0);
            }
        }
       
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);

            _bw.RunWorkerAsync();
        }

        private void bw_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
                status = DownloadStatus.DOWNLOAD_CANCEL;
            else if (e.Error != null)
                status = DownloadStatus.DOWNLOAD_FAIL;
            else
                status = DownloadStatus.DOWNLOAD_COMPLETE;
            if (NotificationDownloadComplete != null)
                NotificationDownloadComplete(this);
            Close();
        }

        private void bw_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            Title = "Downloading Update " + Convert.ToString(e.ProgressPercentage) + "%";
            progressBar1.Value = e.ProgressPercentage;
        }

        private void buttoncancel_Click(object sender, RoutedEventArgs e)
        {
            _bw.CancelAsync();
        }

        private void buttonminimize_Click(object sender, RoutedEventArgs e)
        {
            WindowState = System.Windows.WindowState.Minimized;
        }
    }
}
