/*
 * Covers the application repository through one shared install path: each test that needs an
 * installed app calls Install, which makes the folders, starts the download, waits for the
 * finished callback and then processes the archive into a LocalApplicationInfor. Every test runs
 * in the "services" collection, so xUnit runs them one after another against the same server
 * store. The update test edits that store's timestamp and puts it back in a finally block, so
 * later tests see the published value. Files stay under the repository's application and archive
 * paths, keyed by the one application ID.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using ApplicationRepository;
using Xunit;

namespace Apps.Tests.P007
{
    /// <summary>
    /// The application repository as the player joins it: install from the app store stand-in,
    /// list, update check, licences and delete.
    /// </summary>
    [Collection("services")]
    public class ApplicationRepositoryTests
    {
        /// <summary>
        /// Names both the app's folders and the store entry the update test edits, so it must match
        /// an app the server store holds.
        /// </summary>
        const int AppId = 101;
        readonly ServicesStandIn services;
        readonly IApplications Apps;

        /// <summary>
        /// xUnit builds a new instance for each test, so the manager is fetched again each time,
        /// always before Install creates any folder.
        /// </summary>
        public ApplicationRepositoryTests(ServicesStandIn services)
        {
            this.services = services;
            // Got before a test makes any folder, so that on a clean machine the repository's own
            // set-up makes its root folders.
            Apps = ApplicationRepositoryFactory.GetApplicationManager();
        }

        /// <summary>
        /// Folder holding the installed files, e.g. the application path plus "101"; the update
        /// test plants stale content here.
        /// </summary>
        static string AppFolder
        {
            get { return Path.Combine(LorveVio.Control.ContentRepository.Configurations.ApplicationPath, AppId.ToString()); }
        }

        /// <summary>
        /// Folder holding the downloaded zip, the metadata file and the licence file, as the tests
        /// below read them.
        /// </summary>
        static string ArchiveFolder
        {
            get { return Path.Combine(LorveVio.Control.ContentRepository.Configurations.ArchivedApplicationPath, AppId.ToString()); }
        }

        /// <summary>
        /// Download as the player starts it; the finished handler reads the state and progress.
        /// The folders are made first: only new folders get the Windows-only ACL step.
        /// </summary>
        LocalApplicationInfor Install()
        {
            Directory.CreateDirectory(AppFolder);
            Directory.CreateDirectory(ArchiveFolder);
            // Each starting value differs from what is asserted after the wait, so a callback that
            // never writes them fails the test instead of passing on defaults.
            FileDownloadState state = FileDownloadState.Downloading;
            int progress = -1;
            long size = -1;
            using (ManualResetEventSlim finished = new ManualResetEventSlim())
            {
                // The callback gets the download's ID and reads state, progress and remote size
                // back from the repository before it signals.
                Apps.StartDownloadEonApplication(AppId, delegate (int id)
                {
                    state = Apps.RetrieveDownloadState(id);
                    progress = Apps.RetrieveDownloadProgress(id);
                    size = Apps.GetRemoteFileSize(id);
                    finished.Set();
                });
                // Wait returns false after 20 seconds, so a lost finished event fails the test
                // rather than hanging it.
                Assert.True(finished.Wait(TimeSpan.FromSeconds(20)), "no finished event");
            }
            Assert.Equal(FileDownloadState.DownloadFinished, state);
            Assert.Equal(100, progress);
            // The remote size must equal the size of app101.zip as written into the archive
            // folder.
            Assert.Equal(new FileInfo(Path.Combine(ArchiveFolder, "app101.zip")).Length, size);
            // Runs only after a finished download and turns the archive into the installed app and
            // its info.
            return Apps.ProcessEonApplicationDownload(AppId);
        }

        [Fact]
        public void InstalledApplicationLandsWithItsMetadataAndIsListed()
        {
            LocalApplicationInfor installed = Install();

            Assert.Equal("Sample application", installed.ApplicationName);
            Assert.True(File.Exists(installed.LocalThumbnailPath));
            // The player runs the installed app from these files.
            Assert.All(new[] { installed.NormalSimulationFilePath, installed.StereoSimulationFilePath, installed.InterleavedSimulationFilePath,
                installed.AboveBelowSimulationFilePath, installed.LeftRightSimulationFilePath }, path => Assert.True(File.Exists(path), path));
            Assert.True(File.Exists(Path.Combine(ArchiveFolder, Shared.eonmetadatafilename)));

            // Single fails if the app is listed twice or not at all.
            LocalApplicationInfor listed = Apps.LoadApplications().Single(a => a.ApplicationId == AppId);
            Assert.Equal("Example Company", listed.CompanyName);
            Assert.Equal(installed.Timestamp, listed.Timestamp);
            // Nothing has been activated, so the listed licence reads INVALID.
            Assert.Equal(LicenseStatus.INVALID, listed.ApplicationLicenseInfo.LicenseStatus);
        }

        [Fact]
        public void UpdateCheckSeesNewerTimeStampAndUpdateReplacesOldContent()
        {
            Install();
            // Straight after install the local and store timestamps agree, so no update is
            // reported.
            Assert.DoesNotContain(AppId, Apps.CheckForUpdate());
            // A stale file and folder are planted so the update can be shown to clear the old app
            // folder.
            File.WriteAllText(Path.Combine(AppFolder, "stale.txt"), "old");
            Directory.CreateDirectory(Path.Combine(AppFolder, "old"));

            // The store object is edited in place; the finally block restores its timestamp for
            // the other tests.
            var app = services.Server.Store.Apps.Single(a => a.ApplicationID == AppId);
            DateTime published = app.ApplicationTimeStamp;
            try
            {
                app.ApplicationTimeStamp = published.AddDays(1);
                Assert.Contains(AppId, Apps.CheckForUpdate());

                // Processing again without a new Install yields the newer timestamp, the publish
                // time plus one day.
                Assert.Equal(published.AddDays(1), Apps.ProcessEonApplicationDownload(AppId).Timestamp);
                Assert.DoesNotContain(AppId, Apps.CheckForUpdate());
                Assert.False(File.Exists(Path.Combine(AppFolder, "stale.txt")));
                Assert.False(Directory.Exists(Path.Combine(AppFolder, "old")));
                Assert.True(File.Exists(Path.Combine(AppFolder, "normal.edz")));
            }
            finally
            {
                app.ApplicationTimeStamp = published;
            }
        }

        [Fact]
        public void ActivationIsRefusedAndTheLicenceStaysInvalid()
        {
            Install();

            // Both activation paths return null, and validating afterwards leaves the status
            // INVALID.
            Assert.Null(Apps.AutoActivateLicense(1, AppId));
            Assert.Null(Apps.ManualActivateLicense("KEY", 1, AppId));
            Apps.ValidateLicenses();

            Assert.Equal(LicenseStatus.INVALID, Apps.GetLicenseInfo(AppId).LicenseStatus);
        }

        /// <summary>
        /// Rows: expiry in 30 days with last access yesterday gives VALID; expiry yesterday gives
        /// INVALID; last access a day ahead, a clock set back, gives INVALID although expiry is 30
        /// days away.
        /// </summary>
        [Theory]
        [InlineData(30, -1, LicenseStatus.VALID)]
        [InlineData(-1, -2, LicenseStatus.INVALID)]
        [InlineData(30, 1, LicenseStatus.INVALID)]
        public void LicenceFileIsCheckedForExpiryAndClockSetBack(int expiresInDays, int lastAccessInDays, LicenseStatus expected)
        {
            // Only the archive folder is needed, since the licence file is written there.
            Directory.CreateDirectory(ArchiveFolder);
            LicenseInfor licence = new LicenseInfor
            {
                ApplicationId = AppId, LicenseType = LicenseType.STANDARD, LicenseStatus = LicenseStatus.VALID,
                ExpiredDate = DateTime.UtcNow.AddDays(expiresInDays), LastAccessTime = DateTime.UtcNow.AddDays(lastAccessInDays)
            };
            try
            {
                Assert.True(Apps.SaveLicenseInformation(licence));
                // Reading back re-checks the dates, so the status can differ from the VALID that
                // was saved while the type stays STANDARD.
                LicenseInfor read = Apps.GetLicenseInfo(AppId);
                Assert.Equal(expected, read.LicenseStatus);
                Assert.Equal(LicenseType.STANDARD, read.LicenseType);
            }
            finally
            {
                // The licence file goes in every row so the next case starts without one.
                File.Delete(Path.Combine(ArchiveFolder, "eonapplicense.lic"));
            }
        }

        [Fact]
        public void DeleteRemovesTheApplication()
        {
            Install();

            Assert.True(Apps.DeleteApplication(AppId));

            Assert.False(Directory.Exists(AppFolder));
            Assert.False(Directory.Exists(ArchiveFolder));
            Assert.DoesNotContain(Apps.LoadApplications(), a => a.ApplicationId == AppId);
            // A second delete finds nothing and returns false.
            Assert.False(Apps.DeleteApplication(AppId));
        }
    }
}
