/*
 * A dialog that lets the user review, save or upload one recorded video file to YouTube. The
 * caller sets FileVideoPath, and optionally LorveVioPortalShareLink, before the window loads.
 * Window_Loaded checks the file, wires the uploader's progress and completion events and fills the
 * category list. The upload button validates title and description, asks for Google credentials in
 * a modal login dialog, and starts an asynchronous upload built from the form fields. OnDone
 * stores YoutubeURL and UploadSuccess for the caller to read and then closes the window.
 */
using System.IO;
using System.Windows;

using Microsoft.Win32;

using System.Windows.Shapes;
using System;

using Google.GData.Client;
using Google.GData.Tools;

using log4net;
using System.Reflection;
using System.Diagnostics;

namespace AlnoRa.ScreenRecording
{
    public partial class UploadVideo : Window
    {
        #region Constructor

        /// <summary>
        /// The optional arguments only prefill the title, description and keyword boxes; the user
        /// can still edit them before uploading.
        /// </summary>
        public UploadVideo(String defaulname = "", String defaultdescription = "", string defaultkeyword = "")
        {
            InitializeComponent();

            //default settings
            textboxvideotitle.Text = defaulname;
            textboxvideodescription.Text = defaultdescription;
            textboxkeywords.Text = defaultkeyword;
        }
        #endregion

        #region Event Handlers

        private void btnreviewvideo_Click(object sender, RoutedEventArgs e)
        {

            // Opens the recording with whatever application the shell associates with its file
            // type.
            Process.Start(new ProcessStartInfo(this.FileVideoPath) { UseShellExecute = true });

        }

        /// <summary>
        /// Upload is enabled only while the rights box is ticked. Cancel ends up disabled whichever
        /// way the box changes, so it becomes available only once an upload has started.
        /// </summary>
        private void checkboxrights_Click(object sender, RoutedEventArgs e)
        {
            if (this.checkboxrights.IsChecked.Value == true)
            {
                this.buttonupload.IsEnabled = true;
            }
            else
            {
                this.buttonupload.IsEnabled = false;
                this.buttoncancel.IsEnabled = false;
            }
            this.buttoncancel.IsEnabled = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //check if the file path is supplied;
            if (String.IsNullOrWhiteSpace(this.FileVideoPath) || !System.IO.File.Exists(FileVideoPath))
            {
                MessageBox.Show("Please supply a valid video file path!");
                Close();
            }

            // The handlers are attached here, before any upload can start, because an upload only
            // begins from the upload button after the window has loaded.
            youtubeuploader.CompletionHandler += new AsyncOperationCompletedEventHandler(OnDone);
            youtubeuploader.ProgressHandler += new AsyncOperationProgressEventHandler(OnProgress);
            this.comboBoxCategories.ItemsSource = YoutubeUploader.RetrieveYoutubeCategories();
            // Education is the initial category; GenerateVideoContent later reads whichever item
            // is selected here.
            this.comboBoxCategories.SelectedItem = "Education";
        }

        private void OnProgress(object sender, AsyncOperationProgressEventArgs e)
        {
            // Progress is applied only when the event's UserState is a YoutubeUploader; other
            // progress events are ignored.
            YoutubeUploader currentUpload = e.UserState as YoutubeUploader;
            if (currentUpload != null)
            {
                this.progressupload.Value = e.ProgressPercentage;
            }

        }

        private void OnDone(object sender, AsyncOperationCompletedEventArgs e)
        {

            // If the upload was cancelled or the event has no uploader state, nothing is recorded
            // and the window just closes with UploadSuccess still false.
            if (e != null)
            {
                YoutubeUploader currentUpload = e.UserState as YoutubeUploader;
                if (currentUpload != null && !e.Cancelled)
                {
                    // On error the message is shown and logged, and UploadSuccess stays false.
                    if (e.Error != null)
                    {
                        log.Debug("Eror uploading youtube video " + e.Error);
                        MessageBox.Show(e.Error.Message, "Upload Error");
                    }
                    else
                    {
                        //Retrieve the new video id from e.ResponseStream
                        String newVideoId = YoutubeUploader.RetrieveYoutubeVideoID(e.ResponseStream);
                        this.YoutubeURL = new Uri("http://youtu.be/" + newVideoId);
                        this.UploadSuccess = true;
                    }
                }
            }
            Close();
        }
        #endregion Event Handlers

        #region Private Members
        /// <summary>
        /// Stops at the first empty field and shows a message for it. Only an exactly empty string
        /// fails, so a title made only of spaces passes.
        /// </summary>
        private bool VerifyEntries()
        {
            bool verifysuccess = false;

            if (textboxvideotitle.Text.Equals(String.Empty))
            {
                MessageBox.Show("Please input appropriate title!");
                return verifysuccess;
            }

            if (textboxvideodescription.Text.Equals(String.Empty))
            {
                MessageBox.Show("Please input appropriate description!");
                return verifysuccess;
            }

            return true;
        }

        /// <summary>
        /// Copies the credentials and YouTube account entered in the login dialog into the
        /// structure the uploader expects.
        /// </summary>
        private UserInfo GenerateUserInfo(GoogleClientLogin login)
        {
            UserInfo info = new UserInfo();
            info.Credentials = login.Credentials;
            info.YoutubeAccount = login.YoutubeAccount;

            return info;
        }

