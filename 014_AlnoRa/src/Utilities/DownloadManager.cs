/*
 * Downloads one file over HTTP on a BackgroundWorker and can resume from where it stopped, using
 * the byte count kept in a DownloadRecord. StartDownload loads the target path and resume offset
 * from the record. The worker either opens a fresh stream and preallocates the file, or opens a
 * stream from the saved offset. It then writes 8 KB chunks at the running offset and reports a
 * percentage after each one. After the loop it checks the file's checksum and saves the progress.
 * The completion handler turns the worker's outcome into a Download_State and raises
 * NotificationDownloadComplete.
 */
using System;
using System.Linq;
using System.IO;
using System.ComponentModel;
using AlnoRa.Properties;
using Alvavel.Libs.Utilities;

namespace AlnoRa.Utilities
{
    class DownloadManager
    {
        public enum Download_State
        {
            /// <summary>
            /// Numbering starts at 1, so before any download completes the state holds 0, which
            /// matches none of the named values.
            /// </summary>
            SUCCESS = 1,
            FAILED,
            CANCELLED
        };

        public delegate void ReportProgressHandler(int progress);
        /// <summary>
        /// Raised from bw_ProgressChanged, which BackgroundWorker runs on the context that started
        /// it, such as the UI thread.
        /// </summary>
        public event ReportProgressHandler ReportProgress = null;

        public delegate void NotificationDownloadCompleteHandler(DownloadManager obj);
        public event NotificationDownloadCompleteHandler NotificationDownloadComplete = null;

        private static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        BackgroundWorker _bw = null;

        private string sUrlToReadFileFrom;
        private string sFilePathToWriteFileTo;
        private DownloadRecord record;

        /// <summary>
        /// The number of bytes written so far. It is also the write position in the file and the
        /// resume offset passed to the HTTP stream.
        /// </summary>
        private long iRunningByteTotal = 0;
        private long iSize;

        private Download_State currdownload_state;

        public bool download_stop;

        public long getDownloadBytes()
        {
            return iRunningByteTotal;
        }

        public bool IsDownloading() 
        {
            if (_bw == null) return false;
            return _bw.IsBusy;
        }

        public Download_State getDownloadState()
        {
            return currdownload_state;
        }

        public void StartDownload(string sourceurl,DownloadRecord drec)
        {
            // A call made while a download is running is ignored, and its url and record are
            // discarded.
            if ((_bw != null) && (_bw.IsBusy))
            {
                return;
            }
            
            record = drec;

            sUrlToReadFileFrom = sourceurl;
            sFilePathToWriteFileTo = record.getDownloadFilePath();
            // A nonzero byte count taken from the record makes bw_DoWork resume instead of
            // starting again.
            iRunningByteTotal = drec.getDownloadedBytes();
           
            if (_bw != null)
            {
                _bw.Dispose();
                _bw = null;
            }

            _bw = new BackgroundWorker()
            {
                WorkerReportsProgress = true,
                WorkerSupportsCancellation = true
            };

            _bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            _bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            _bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);

            _bw.RunWorkerAsync();


        }

        /// <summary>
        /// FileMode.Create empties any existing file, and the file is then preallocated to the full
        /// size. A negative size, such as an unknown length, is clamped to 0.
        /// </summary>
        private void CreateNewFile(string file_path, long file_size)
        {
            FileInfo fileInfo = new FileInfo(file_path);
            if (!Directory.Exists(fileInfo.DirectoryName))
            {
                Directory.CreateDirectory(fileInfo.DirectoryName);
            }

            using (FileStream stream = new FileStream(file_path, FileMode.Create, FileAccess.Write))
            {
                stream.SetLength(Math.Max(file_size, 0));
            }
        }


        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            this.download_stop = false;

