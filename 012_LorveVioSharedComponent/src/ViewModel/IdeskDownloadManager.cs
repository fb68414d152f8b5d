/*
 * Downloads a queue of template URLs one at a time on a single WebClient, chaining each completion
 * into the next request. YesCommand copies DownloadFileUrlQueue into a private queue and starts.
 * Client_DownloadFileCompleted hands each finished path to DownloadNext, which records it and
 * starts the next URL until none are left. IsDownloading, Progress and DownloadingMessage change
 * along the way and raise notices for binding, and IsIdle follows IsDownloading through the same
 * setter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows;
using System.Windows.Input;
using log4net;
using Microsoft.Practices.Prism.Commands;

namespace LorveVio.SharedComponent.ViewModel
{
    /// <summary>
    /// Asks whether to download the viewer templates queued in DownloadFileUrlQueue; on "Yes"
    /// downloads them one after another into DownloadDirectory (keeping each URL's file name) and
    /// raises OnDownloadCompleted with itself. "No" and "Cancel" close the window (the command
    /// parameter) without raising it.
    /// </summary>
    public class IdeskDownloadManager : LorveVioViewModelBase
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private WebClient _Client;
        private Queue<string> _Pending;
        private bool _IsDownloading;
        private int _Progress;
        private string _DownloadingMessage = string.Empty;

        public event Action<object> OnDownloadCompleted;

        public IdeskDownloadManager()
        {
            DownloadFileUrlQueue = new Queue<string>();
            DownloadedFiles = new List<string>();
            YesCommand = new DelegateCommand<object>(YesCommandExecute);
            NoCommand = new DelegateCommand<object>(CloseCommandExecute);
            CancelCommand = new DelegateCommand<object>(CancelCommandExecute);
        }

        public Queue<string> DownloadFileUrlQueue { get; set; }
        public string DownloadDirectory { get; set; }
        public List<string> DownloadedFiles { get; private set; }

        public string Message
        {
            get { return "New viewer files are available for your display hardware. Do you want to download them now?"; }
        }

        public bool IsDownloading
        {
            get { return _IsDownloading; }
            // IsIdle has no setter of its own, so its change notice is raised here.
            private set { _IsDownloading = value; OnPropertyChanged("IsDownloading"); OnPropertyChanged("IsIdle"); }
        }

        public bool IsIdle
        {
            get { return !_IsDownloading; }
        }

        public int Progress
        {
            get { return _Progress; }
            private set { _Progress = value; OnPropertyChanged("Progress"); }
        }

        public string DownloadingMessage
        {
            get { return _DownloadingMessage; }
            private set { _DownloadingMessage = value; OnPropertyChanged("DownloadingMessage"); }
        }

        public ICommand YesCommand { get; private set; }
        public ICommand NoCommand { get; private set; }
        public ICommand CancelCommand { get; private set; }

        private void YesCommandExecute(object args)
        {
            // A second Yes while a run is active is ignored, so only one client and one pending
            // queue are in use at a time.
            if (IsDownloading || DownloadFileUrlQueue == null)
                return;
            // Working on a copy leaves the caller's DownloadFileUrlQueue untouched and lets the
            // same list be fetched again.
            _Pending = new Queue<string>(DownloadFileUrlQueue);
            DownloadedFiles.Clear();
            IsDownloading = true;
            _Client = new WebClient();
            // ProgressPercentage is per file, which is why DownloadNext sets Progress back to 0
            // before each request.
            _Client.DownloadProgressChanged += (sender, e) => Progress = e.ProgressPercentage;
            _Client.DownloadFileCompleted += Client_DownloadFileCompleted;
            DownloadNext(null);
        }

        private void DownloadNext(string finishedFile)
        {
            if (finishedFile != null)
                DownloadedFiles.Add(finishedFile);

            // This is also reached on the first call when the queue is empty, so an empty
            // DownloadFileUrlQueue completes at once and still raises OnDownloadCompleted.
            if (_Pending.Count == 0)
            {
                IsDownloading = false;
                DownloadingMessage = "Download completed.";
                if (OnDownloadCompleted != null)
                    OnDownloadCompleted(this);
                return;
            }

            string url = _Pending.Dequeue();
            // Only the last segment of the URL path is kept, and query text is dropped because
            // LocalPath excludes it: a URL whose path is /a/viewer.zip becomes
            // DownloadDirectory\viewer.zip. DownloadDirectory must be set before this point.
            string file = Path.Combine(DownloadDirectory, Path.GetFileName(new Uri(url).LocalPath));
            Progress = 0;
            DownloadingMessage = "Downloading " + Path.GetFileName(file) + "...";
            // The target path is passed as the user state so the completion handler knows which
            // file ended.
            _Client.DownloadFileAsync(new Uri(url), file, file);
        }

        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // A cancelled transfer ends the chain here; CancelCommandExecute has already cleared
            // IsDownloading.
            if (e.Cancelled)
                return;
            // A failed file is logged and left out of DownloadedFiles, and the remaining URLs are
            // still tried.
            if (e.Error != null)
            {
                log.Error("Unable to download " + e.UserState, e.Error);
                DownloadNext(null);
                return;
            }
            DownloadNext((string)e.UserState);
        }

        private void CancelCommandExecute(object args)
        {
            if (_Client != null && IsDownloading)
            {
                _Client.CancelAsync();
                IsDownloading = false;
            }
            CloseCommandExecute(args);
        }

        private void CloseCommandExecute(object args)
        {
            Window win = args as Window;
            if (win != null)
                win.Close();
        }
    }
}
