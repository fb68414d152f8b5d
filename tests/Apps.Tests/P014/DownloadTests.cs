/*
 * Checks that DownloadMonitor runs at most three downloads at once and queues the rest, using
 * content served through ServicesStandIn. The test installs its own SynchronizationContext, so
 * callbacks the download workers post are held in a queue until the test thread runs them one at a
 * time. Between callbacks it counts the items in Downloading. An item whose content is already in
 * the local library is started first and must finish at once. Afterwards the test checks the
 * downloaded bytes, the thumbnails and the server's download counter, then deletes what it wrote.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using AlnoRa.Model;
using AlnoRa.Utilities;
using CylaDor.ExperienceServices;
using CylaDor.ExperienceServices.CreatorServices;
using Xunit;

namespace Apps.Tests.P014
{
    /// <summary>The download queue: DownloadMonitor starts DownloadManagers on content from the stand-in.</summary>
    [Collection("services")]
    public class DownloadTests
    {
        readonly ServicesStandIn services;

        /// <summary>
        /// xUnit supplies the ServicesStandIn shared by the "services" collection, so these tests
        /// use the same server and Store as the other classes in that collection.
        /// </summary>
        public DownloadTests(ServicesStandIn services)
        {
            this.services = services;
        }

        /// <summary>
        /// Keeps what the download workers post back (progress, completion) until the test runs it,
        /// as the editor's UI thread does.
        /// </summary>
        sealed class UiThread : SynchronizationContext
        {
            /// <summary>
            /// Post only adds to this queue and never runs d itself, so no progress or completion
            /// reaches an item until the test takes the action and invokes it.
            /// </summary>
            public readonly BlockingCollection<Action> Posted = new BlockingCollection<Action>();

            public override void Post(SendOrPostCallback d, object state)
            {
                Posted.Add(() => d(state));
            }

            /// <summary>
            /// Returns the same instance rather than a new one, so any copy taken by a worker still
            /// posts into the queue the test reads.
            /// </summary>
            public override SynchronizationContext CreateCopy()
            {
                return this;
            }
        }

        [Fact]
        public void QueuedDownloadsRunAtMostThreeAtOnce()
        {
            EonContent room = EEPortalServices.GetContent(1, FileFormat.EOZ);
            // The counter is read first, so the final check compares against a count of exactly
            // five more, whatever earlier tests did.
            int downloadsBefore = services.Server.Store.Content.Single(c => c.ID == 1).Downloads;
            // Five separate items for content 1 in EOZ: two more than the limit of three, so two
            // must wait in the queue.
            List<EonDownloadContent> items = Enumerable.Range(0, 5).Select(i => new EonDownloadContent(room, null)).ToList();

            // The same content in another format is already in the library: it finishes at once
            // and must give its slot back.
            EonDownloadContent inLibrary = new EonDownloadContent(EEPortalServices.GetContent(1, FileFormat.EDZ), null);
            // The server's room.edz and room.png are copied under these library names, so
            // StartDownload finds content 1 as EDZ locally.
            string libraryContent = Path.Combine(LorveVio.Control.ContentRepository.Configurations.PrototypesPath, "EEP.1.room.edz");
            string libraryThumbnail = Path.Combine(LorveVio.Control.ContentRepository.Configurations.ThumbnailsPath, "EEP.1.room.png");
            Directory.CreateDirectory(Path.GetDirectoryName(libraryContent));
            Directory.CreateDirectory(Path.GetDirectoryName(libraryThumbnail));
            File.WriteAllBytes(libraryContent, File.ReadAllBytes(Path.Combine(services.Server.Store.FilesFolder, "room.edz")));
            File.WriteAllBytes(libraryThumbnail, File.ReadAllBytes(Path.Combine(services.Server.Store.FilesFolder, "room.png")));

            SynchronizationContext previous = SynchronizationContext.Current;
            UiThread ui = new UiThread();
            // The context is set before any download starts, so whatever the downloads capture as
            // the current context is ui.
            SynchronizationContext.SetSynchronizationContext(ui);
            int most;
            try
            {
                DownloadMonitor.Instance.StartDownload(inLibrary);
                // Checked right after StartDownload returns, before any posted callback has run,
                // so this item finishes without a worker.
                Assert.Equal(DownloadingStatus.Finished, inLibrary.Status);

                foreach (EonDownloadContent item in items)
                {
                    DownloadMonitor.Instance.StartDownload(item);
                }
                // Status follows start order: the first three take the slots and the last two are
                // Queuing.
                Assert.Equal(new[] { DownloadingStatus.Downloading, DownloadingStatus.Downloading, DownloadingStatus.Downloading,
                                     DownloadingStatus.Queuing, DownloadingStatus.Queuing }, items.Select(i => i.Status));

                most = 0;
                // Each pass runs exactly one posted callback. The 30-second TryTake fails the test
                // instead of letting it hang if nothing more is posted.
                while (items.Any(i => i.Status == DownloadingStatus.Downloading || i.Status == DownloadingStatus.Queuing))
                {
                    Action posted;
                    Assert.True(ui.Posted.TryTake(out posted, TimeSpan.FromSeconds(30)));
                    posted();
                    // Sampled after every callback: when an item finishes, a queued one should
                    // move to Downloading, so the count stays at three or below.
                    most = Math.Max(most, items.Count(i => i.Status == DownloadingStatus.Downloading));
                }
            }
            finally
            {
                // Runs even if an assertion fails, so later tests get the previous context back
                // and the library copies are gone.
                SynchronizationContext.SetSynchronizationContext(previous);
                File.Delete(libraryContent);
                File.Delete(libraryThumbnail);
            }

            // Equal to 3 rather than at most 3: the limit must have been reached as well as never
            // exceeded.
            Assert.Equal(3, most);
            byte[] served = File.ReadAllBytes(Path.Combine(services.Server.Store.FilesFolder, "room.eoz"));
            foreach (EonDownloadContent item in items)
            {
                Assert.Equal(DownloadingStatus.Finished, item.Status);
                Assert.Equal(100, item.DownloadProgressPercentage);
                Assert.Equal(served, File.ReadAllBytes(item.getDownloadFilePath()));
                Assert.True(File.Exists(item.getThumbNailFilePath()));
                // Removes each item's whole download folder, thumbnail included.
                Directory.Delete(Path.GetDirectoryName(item.getDownloadFilePath()), true);
            }
            // Each of the five downloads adds one to the server counter. The library item adds
            // nothing, so the total is exactly five more.
            Assert.Equal(downloadsBefore + 5, services.Server.Store.Content.Single(c => c.ID == 1).Downloads);
        }
    }
}
