/*
 * Lets the user send a bug report. The report holds the entered email and description plus every
 * file at the top level of the log folder, zipped in memory. The zip archive must be disposed
 * before the stream is rewound and uploaded, because disposal is what completes the archive. On
 * success the window shows a thank-you message and closes. If the service returns false, or
 * anything throws, a warning is shown and the window stays open so the user can try again.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Windows;
using CylaDor.ExperienceServices.SupportService;
using log4net;

namespace LorveVio.SharedComponent.View
{
    /// <summary>
    /// Sends the user's description and the program's log files (zipped) to the support service.
    /// </summary>
    public partial class BugReportWindow : Window
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private string _LogFolder;

        /// <summary>
        /// The email box is pre-filled with the user name passed in. The user can still edit it
        /// before sending.
        /// </summary>
        public BugReportWindow(string logFolder, string userName)
        {
            InitializeComponent();
            _LogFolder = logFolder;
            textBoxEmail.Text = userName;
        }

        private void buttonSend_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Issueinformation issue = new Issueinformation();
                issue.useremail = textBoxEmail.Text;
                issue.issuedescription = textBoxDescription.Text;

                using (MemoryStream report = new MemoryStream())
                {
                    // leaveOpen is true so that disposing the archive, which writes its central
                    // directory, does not close the MemoryStream that is about to be uploaded.
                    using (ZipArchive zip = new ZipArchive(report, ZipArchiveMode.Create, true))
                    {
                        // A missing log folder is not an error. An empty archive is sent with the
                        // description.
                        if (Directory.Exists(_LogFolder))
                        {
                            // GetFiles lists only the top level of the folder, so log files in
                            // subfolders are not included.
                            foreach (string file in Directory.GetFiles(_LogFolder))
                            {
                                // The current log is still open for writing by the logger.
                                using (FileStream source = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                                using (Stream entry = zip.CreateEntry(Path.GetFileName(file)).Open())
                                {
                                    source.CopyTo(entry);
                                }
                            }
                        }
                    }
                    // The stream is rewound so that the upload reads the archive from its first
                    // byte and not from the end, where the write left it.
                    report.Position = 0;

                    using (SupportServiceClient client = new SupportServiceClient())
                    {
                        client.ClientCredentials.UserName.UserName = CylaDor.ExperienceServices.Configurations.Username;
                        client.ClientCredentials.UserName.Password = CylaDor.ExperienceServices.Configurations.Password;
                        // A false result shows the warning and returns without closing, so the
                        // description is kept for a retry.
                        if (!client.UploadBugReport(issue, report))
                        {
                            MessageBox.Show("The bug report could not be sent, please try again later.", "Bug Report", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                    }
                }
                MessageBox.Show("Thank you, the bug report has been sent.", "Bug Report", MessageBoxButton.OK, MessageBoxImage.Information);
                Close();
            }
            catch (Exception ex)
            {
                // Any exception, including a failure to read one log file, cancels the whole
                // report. It is logged and then shown with the same warning as a rejected upload.
                log.Error("Unable to send bug report", ex);
                MessageBox.Show("The bug report could not be sent, please try again later.", "Bug Report", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
}
