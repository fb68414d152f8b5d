/*
 * Limits how many downloads run at once, using a single shared instance. StartDownload takes a
 * free slot and starts the download, or marks it Queuing and queues it when every slot is busy.
 * Callers call StartNextDownload when a download ends; it frees one slot and starts as many queued
 * downloads as the free slots allow. One lock guards the counter and the queue, so these calls can
 * come from different threads.
 */
using AlnoRa.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace AlnoRa.Utilities
{
    class DownloadMonitor
    {
        /// <summary>
        /// Private so the only instance is the one exposed through Instance.
        /// </summary>
        private DownloadMonitor()
        {
        }

        public static DownloadMonitor Instance { get{ return instance; } }

        public void StartDownload (EonDownloadContent download)
        {
            lock (_lockerqueue)
            {
                // A download counts as running only if its start command reports success, so a
                // failed start frees no slot later. The slot is taken before the start: an item
                // already in the library finishes inside the start and gives it back at once
                // through StartNextDownload.
                if (numcurrentdownloading < numdownloadmax)
                {
                    numcurrentdownloading++;
                    bool started = false;
                    try { started = download.StartDownloadCommandExecute(null); }
                    finally { if (!started) numcurrentdownloading--; }
                }
                else
                {
                    // A download already waiting is not queued a second time.
                    if (downloadQueue.Contains(download))
                        return;
                    else
                    {
                        download.Status = DownloadingStatus.Queuing;
                        downloadQueue.Enqueue(download);
                    }
                }
            }
        }

        public void StartNextDownload ()
        {
            lock (_lockerqueue)
            {
                // With no slots taken there is nothing to release, so the call returns without
                // starting queued items.
                if (numcurrentdownloading == 0)
                    return;
                else
                {
                    numcurrentdownloading--;
                    if (downloadQueue.Count > 0)
                    {
                        // Starts the smaller of the free slots and the queue length; for example,
                        // max 3, 2 running after the decrement, and 5 queued gives min(1, 5) = 1
                        // start.
                        int num = ((numdownloadmax - numcurrentdownloading) > (downloadQueue.Count)) ? downloadQueue.Count : (numdownloadmax - numcurrentdownloading);
                        while (num > 0)
                        {
                            EonDownloadContent next = (EonDownloadContent)downloadQueue.Dequeue();
                            num--;
                            numcurrentdownloading++;
                            bool started = false;
                            // A start that reports failure gives its slot back right away.
                            try { started = next.StartDownloadCommandExecute(null); }
                            finally { if (!started) numcurrentdownloading--; }
                        }
                    }
                }
                
            }
        }
        
        #region Singleton
        private static readonly DownloadMonitor instance = new DownloadMonitor();
        #endregion
        
        #region Member Variables
        /// <summary>
        /// Static fields, so every access through the single instance shares the same limit, count
        /// and queue.
        /// </summary>
        private static int numdownloadmax = 3;

        /// <summary>
        /// Number of slots taken, kept between 0 and numdownloadmax under _lockerqueue.
        /// </summary>
        private static int numcurrentdownloading = 0;

        private static Queue downloadQueue = new Queue();

        private static readonly object _lockerqueue = new object();
        #endregion
    }
}
