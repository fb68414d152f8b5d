/*
 * Drives the update workflow as a chain of windows: a check dialog yields a status, a prompt
 * offers the new version, a progress window downloads the installer, and a completion dialog
 * offers to run it. ShowCheckForUpdates(bool) starts the chain without blocking and advances it
 * from the check dialog's close callback, while the parameterless overload only records the status
 * of a modal check. The updater captured by a check supplies the later download link and version,
 * so a check must finish first. Shared flags and the active window reference let repeated calls
 * bring an open window forward instead of opening another.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Reflection;
using System.IO;
using System.Net;
using log4net;

using SolneTro.View;
using System.Security.Cryptography;

namespace SolneTro
{
    /// <summary>
    /// Class which interacts with Update controls & executables 
    /// </summary>
    /// 
    public class AutomaticUpdater
    {
        //logger instance
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Signatures of the three events below. They carry the startup-check choice the user left
        /// in the new-update prompt, the path of the verified installer to launch, and a
        /// parameterless signal that a non-blocking check has ended.
        /// </summary>
        public delegate void SaveAutomaticCheckHandler(Boolean checkonstartup);
        public delegate void StartUpdateInstallerHandler(String filepath);
        public delegate void CheckUpdateFinishedHandler();

        /// <summary>
        /// Specifies update directory of product
        /// </summary>
        public String ProductUpdatesDirPath { get; set; }

        /// <summary>
        /// Product name
        /// </summary>
        public String ProductName { get; set; }

        /// <summary>
        /// Current Version of product
        /// </summary>
        public String CurrentVersionString { get; set; }

        /// <summary>
        /// URL for new updates
        /// </summary>
        public String ProductUpdateLink { get; set; }

        /// <summary>
        /// Address of a text file whose first line starts with the installer's hash followed by a
        /// space. The download step compares that leading token with the uppercase MD5 of the
        /// downloaded file.
        /// </summary>
        public String ProductUpdateChecksumURL { get; set; }

        /// <summary>
        /// Flag which tells whether to check for updates on App startup
        /// </summary>
        public Boolean CheckForUpdateStartUp { get; set; }

        /// <summary>
        /// New Product version
        /// </summary>
        private String _newProductVersion;

        /// <summary>
        /// Outcome of the last check. It stays CHECK_NO_NEW_UPDATE until a check completes, and
        /// moves to CHECK_UPDATE_DOWNLOADED_ALREADY once a download passes verification.
        /// </summary>
        private CheckForUpdates.CheckUpdateStatus _updatestatus = CheckForUpdates.CheckUpdateStatus.CHECK_NO_NEW_UPDATE;


        /// <summary>
        /// Version offered by the server; it is set only when a check finds a new or already
        /// downloaded update, and is null before that.
        /// </summary>
        public String NewProductVersion
        {
            get { return _newProductVersion; }
        }

        /// <summary>
        /// Window that currently represents the update flow, whether the check, progress or
        /// completion dialog. It is cleared when the user declines or the flow ends, so the next
        /// call builds a fresh window.
        /// </summary>
        private Window _ActiveUpdateWindow = null;


        /// <summary>
        /// Event which will be triggered when user clicks on save Automatic Update check button
        /// </summary>
        public event SaveAutomaticCheckHandler SaveAutomaticCheck;
        public event StartUpdateInstallerHandler StartUpdateInstaller;
        public event CheckUpdateFinishedHandler CheckUpdateFinished;

        public Window ActiveUpdateWindow
        {
            get { return _ActiveUpdateWindow; }
        }

        /// <summary>
        /// Default Constructor
        /// </summary> 
        public AutomaticUpdater()
        {
            CheckForUpdateStartUp = false;
        }

        public SolneTro.View.CheckForUpdates.CheckUpdateStatus UpdateStatus
        {
            get
            {
                return _updatestatus;
            }
        }

        /// <summary>
        /// True from the moment the progress window is shown until its completion callback runs,
        /// whatever the outcome. While it is set, ShowDownloadUpdate only activates the existing
        /// window.
        /// </summary>
        private Boolean IsDownloadingUpdate = false;

        public Boolean DownloadingUpdate
        {
            get { return IsDownloadingUpdate; }
        }

        /// <summary>
        /// Set after a verified copy into the updates folder, or when a check reports the installer
        /// as already downloaded. Together with an active window, it makes ShowDownloadUpdate reuse
        /// that window.
        /// </summary>
        private Boolean _finisheddownload = false;

        public Boolean FinishedDownload
        {
            get { return _finisheddownload; }
        }

        /// <summary>
        /// True while the download-complete dialog is open; it is cleared in that dialog's
        /// DialogClose handler.
        /// </summary>
        private Boolean _downcompletestate = false;

        /// <summary>
        /// Updater handed back by the last check dialog. ShowDownloadUpdate and
        /// ShowDownloadCompleteNotification dereference it, so a ShowCheckForUpdates call must have
        /// completed before either is used.
        /// </summary>
        private EONUpdater _updatestatuseonupdater = null;


        public Boolean alreadycheckedupdate()
        {
            if (_updatestatuseonupdater != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Shows the new-version prompt modally and then raises SaveAutomaticCheck with the
        /// startup-check flag as the user left it. Returns whether the user chose to download.
        /// </summary>
        private Boolean ShowNewUpdateDetected(EONUpdater eonUpdater)
        {
            SolneTro.View.NewUpdateDetected notification = new SolneTro.View.NewUpdateDetected();
            notification.CurrentVersion = CurrentVersionString;
            notification.NewVersion = eonUpdater.getNewProductVersion();
            notification.ProductName = ProductName;
            notification.StartUpdateCheckonAppStartup = CheckForUpdateStartUp;
            notification.ShowDialog();
            if (SaveAutomaticCheck != null)
                SaveAutomaticCheck(notification.StartUpdateCheckonAppStartup);
            return notification.DownloadUpdate;
        }

        /// <summary>
        /// Hashes the whole file with MD5 and writes each of the 16 bytes as two hex digits, then
        /// uppercases the result. For example, a byte 0x0A becomes "0a" and then "0A", giving the
        /// 32-character uppercase form that the checksum comparison needs.
        /// </summary>
        private String GetMD5HashFromFile(String fileName)
        {
            FileStream file = new FileStream(fileName, FileMode.Open);
            MD5 md5 = new MD5CryptoServiceProvider();
            byte[] retVal = md5.ComputeHash(file);
            file.Close();

            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < retVal.Length; i++)
            {
                sb.Append(retVal[i].ToString("x2"));
            }

            return sb.ToString().ToUpper();
        }

        /// <summary>
        /// Opens the dialog telling the user the installer is ready. If that dialog is already open
        /// and registered as the active window, it is only brought forward.
        /// </summary>
        public void ShowDownloadCompleteNotification()
        {
            if (_downcompletestate && ActiveUpdateWindow != null)
            {
                ActiveUpdateWindow.Activate();
                return;
            }

            DownloadCompleteNotification downnotify = new DownloadCompleteNotification();
            downnotify.ProductName = ProductName;
            downnotify.ProductVersion = _updatestatuseonupdater.getNewProductVersion();
            // When the dialog closes, choosing Install Now raises StartUpdateInstaller with the
            // path the verified installer was copied to. Declining explains how to install later
            // and drops the active window. In both cases the open flag is reset, so the next call
            // can show a new dialog.
            downnotify.DialogClose += (obj) =>
                {
                    if (obj.InstallNow)
                    {
                        if (StartUpdateInstaller != null)
                        {
                            StartUpdateInstaller(ProductUpdatesDirPath + "\\" + ProductName + ".exe");
                        }
                    }
                    else
                    {
                        MessageBox.Show("You can install the update later by choosing ‘Check for Updates’ in the file menu.", "Software Update Cancelled");
                        _ActiveUpdateWindow = null;
                    }
                    _downcompletestate = false;

                };
            // The dialog is registered and marked open before it is shown, so a repeated call
            // during its lifetime activates it instead of opening a second one.
            _ActiveUpdateWindow = downnotify;
            _downcompletestate = true;
            downnotify.Show();
        }

        /// <summary>
        /// Opens the download progress window for the link from the last check. If a download is
        /// running, or a finished download still has its window open, the existing window is
        /// brought forward instead.
        /// </summary>
        public void ShowDownloadUpdate()
        {
            //if already update download is in progress, then show progress window
            if (IsDownloadingUpdate || (_finisheddownload && _ActiveUpdateWindow != null))
            {
                _ActiveUpdateWindow.Activate();
                return;
            }
            ProgressUpdate progressWindow = new ProgressUpdate();
            progressWindow.DownLoadUrl = _updatestatuseonupdater.getProductDownloadLink();
            // Runs when the progress window reports an outcome. Only a complete download goes on
            // to checksum verification; cancel and any other status show a message and drop the
            // active window.
            progressWindow.NotificationDownloadComplete += (obj) =>
                {

                    if (obj.status == ProgressUpdate.DownloadStatus.DOWNLOAD_COMPLETE)
                    {

                        //success
                        Boolean foundchecksum = true;

                        // The checksum file is fetched into a fresh temp file. Any failure to
                        // download it counts as no checksum and stops the update.
                        String cftmpfile = System.IO.Path.GetTempFileName();

                        try
                        {
                            WebClient client = new WebClient();
                            client.DownloadFile(ProductUpdateChecksumURL, cftmpfile);
                        }
                        catch (Exception)
                        {
                            foundchecksum = false;
                        }

                        //update continues only when the checksum is found and matches
                        if (foundchecksum)
                        {
                            String md5Code = GetMD5HashFromFile(obj.DownloadFile);

                            TextReader trd = new StreamReader(cftmpfile);
                            String firstline = trd.ReadLine();
                            trd.Close();


                            int i = firstline.IndexOf(' ');
                            if (i != -1)
                            {
                                String checksumstring = firstline.Substring(0, i);

                                if (!checksumstring.Equals(md5Code))
                                {
                                    MessageBox.Show("Error in downloading update file, update will not continue!","Update Error");
                                } 
                                else
                                {
                                    //delete older file if exists, copy new file
                                    File.Copy(obj.DownloadFile, ProductUpdatesDirPath + "\\" + ProductName + ".exe", true);
                                    // The installer has just overwritten any earlier copy in the
                                    // updates folder. latestversion.txt now records its version,
                                    // which the check dialog reads on later checks to report the
                                    // update as already downloaded.
                                    TextWriter tw = new StreamWriter(ProductUpdatesDirPath + "\\latestversion.txt");
                                    tw.WriteLine(_updatestatuseonupdater.getNewProductVersion());
                                    tw.Close();
                                    _finisheddownload = true;
                                    _updatestatus = CheckForUpdates.CheckUpdateStatus.CHECK_UPDATE_DOWNLOADED_ALREADY;
                                    // Once the file is verified, the status change lets later
                                    // callers see the download as done, and the install prompt
                                    // opens.
                                    ShowDownloadCompleteNotification();
                                }

                            
                            }
                           
                        } 
                        else
                        {
                            MessageBox.Show("Error in downloading update file, update will not continue!","Update Error");
                        }

                    }

                    else if (obj.status == ProgressUpdate.DownloadStatus.DOWNLOAD_CANCEL)
                    {
                        MessageBox.Show("To download the update later, choose ‘Check for Updates’ in the file menu.", "Downloading Update Cancelled");
                        _ActiveUpdateWindow = null;
                    }
                    else
                    {
                        MessageBox.Show("Unable to download update, please try again later."
                            , "Error Downloading Update");
                        _ActiveUpdateWindow = null;
                    }

                    // Cleared for every outcome, so a later call can start a new download.
                    IsDownloadingUpdate = false;

                };
            _ActiveUpdateWindow = progressWindow;
            IsDownloadingUpdate = true;
            progressWindow.Show();


        }

        /// <summary>
        /// Non-blocking check. It shows the check dialog, minimised and kept off the taskbar when
        /// hidden is true, and continues the flow from the dialog's close callback.
        /// </summary>
        public void ShowCheckForUpdates(Boolean hidden)
        {
            try
            {
                CheckForUpdates checkupdate = new CheckForUpdates();
                checkupdate.ProductName = ProductName;
                checkupdate.ProductUpdateFolderPath = ProductUpdatesDirPath;
                checkupdate.ProductUpdateXmlUrl = ProductUpdateLink;
                checkupdate.ProductVersion = CurrentVersionString;
                checkupdate.IsHidden = hidden;
                _ActiveUpdateWindow = checkupdate;
                // Runs after the check dialog closes itself. It keeps the dialog's updater for the
                // download and completion steps and branches on the reported status.
                checkupdate.NotificationClose += (obj) =>
                    {
                        _updatestatuseonupdater = obj.eonUpdater;

                        switch (obj.status)
                        {
                            case CheckForUpdates.CheckUpdateStatus.CHECK_NEW_UPDATE_FOUND:
                                _updatestatus = CheckForUpdates.CheckUpdateStatus.CHECK_NEW_UPDATE_FOUND;
                                _newProductVersion = _updatestatuseonupdater.getNewProductVersion();
                                // The prompt is modal, so the download window opens only after the
                                // user answers; declining ends the flow.
                                Boolean userSelectedDownload = ShowNewUpdateDetected(obj.eonUpdater);

                                if (userSelectedDownload)
                                    //open up download product dialog box
                                    this.ShowDownloadUpdate();
                                else
                                    //not interested right now
                                    this._ActiveUpdateWindow = null;
                                break;
                            // An installer from an earlier session is already in the updates
                            // folder, so the download is skipped and the install prompt is shown
                            // directly.
                            case CheckForUpdates.CheckUpdateStatus.CHECK_UPDATE_DOWNLOADED_ALREADY:
                                _updatestatus = CheckForUpdates.CheckUpdateStatus.CHECK_UPDATE_DOWNLOADED_ALREADY;
                                _newProductVersion = _updatestatuseonupdater.getNewProductVersion();
                                _finisheddownload = true;
                                this.ShowDownloadCompleteNotification();
                                break;
                            case CheckForUpdates.CheckUpdateStatus.CHECK_NO_NEW_UPDATE:
                                _updatestatus = CheckForUpdates.CheckUpdateStatus.CHECK_NO_NEW_UPDATE;
                                //only pop up when the user initiated the Check for update process
                                if (!hidden)
                                {
                                    MessageBox.Show("Current Version: " + CurrentVersionString + "\r\n" + ProductName + " is up to date.", "Check for Updates");
                                }
                                this._ActiveUpdateWindow = null;
                                break;
                            // CHECK_FAILED and CHECK_UNDEFINED both land here and are recorded as
                            // CHECK_CANCELLED.
                            default:
                                _updatestatus = CheckForUpdates.CheckUpdateStatus.CHECK_CANCELLED;
                                this._ActiveUpdateWindow = null;
                                break;
                        }

                        //send event that check for update dialog box has been finished irrespective of updated or not
                        if (CheckUpdateFinished != null)
                            CheckUpdateFinished();
                    };
                checkupdate.Show();
            }
            catch (Exception e)
            {
                // If building or showing the dialog throws, the finished event is still raised, so
                // listeners are told that the check ended.
                log.Debug("Exception when checking for update " + e);
                if (CheckUpdateFinished != null)
                    CheckUpdateFinished();
            }
        }


        /// <summary>
        /// Blocking variant. It waits for the modal check dialog and records the status and
        /// version, but opens no follow-up windows and raises no events; exceptions are only
        /// logged.
        /// </summary>
        public void ShowCheckForUpdates()
        {
            try
            {
                CheckForUpdates checkupdate = new CheckForUpdates();
                checkupdate.ProductName = ProductName;
                checkupdate.ProductUpdateFolderPath = ProductUpdatesDirPath;
                checkupdate.ProductUpdateXmlUrl = ProductUpdateLink;
                checkupdate.ProductVersion = CurrentVersionString;
                checkupdate.ShowDialog();
                _updatestatuseonupdater = checkupdate.eonUpdater;
                switch (checkupdate.status)
                {
                    case CheckForUpdates.CheckUpdateStatus.CHECK_NEW_UPDATE_FOUND:
                        _updatestatus = CheckForUpdates.CheckUpdateStatus.CHECK_NEW_UPDATE_FOUND;

                        _newProductVersion = _updatestatuseonupdater.getNewProductVersion();

                        break;
                    case CheckForUpdates.CheckUpdateStatus.CHECK_UPDATE_DOWNLOADED_ALREADY:
                        _updatestatus = CheckForUpdates.CheckUpdateStatus.CHECK_UPDATE_DOWNLOADED_ALREADY;

                        _newProductVersion = _updatestatuseonupdater.getNewProductVersion();

                        break;
                    case CheckForUpdates.CheckUpdateStatus.CHECK_NO_NEW_UPDATE:
                        _updatestatus = CheckForUpdates.CheckUpdateStatus.CHECK_NO_NEW_UPDATE;
                        break;
                    default:
                        _updatestatus = CheckForUpdates.CheckUpdateStatus.CHECK_CANCELLED;
                        break;
                }

            }
            catch (Exception e)
            {
                log.Debug("Exception when checking for update " + e);
            }
        }
    }

}
