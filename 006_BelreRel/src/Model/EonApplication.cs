/*
 * Wraps one locally known application record for data binding and drives its download, upgrade and
 * license activation. StartAppDownload or StartAppUpgrade asks the application manager for a
 * download index, stores it in downloadindex and starts a one-second dispatcher timer. Each timer
 * tick copies progress, remaining time and file size into bindable properties. The manager later
 * calls the matching completion handler, which stops the timer, turns the downloaded package into
 * a new record and sets InstallStatus. Read-only properties forward to the current record, which
 * the completion handlers replace, so their values change after a successful download.
 */
using System;
using ApplicationRepository;
using System.Windows.Threading;
using BelreRel.Properties;
using System.Reflection;
using log4net;

namespace BelreRel.Model
{
    /// <summary>
    /// Values taken by InstallStatus; the constructors start at INITIALIZING or COMPLETE, and the
    /// download, upgrade and activation methods move between the others.
    /// </summary>
    public enum MelroNoStatus
    {
        INITIALIZING,
        DOWNLOADING ,
        DOWNLOADFAILED,
        DOWNLOADUPDATEFAILED,
        REGISTERING,
        COMPLETE,
        LICENSEACTIVATIONFAILED ,
        LICENSEACTIVATIONSUCCESS ,
        TRIALLICENSEACTIVATIONFAILED ,
        TRIALLICENSEACTIVATIONSUCCESS,
        NEWVERSIONAVAILABLE
    }
    
    public class EonApplication : LorveVio.SharedComponent.Model.ViewModelBase
    {
        /// <summary>
        /// Logger for the exceptions caught on the download start and completion paths.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public delegate void DownloadFailedHandler(EonApplication app);
        /// <summary>
        /// Raised only by DownloadCompleteHandler, when a first-time download ends in any state
        /// other than finished; upgrade failures do not raise it.
        /// </summary>
        public event DownloadFailedHandler DownloadFailedHandlerEvent;

        /// <summary>
        /// Current application record, replaced by the record returned after a processed download;
        /// most read-only properties and the license checks read it.
        /// </summary>
        private LocalApplicationInfor _appinforepository;
        private bool _NewVersionFound;
        private int _DownloadProgressPercentage;
        private TimeSpan _EstimatedRemaindingTime;
        private Int64 _FileSize;
        private bool _NewAppDownload;
        private MelroNoStatus _InstallStatus;
        private string _MelroNoDisplayString;
        private string _MelroNoCompanyName;

        /// <summary>
        /// Leaves the record unset, so members that read _appinforepository need the constructor
        /// that takes a LocalApplicationInfor.
        /// </summary>
        public EonApplication()
        {
            _InstallStatus = MelroNoStatus.INITIALIZING;
            _DownloadProgressPercentage = 0;

            _NewAppDownload = false;

            InitializeTimer();
        }

        /// <summary>
        /// Polls download progress while a download runs; the start methods start it and the
        /// completion handlers stop it.
        /// </summary>
        DispatcherTimer stateTimer;
        private void InitializeTimer()
        {
            stateTimer = new DispatcherTimer();

            // DispatcherTimer ticks run on the dispatcher thread that created the timer, so the
            // property-changed notifications raised here reach bound views on that thread.
            stateTimer.Tick += new EventHandler((sender, e) =>
            {
                DownloadProgressPercentage = ApplicationRepositoryFactory.GetApplicationManager().RetrieveDownloadProgress(downloadindex);
                EstimatedRemaindingTime = ApplicationRepositoryFactory.GetApplicationManager().RetrieveTimeRemaining(downloadindex);
                // The file size is fetched only while it is still zero; a zero answer leaves it at
                // zero, so the next tick asks again.
                if (FileSize == 0)
                {
                    FileSize = ApplicationRepositoryFactory.GetApplicationManager().GetRemoteFileSize(downloadindex);
                }
            });

            // Sets the Interval to 1 second
            stateTimer.Interval = TimeSpan.FromSeconds(1);
        }