            int bytes;
            System.IO.Stream sourceStream;
            const int bufferSize = 1024 * 8;
            var buffer = new byte[bufferSize];
            // With zero bytes done, one call returns both the stream and the total size. When
            // resuming, the size comes from the record and the stream starts at the saved offset.
            if (this.iRunningByteTotal == 0)
            {
                HttpDownloadProvider.Instance.GetFileInfo(this.sUrlToReadFileFrom, out sourceStream, out this.iSize);
                this.CreateNewFile(this.sFilePathToWriteFileTo, iSize);
            }
            else
            {
                this.iSize = record.getTotalFileSize();
                sourceStream = HttpDownloadProvider.Instance.CreateStream(this.sUrlToReadFileFrom, this.iRunningByteTotal, iSize);
            }

            log.Debug("Starting download file from  " + this.sUrlToReadFileFrom + " to " + this.sFilePathToWriteFileTo);
            using (sourceStream)
            using (FileStream targetFile = new FileStream(this.sFilePathToWriteFileTo, FileMode.Open, FileAccess.Write))
            {
                do
                {
                    // Cancellation is checked before each read. The progress is saved so that the
                    // next StartDownload resumes from the same offset.
                    if (_bw.CancellationPending)
                    {
                        e.Cancel = true;
                        log.Debug("Stopped downloading file from  " + this.sUrlToReadFileFrom + " to " + this.sFilePathToWriteFileTo);
                        record.Save(iRunningByteTotal, iSize);
                        break;
                    }

                    bytes = sourceStream.Read(buffer, 0, bufferSize);
                    // The position is set explicitly so that a resumed download appends after the
                    // bytes already on disk.
                    targetFile.Position = iRunningByteTotal;
                    targetFile.Write(buffer, 0, bytes);
                    iRunningByteTotal += bytes;

                    // Example: 4096 bytes out of 16384 gives 0.25, which is reported as 25.
                    double dIndex = (double)(iRunningByteTotal);
                    double dTotal = (double)iSize;
                    double dProgressPercentage = (dIndex / dTotal);
                    int iProgressPercentage = (int)(dProgressPercentage * 100);

                    // Report progress to 'UI' thread
                    _bw.ReportProgress(iProgressPercentage);

                } while (bytes > 0);
            }

            // Validate checksum and delete if not matching 
            // Remove cache 
            DownloadValidator.RemoveChecksumCache(this.sUrlToReadFileFrom);

            // Delete dummy file if exists 
            try
            {
                File.Delete(sFilePathToWriteFileTo + ".sh1");
            }
            catch (System.Exception)
            {
            }
            // Validation is skipped after a cancellation. A mismatch deletes the file and resets
            // the record to 0, so the next start is a fresh one. The exception then reaches
            // bw_RunWorkerCompleted as e.Error, which gives FAILED.
            if (!_bw.CancellationPending && !DownloadValidator.ValidateChecksum(this.sFilePathToWriteFileTo, this.sUrlToReadFileFrom))
            {
                // Delete file - Checksum does not map 
                try
                {
                    File.Delete(this.sFilePathToWriteFileTo);
                }
                catch { }
                record.Save(0, iSize);
                throw new ApplicationException("Checksum does not map");
            }

            // Checksum is mapping 
            record.Save(iRunningByteTotal, iSize);

            log.Debug("Finished downloading file from  " + this.sUrlToReadFileFrom + " to " + this.sFilePathToWriteFileTo);
            sourceStream.Close();
        }

        /// <summary>
        /// Sets CANCELLED at once, but the worker only stops at its next chunk check. The final
        /// state is then set in bw_RunWorkerCompleted.
        /// </summary>
        public void StopDownload()
        {
            if ((_bw != null) && (this._bw.IsBusy))
            {
                this.download_stop = true;
                currdownload_state = Download_State.CANCELLED;
                this._bw.CancelAsync();

            }
        }


        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (this.ReportProgress != null)
            {
                this.ReportProgress.Invoke(e.ProgressPercentage);
            }
        }

        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cancellation is checked before the error, and the notification is raised for every
            // outcome.
            if (e.Cancelled)
            {

                currdownload_state = Download_State.CANCELLED;
            }
            else if (e.Error != null)
            {
                currdownload_state = Download_State.FAILED;
            }
            else
            {
                currdownload_state = Download_State.SUCCESS;
            }

            if (this.NotificationDownloadComplete != null)
            {
                this.NotificationDownloadComplete.Invoke(this);
            }

        }




    }
}