        /// <summary>
        /// Builds the upload metadata from the form. When a portal share link is set, the
        /// description starts with a line pointing to it, followed by the user's text. For example,
        /// link L and text T give "View 3D simulation in Alvavel Experience Portal: L", a newline,
        /// then T.
        /// </summary>
        private VideoContentInfo GenerateVideoContent()
        {
            VideoContentInfo info = new VideoContentInfo();

            info.Title = this.textboxvideotitle.Text;
            if (!LorveVioPortalShareLink.Equals(String.Empty))
            {
                info.Description = "View 3D simulation in Alvavel Experience Portal: " + this.LorveVioPortalShareLink + Environment.NewLine;
            }
            info.Description += this.textboxvideodescription.Text;
            // The keyword box text is used both as the tags and as the keywords.
            info.Tags = this.textboxkeywords.Text;
            info.MediaCategory = this.comboBoxCategories.SelectedItem.ToString();
            info.KeyWords = this.textboxkeywords.Text;
            info.SourceFileName = FileVideoPath;
            // The privacy combo box is expected to hold ComboBoxItem entries. Only an item whose
            // content text is exactly "Private" makes the video private; any other choice uploads
            // it as public.
            System.Windows.Controls.ComboBoxItem item = (System.Windows.Controls.ComboBoxItem)comboboxvideouploadprivacy.SelectedItem;

            if (item.Content.ToString().Equals("Private"))
            {
                info.Private = true;
            }
            else
            {
                info.Private = false;
            }

            return info;
        }
        #endregion Private Members

        #region Private Methods

        /// <summary>
        /// The order matters: entries are validated first, then the modal login runs, and the
        /// buttons and progress bar change only once credentials exist. As a result, a failed login
        /// leaves the form unchanged.
        /// </summary>
        private void buttonupload_Click(object sender, RoutedEventArgs e)
        {
            if (!VerifyEntries())
                return;


            GoogleClientLogin login = new GoogleClientLogin("youremailhere@gmail.com");
            login.TopMost = true;
            // ShowDialog blocks here until the login window closes, so Credentials is read only
            // after the user has finished.
            login.ShowDialog();

            if (login.Credentials == null)
            {
                MessageBox.Show("Please input corresponding user credentials!");
                return;
            }

            // Upload is disabled and cancel enabled while the asynchronous upload runs.
            this.buttonupload.IsEnabled = false;
            this.progressupload.Visibility = Visibility.Visible;
            buttoncancel.IsEnabled = true;

            youtubeuploader.UploadVideo(GenerateUserInfo(login), GenerateVideoContent());
        }


        #endregion

        #region Public Fields

        /// <summary>
        /// Must point to an existing file before the window loads, or Window_Loaded shows a message
        /// and closes the window.
        /// </summary>
        public string FileVideoPath = string.Empty;

        /// <summary>
        /// Set to true only by OnDone after a successful upload; the caller reads it once the
        /// window has closed.
        /// </summary>
        public bool UploadSuccess = false;

        /// <summary>
        /// Stays null unless the upload succeeds.
        /// </summary>
        public Uri YoutubeURL;

        /// <summary>
        /// When it is non-empty, GenerateVideoContent puts it at the top of the video description.
        /// </summary>
        public string LorveVioPortalShareLink = String.Empty;

        #endregion

        #region Private Members

        /// <summary>
        /// This one uploader serves the whole window; its events are wired once in Window_Loaded.
        /// </summary>
        private YoutubeUploader youtubeuploader = new YoutubeUploader();

        #endregion

        private void buttoncancel_Click(object sender, RoutedEventArgs e)
        {
            // If the uploader reports the cancellation through its completion event, OnDone closes
            // the window without recording success.
            youtubeuploader.CancelUpload();
        }

        /// <summary>
        /// Copies the recording to a .wmv path the user picks, then offers to open the folder that
        /// holds it.
        /// </summary>
        private void savevideo_Click(object sender, RoutedEventArgs e)
        {
            SaveFileDialog filedialog = new SaveFileDialog();
            filedialog.FileName = "Record Video";
            filedialog.DefaultExt = ".wmv";
            filedialog.Filter = "Video File (.wmv)|*.wmv";

            bool? result = filedialog.ShowDialog();
            if (result == true)
            {
                // Save document
                String filename = filedialog.FileName;
                try
                {
                    // Overwrite is allowed because the save dialog already asks before replacing
                    // an existing file by default.
                    File.Copy(this.FileVideoPath, filename, true);
                    if (MessageBox.Show("File is saved successfully. Do you want to open the target folder?", "File Saved", MessageBoxButton.YesNo, MessageBoxImage.Asterisk) == MessageBoxResult.Yes)
                    {
                        String path = System.IO.Path.GetDirectoryName(filename);
                        System.Diagnostics.Process proc = new System.Diagnostics.Process();
                        // A folder path run through the shell opens it in the file browser.
                        proc.StartInfo.FileName = path;
                        proc.StartInfo.UseShellExecute = true;
                        proc.Start();
                    }
                }
                catch (Exception exc)
                {
                    // Copy and folder-opening failures are logged and reported, and the window
                    // stays open.
                    log.Debug("Unable to save record file", exc);
                    MessageBox.Show("Unable to save file");
                }
                
            }
        }

        #region Logging

        /// <summary>
        /// Logger named after this class.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Logging


    }
}