        /// <summary>
        /// Used for an application already stored locally, so the status starts at COMPLETE and the
        /// company and display text are copied from the record.
        /// </summary>
        public EonApplication(LocalApplicationInfor appinfo)
        {
            InitializeTimer();

            _appinforepository = appinfo;
            _DownloadProgressPercentage = 0;
            _NewAppDownload = false;
            _MelroNoCompanyName = appinfo.CompanyName;
            _MelroNoDisplayString = appinfo.DisplayInformation;

            _InstallStatus = MelroNoStatus.COMPLETE;
        }

        ~EonApplication()
        {
            stateTimer.Stop();
        }

        /// <summary>
        /// Returns the same record value as ThumbNailFilePath.
        /// </summary>
        public string LocalThumbnailPath
        {
            get { return _appinforepository.LocalThumbnailPath; }
        }

        public bool NewVersionFound
        {
            get { return _NewVersionFound; }
            set
            {
                // Setting true also moves InstallStatus to NEWVERSIONAVAILABLE; setting false
                // leaves the status as it was.
                if (value == true)
                {
                    InstallStatus = MelroNoStatus.NEWVERSIONAVAILABLE;
                }
                _NewVersionFound = value;
                OnPropertyChanged("NewVersionFound");
            }
        }

        public int DownloadProgressPercentage
        {
            get { return _DownloadProgressPercentage; }
            set
            {
                _DownloadProgressPercentage = value;
                OnPropertyChanged("DownloadProgressPercentage");
            }
        }

        public TimeSpan EstimatedRemaindingTime
        {
            get { return _EstimatedRemaindingTime; }
            set
            {
                _EstimatedRemaindingTime = value;
                OnPropertyChanged("EstimatedRemaindingTime");
            }
        }

        public Int64 FileSize
        {
            get { return _FileSize; }
            set
            {
                _FileSize = value;
                OnPropertyChanged("FileSize");
            }
        }

        public bool NewAppDownload
        {
            get { return _NewAppDownload; }
            set
            {
                _NewAppDownload = value;
                OnPropertyChanged("NewAppDownload");
            }
        }

        public MelroNoStatus InstallStatus
        {
            get { return _InstallStatus; }
            set
            {
                _InstallStatus = value;
                OnPropertyChanged("InstallStatus");
            }
        }

        public string ApplicationHelpUrl
        {
            get { return _appinforepository.ApplicationHelpUrl; }
        }

        public string MelroNoDisplayString
        {
            get { return _MelroNoDisplayString; }
            set
            {
                _MelroNoDisplayString = value;
                OnPropertyChanged("MelroNoDisplayString");
            }
        }

        public string MelroNoCompanyName
        {
            get { return _MelroNoCompanyName; }
            set
            {
                _MelroNoCompanyName = value;
                OnPropertyChanged("MelroNoCompanyName");
            }
        }

        public string ApplicationName
        {
            get { return _appinforepository.ApplicationName; }
        }

        public string ThumbNailFilePath
        {
            get { return _appinforepository.LocalThumbnailPath; }
        }

        public string ApplicationDescription
        {
            get { return _appinforepository.ApplicationDescription; }
        }

        public string ApplicationTimeStamp
        {
            get { return _appinforepository.Timestamp.ToString(); }
        }

        public string QuadbufferStereoSimulationFilePath
        {
            get { return _appinforepository.StereoSimulationFilePath; }
        }

        public string InterleavedStereoSimulationFilePath
        {
            get { return _appinforepository.InterleavedSimulationFilePath; }
        }

        public string AboveBelowStereoSimulationFilePath
        {
            get { return _appinforepository.AboveBelowSimulationFilePath; }
        }

        public string LeftRightStereoSimulationFilePath
        {
            get { return _appinforepository.LeftRightSimulationFilePath; }
        }

        public string NormalSimulationFile
        {
            get { return _appinforepository.NormalSimulationFilePath; }
        }

        public int ApplicationID
        {
            get { return _appinforepository.ApplicationId; }
        }

