// Stand-in for Google GData (Google.GData.Client): the events an asynchronous upload raises.
using System;
using System.ComponentModel;
using System.IO;

namespace Google.GData.Client
{
    public delegate void AsyncOperationCompletedEventHandler(object sender, AsyncOperationCompletedEventArgs e);

    public delegate void AsyncOperationProgressEventHandler(object sender, AsyncOperationProgressEventArgs e);

    public class AsyncOperationCompletedEventArgs : AsyncCompletedEventArgs
    {
        public AsyncOperationCompletedEventArgs(Stream responseStream, Exception error, bool cancelled, object userState)
            : base(error, cancelled, userState)
        {
            ResponseStream = responseStream;
        }

        /// <summary>
        /// The service's answer to a finished upload; null when the upload failed.
        /// </summary>
        public Stream ResponseStream { get; private set; }
    }

    public class AsyncOperationProgressEventArgs : ProgressChangedEventArgs
    {
        public AsyncOperationProgressEventArgs(int progressPercentage, object userState)
            : base(progressPercentage, userState)
        {
        }
    }
}
