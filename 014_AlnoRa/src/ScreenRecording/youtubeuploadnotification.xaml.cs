/*
 * Shows a YouTube link in a window, opens it in the system's default handler when clicked, and
 * copies it to the clipboard on demand. The caller must set YouTubeURL before the window loads,
 * because Window_Loaded reads it once to build the hyperlink. Both the click handler and the copy
 * button read the same field.
 */
using AlnoRa;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Diagnostics;
using Alvavel.Libs.Utilities;

namespace AlnoRa.ScreenRecording
{
    /// <summary>
    /// Interaction logic for youtubeuploadnotification.xaml
    /// </summary>
    public partial class YoutubeUploadNotification : System.Windows.Window
    {
        /// <summary>
        /// Set by the caller before the window is shown; it starts empty, which Window_Loaded
        /// rejects.
        /// </summary>
        public string YouTubeURL = string.Empty;
        public YoutubeUploadNotification()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            // Empty or whitespace-only input shows a message and closes the window.
            if (string.IsNullOrWhiteSpace(YouTubeURL))
            {
                MessageBox.Show("Invalid youtube url!");
                this.Close();
            }

            // The text block is cleared first so that it holds only the one hyperlink built here.
            textblockyoutubeurl.Inlines.Clear();
            Hyperlink yresource = new Hyperlink();
            yresource.Click += new RoutedEventHandler(hyperyoutubeurl_click);
            yresource.Inlines.Add(YouTubeURL);
            textblockyoutubeurl.Inlines.Add(yresource);

          
        }
        void hyperyoutubeurl_click(object sender, RoutedEventArgs e)
        {
            //link to the url
            Process.Start(new ProcessStartInfo(YouTubeURL) { UseShellExecute = true });
        }

        private void buttoncopylink_Click(object sender, RoutedEventArgs e)
        {
            int maxAttempts = 10;
            // The loop runs i from 0 to maxAttempts inclusive, so there are at most 11 tries with
            // a 200 ms pause between them. If i reaches 10 and that try still fails, the error
            // message is shown.
            for (int i = 0; i <= maxAttempts; i++)
            {
                try
                {
                    // Passing true keeps the copied text on the clipboard after this application
                    // exits.
                    Clipboard.SetDataObject(YouTubeURL, true);
                    break;
                }
                catch (Exception) { }

                if (i == maxAttempts)
                {
                    System.Windows.MessageBox.Show(@"Error copying to clipboard, it maybe full or some other application is using it.  Please try again.", "Unable to copy link", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    break;
                }
                try
                {
                    // If the write threw but the clipboard already holds the URL, the copy is
                    // counted as done and the retries stop.
                    if (YouTubeURL.Equals(Clipboard.GetText()))
                        break;
                }
                catch (Exception) { }

                // This sleeps on the calling UI thread, so a run where every try fails blocks for
                // about two seconds.
                System.Threading.Thread.Sleep(200);
            }
        }
    }
}
