// Stand-in for the MyDownloader library's core (MyDownloader.Core): the download manager,
// downloads and their states as 007's adapter uses them. Each download is one HTTP GET with
// HttpClient on a worker task, written to its local file; it reports its size, progress and the
// time left while it runs, and always ends with DownloadEnded in the Ended or EndedWithError
// state. Pausing cancels the request (no thread is aborted).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace MyDownloader.Core
{
    public enum DownloaderState
    {
        Working,
        Paused,
        Ended,
        EndedWithError
    }

    public class ResourceLocation
    {
        public string URL { get; set; }

        public static ResourceLocation FromURL(string url)
        {
            return new ResourceLocation { URL = url };
        }
    }

    public class DownloaderEventArgs : EventArgs
    {
        public DownloaderEventArgs(Downloader downloader)
        {
            Downloader = downloader;
        }

        public Downloader Downloader { get; private set; }
    }

    public class Downloader
    {
        private static readonly HttpClient http = new HttpClient();

        private readonly ResourceLocation resourceLocation;
        private readonly string localFile;
        private CancellationTokenSource cancel;
        private long transfered;
        private long fileSize;
        private TimeSpan left;
        private volatile DownloaderState state = DownloaderState.Paused;

        /// <summary>
        /// The mirrors and the segment count are not used: the file comes from the first
        /// location in one piece.
        /// </summary>
        public Downloader(ResourceLocation rl, ResourceLocation[] mirrors, string localFile, int segments)
        {
            this.resourceLocation = rl;
            this.localFile = localFile;
        }

        public DownloaderState State
        {
            get { return state; }
        }

        /// <summary>Size announced by the server, 0 until it answers or when it gives none.</summary>
        public long FileSize
        {
            get { return Interlocked.Read(ref fileSize); }
        }

        /// <summary>Percentage of FileSize received so far.</summary>
        public double Progress
        {
            get
            {
                long size = FileSize;
                if (state == DownloaderState.Ended)
                    return 100;
                return size > 0 ? Interlocked.Read(ref transfered) * 100.0 / size : 0;
            }
        }

        /// <summary>Time left at the average rate so far.</summary>
        public TimeSpan Left
        {
            get { lock (this) return left; }
        }

        internal void Start(Action<Downloader> ended)
        {
            lock (this)
            {
                if (state == DownloaderState.Working)
                    return;
                state = DownloaderState.Working;
                cancel = new CancellationTokenSource();
            }
            CancellationToken token = cancel.Token;
            Task.Run(async delegate
            {
                try
                {
                    await Download(token);
                    state = DownloaderState.Ended;
                }
                catch (OperationCanceledException) when (token.IsCancellationRequested)
                {
                    state = DownloaderState.Paused;
                    return;
                }
                catch (Exception)
                {
                    state = DownloaderState.EndedWithError;
                }
                ended(this);
            });
        }

        internal void Pause()
        {
            lock (this)
            {
                if (state == DownloaderState.Working)
                    cancel.Cancel();
            }
        }

        private async Task Download(CancellationToken token)
        {
            // A download started again after Pause begins from byte zero, and File.Create
            // truncates what was already written. MyDownloader instead resumes its segments from
            // where they stopped.
            Interlocked.Exchange(ref transfered, 0);
            Stopwatch watch = Stopwatch.StartNew();
            using (HttpResponseMessage response = await http.GetAsync(resourceLocation.URL, HttpCompletionOption.ResponseHeadersRead, token))
            {
                response.EnsureSuccessStatusCode();
                Interlocked.Exchange(ref fileSize, response.Content.Headers.ContentLength ?? 0);
                using (Stream source = await response.Content.ReadAsStreamAsync(token))
                using (FileStream target = File.Create(localFile))
                {
                    byte[] buffer = new byte[8192];
                    int read;
                    while ((read = await source.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
                    {
                        await target.WriteAsync(buffer, 0, read, token);
                        long done = Interlocked.Add(ref transfered, read);
                        long size = FileSize;
                        lock (this)
                        {
                            left = size > done && watch.Elapsed.TotalSeconds > 0
                                ? TimeSpan.FromSeconds((size - done) * watch.Elapsed.TotalSeconds / done)
                                : TimeSpan.Zero;
                        }
                    }
                }
                if (FileSize == 0)
                    Interlocked.Exchange(ref fileSize, Interlocked.Read(ref transfered));
            }
        }
    }

    public class DownloadManager
    {
        private static readonly DownloadManager instance = new DownloadManager();
        private readonly List<Downloader> downloads = new List<Downloader>();

        public static DownloadManager Instance
        {
            get { return instance; }
        }

        public event EventHandler<DownloaderEventArgs> DownloadEnded;

        public void Add(Downloader downloader, bool autoStart)
        {
            lock (downloads)
            {
                downloads.Add(downloader);
            }
            if (autoStart)
                downloader.Start(OnDownloadEnded);
        }

        public void PauseAll()
        {
            lock (downloads)
            {
                foreach (Downloader downloader in downloads)
                    downloader.Pause();
            }
        }

        private void OnDownloadEnded(Downloader downloader)
        {
            lock (downloads)
            {
                downloads.Remove(downloader);
            }
            EventHandler<DownloaderEventArgs> handler = DownloadEnded;
            if (handler != null)
                handler(this, new DownloaderEventArgs(downloader));
        }
    }
}
