/*
 * A modal notice that shows the shared link for an uploaded scene, with buttons to close it, copy
 * the link or meet now. The caller builds it with the URL, calls ShowNotification, and after it
 * closes reads ToMeetNow to learn whether the meet-now button was used.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using System.Diagnostics;
using System.Threading;

namespace AlnoRa.View
{
    /// <summary>
    /// Interaction logic for UploadSceneNotification.xaml
    /// </summary>
    public partial class UploadSceneNotification : Window
    {
        public bool ToMeetNow { get; set; }

        public UploadSceneNotification() :base()
        {
            InitializeComponent();
            // Starts false, so closing by any other route reports that the user did not choose to
            // meet now.
            this.ToMeetNow = false;
        }

        public UploadSceneNotification(String url)
            : this()
        {
            // Throws if the URL is not a valid absolute URI.
            this.SharedLink.NavigateUri = new Uri(url);

            this.SharedLink.RequestNavigate += (sender, e) =>
            {
                // Opens the link in the default browser; Handled stops the hyperlink from
                // navigating itself.
                Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                e.Handled = true;
            };           
        }

        public void ShowNotification()
        {
            
            this.ShowDialog();
        }

        private void button_ok_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Retries clipboard writes that throw, for example when another program holds the
        /// clipboard. After a failure it first checks whether the link is already there and counts
        /// that as success; otherwise it waits 200 ms and tries again. After ten retries, eleven
        /// attempts in all, it gives up with a message. The UI thread is blocked for up to about
        /// two seconds.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            int retries = 0;

            while(true)
            {
                try
                {

                    // Passing true asks the clipboard to keep the text after this application
                    // exits.
                    Clipboard.SetDataObject(this.SharedLink.NavigateUri.AbsoluteUri, true);
                }
                catch(Exception )
                {
                    if(retries==10)
                    {
                        MessageBox.Show("Error copying to clipboard, it maybe full or some other application is using it.  Please try again.", "Unable to copy link",MessageBoxButton.OK,MessageBoxImage.Asterisk);
                        break;
                    }
                    else if(ClipboardHoldsText(this.SharedLink.NavigateUri.AbsoluteUri))
                    {
                        break;
                    }
                    else
                    {
                        Thread.Sleep(200);
                        retries++;
                        continue;
                    }
                }
                break;
            }
        }

        /// <summary>
        /// Any error while reading the clipboard counts as the text not being there, so the copy
        /// loop keeps retrying.
        /// </summary>
        private static bool ClipboardHoldsText(string text)
        {
            try
            {
                return text.Equals(Clipboard.GetText());
            }
            catch(Exception )
            {
                return false;
            }
        }

        private void MeetNowBt_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            // Set before Close so the value is ready when ShowDialog returns to the caller.
            this.ToMeetNow = true;
            this.Close();
        }

    }

}
