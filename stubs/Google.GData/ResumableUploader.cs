// Stand-in for Google GData (Google.GData.Client.ResumableUpload.ResumableUploader): the YouTube
// upload service can't be had, so an upload never succeeds. It completes with an error on the
// caller's synchronization context, as a real asynchronous upload would.
using System;
using System.ComponentModel;
using System.IO;

namespace Google.GData.Client.ResumableUpload
{
    public class ResumableUploader
    {
        public event AsyncOperationCompletedEventHandler AsyncOperationCompleted;

        public event AsyncOperationProgressEventHandler AsyncOperationProgress;

        /// <summary>
        /// Starts uploading the file. The upload service is not available: the operation
        /// completes with an error (or as cancelled, if CancelAsync came first).
        /// </summary>
        public void InsertAsync(GDataCredentials credentials, string fileName, object userData)
        {
            AsyncOperation operation = AsyncOperationManager.CreateOperation(userData);
            Exception error = File.Exists(fileName)
                ? new NotSupportedException("The YouTube upload service is not available.")
                : (Exception)new FileNotFoundException("Video file not found.", fileName);
            operation.PostOperationCompleted(delegate
            {
                if (AsyncOperationProgress != null)
                {
                    AsyncOperationProgress(this, new AsyncOperationProgressEventArgs(0, userData));
                }
                if (AsyncOperationCompleted != null)
                {
                    AsyncOperationCompleted(this, new AsyncOperationCompletedEventArgs(null, error, false, userData));
                }
            }, null);
        }

        /// <summary>
        /// Nothing is in flight to cancel: the upload has already failed or is about to.
        /// </summary>
        public void CancelAsync(object userData)
        {
        }
    }
}