        /// <summary>
        /// A missing license record counts as invalid, and so does any license status other than
        /// VALID.
        /// </summary>
        public bool HasValidLicense()
        {
            if (_appinforepository.ApplicationLicenseInfo == null)
            {
                return false;
            }

            if (_appinforepository.ApplicationLicenseInfo.LicenseStatus == LicenseStatus.VALID)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public bool ManualActivateLicense(string activationkey, int userid)
        {
            LicenseInfor appinfo = ApplicationRepositoryFactory.GetApplicationManager().ManualActivateLicense(activationkey, userid, _appinforepository.ApplicationId);
            // REGISTERING is set only after the activation call has returned, so observers see it
            // just before it is replaced by COMPLETE or LICENSEACTIVATIONFAILED.
            InstallStatus = MelroNoStatus.REGISTERING;
            if (appinfo != null)
            {
                _appinforepository.ApplicationLicenseInfo = appinfo;
                InstallStatus = MelroNoStatus.COMPLETE;
                return true;
            }
            else
            {
                InstallStatus = MelroNoStatus.LICENSEACTIVATIONFAILED;
                return false;
            }
        }

        /// <summary>
        /// Index the manager assigned to the current download; -1 means none has been started. The
        /// timer ticks and both completion handlers key on it.
        /// </summary>
        int downloadindex = -1;

        /// <summary>
        /// Completion callback for a first-time download. Callbacks for other indices are ignored:
        /// with downloadindex 5, a call with index 3 returns at once.
        /// </summary>
        private void DownloadCompleteHandler(int index)
        {
            if (index != downloadindex)
            {
                return;
            }

            if (downloadindex == -1)
            {
                return;
            }

            stateTimer.Stop();

            FileDownloadState downloadstate = ApplicationRepositoryFactory.GetApplicationManager().RetrieveDownloadState(downloadindex);
            if (downloadstate == FileDownloadState.DownloadFinished)
            {
                try
                {
                    // On success the new record replaces the old one and a license is activated
                    // automatically for the signed-in profile user. A null record leaves
                    // InstallStatus at DOWNLOADING, and exceptions are only logged.
                    LocalApplicationInfor localApp = ApplicationRepositoryFactory.GetApplicationManager().ProcessEonApplicationDownload(_appinforepository.ApplicationId);
                    if (localApp != null)
                    {
                        _appinforepository = localApp;
                        LicenseInfor downloadedLicense = ApplicationRepositoryFactory.GetApplicationManager().AutoActivateLicense(ExperiencePlayerUserProfile.Instance.UserID, _appinforepository.ApplicationId);
                        if (downloadedLicense != null)
                        {
                            _appinforepository.ApplicationLicenseInfo = downloadedLicense;
                            InstallStatus = MelroNoStatus.COMPLETE;
                        }
                        else
                        {
                            InstallStatus = MelroNoStatus.LICENSEACTIVATIONFAILED;
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.Debug(ex);
                }

            }
            else
            {
                InstallStatus = MelroNoStatus.DOWNLOADFAILED;
                if (DownloadFailedHandlerEvent != null)
                {
                    DownloadFailedHandlerEvent(this);
                }
            }

            // Reached on every path past the index checks, clearing the download flag whatever the
            // outcome.
            NewAppDownload = false;
        }

        /// <summary>
        /// Completion callback for an upgrade. It makes the same index checks as
        /// DownloadCompleteHandler but keeps the license already held instead of activating a new
        /// one.
        /// </summary>
        private void DownloadCompleteHandler_Upgrade(int index)
        {
            if (index != downloadindex)
            {
                return;
            }

            if (downloadindex == -1)
            {
                return;
            }

            stateTimer.Stop();

            FileDownloadState downloadstate = ApplicationRepositoryFactory.GetApplicationManager().RetrieveDownloadState(downloadindex);
            if (downloadstate == FileDownloadState.DownloadFinished)
            {
                try
                {
                    LocalApplicationInfor localApp = ApplicationRepositoryFactory.GetApplicationManager().ProcessEonApplicationDownload(_appinforepository.ApplicationId);
                    if (localApp != null)
                    {
                        // The license is read from the old record before that record is replaced,
                        // so it can be saved and then attached to the new record.
                        LicenseInfor stortLicenseInfo = _appinforepository.ApplicationLicenseInfo;
                        _appinforepository = localApp;
                        bool savedLicense = ApplicationRepositoryFactory.GetApplicationManager().SaveLicenseInformation(stortLicenseInfo);
                        if (savedLicense)
                        {
                            _appinforepository.ApplicationLicenseInfo = stortLicenseInfo;
                            InstallStatus = MelroNoStatus.COMPLETE;
                        }
                        else
                        {
                            InstallStatus = MelroNoStatus.LICENSEACTIVATIONFAILED;
                            // This early return skips the NewAppDownload reset at the end, so the
                            // flag stays true on this path.
                            return;
                        }
                    }
                    else
                    {
                        InstallStatus = MelroNoStatus.DOWNLOADUPDATEFAILED;
                    }
                }
                catch (Exception ex)
                {
                    log.Debug(ex);
                }

            }
            else
            {
                InstallStatus = MelroNoStatus.DOWNLOADUPDATEFAILED;
            }

            NewAppDownload = false;
        }

        /// <summary>
        /// Status and progress are reset before the call so bound views show a fresh download. The
        /// timer starts only after downloadindex holds the new index, so ticks never poll with an
        /// older one. If starting throws, the timer stays off and downloadindex keeps its previous
        /// value.
        /// </summary>
        public void StartAppDownload()
        {
            NewAppDownload = true;
            DownloadProgressPercentage = 0;
            InstallStatus = MelroNoStatus.DOWNLOADING;
            DownloadEventFinishedHandler onDownloadFinished = new DownloadEventFinishedHandler(DownloadCompleteHandler);
            try
            {
                downloadindex = ApplicationRepositoryFactory.GetApplicationManager().StartDownloadEonApplication(_appinforepository.ApplicationId, onDownloadFinished);
                stateTimer.Start();
            }
            catch (Exception ex)
            {
                log.Debug("Unable to start download" + ex);
                InstallStatus = MelroNoStatus.DOWNLOADFAILED;
            }
        }

        /// <summary>
        /// Only a download in progress is marked failed; any other status is left untouched.
        /// </summary>
        public void SetDownloadFailedStatus()
        {
            if (InstallStatus == MelroNoStatus.DOWNLOADING)
            {
                InstallStatus = MelroNoStatus.DOWNLOADFAILED;
                NewAppDownload = false;
            }
        }

        public void StartAppUpgrade()
        {
            NewAppDownload = true;
            // Clearing NewVersionFound does not change InstallStatus, which is set to DOWNLOADING
            // right after.
            NewVersionFound = false;
            DownloadProgressPercentage = 0;
            InstallStatus = MelroNoStatus.DOWNLOADING;
            DownloadEventFinishedHandler onDownloadFinished = new DownloadEventFinishedHandler(DownloadCompleteHandler_Upgrade);
            try
            {
                downloadindex = ApplicationRepositoryFactory.GetApplicationManager().StartDownloadEonApplication(_appinforepository.ApplicationId, onDownloadFinished);
                stateTimer.Start();
            }
            catch (Exception ex)
            {
                log.Debug("Unable to start update" + ex);
                InstallStatus = MelroNoStatus.DOWNLOADUPDATEFAILED;
            }
        }

        /// <summary>
        /// Only the PROFESSIONAL license type enables stereo; expects the record's license info to
        /// be set.
        /// </summary>
        public bool StereoEnabled()
        {
            if (_appinforepository.ApplicationLicenseInfo.LicenseType == LicenseType.PROFESSIONAL)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Without a license record the result is Invalid; license types other than the three
        /// listed map to Unknown.
        /// </summary>
        public string LicenseTypeString()
        {
            if (_appinforepository.ApplicationLicenseInfo != null)
            {
                switch (_appinforepository.ApplicationLicenseInfo.LicenseType)
                {
                    case LicenseType.EVALUATION:
                        return "Trial";
                    case LicenseType.STANDARD:
                        return "Standard";
                    case LicenseType.PROFESSIONAL:
                        return "Professional";
                    default:
                        return "Unknown";
                }
            }

            return "Invalid";
        }

        public string LicenseStatusString()
        {
            if (HasValidLicense())
            {
                return "Valid";
            }

            return "Invalid";
        }

    }
}
