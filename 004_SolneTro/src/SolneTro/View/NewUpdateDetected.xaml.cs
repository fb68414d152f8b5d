/*
 * Offers a detected update and shows the current and new versions. The user's answers come back
 * through DownloadUpdate and StartUpdateCheckonAppStartup, which the caller reads after the window
 * closes. The version and name properties and the initial auto-check value must be set before the
 * window loads.
 */
using System;
using System.Runtime.InteropServices; // For P/Invoke
using System.Windows; // For Window, RoutedEventArgs, RequestNavigateEventArgs
using System.Windows.Controls; // For TextBlock, CheckBox
using System.Windows.Interop; // For WindowInteropHelper
using System.Windows.Navigation; // For Hyperlink
using System.Diagnostics; // For Process

namespace SolneTro.View
{
    public partial class NewUpdateDetected : Window
    {
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 524288;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        public string CurrentVersion { get; set; }
        public string NewVersion { get; set; }
        public string ProductName { get; set; }
        public bool StartUpdateCheckonAppStartup { get; set; }
        public bool DownloadUpdate { get; set; }

        public NewUpdateDetected()
        {
            InitializeComponent();
        }

        private void checkbox_autocheck_Checked(object sender, RoutedEventArgs e)
        {
            // Keeps StartUpdateCheckonAppStartup in step with the checkbox while the window is
            // open, so the caller sees the last state.
            StartUpdateCheckonAppStartup = true;
        }

        private void checkbox_autocheck_Unchecked(object sender, RoutedEventArgs e)
        {
            StartUpdateCheckonAppStartup = false;
        }

        private void button_downloadstatus_Click(object sender, RoutedEventArgs e)
        {
            // Only this button sets DownloadUpdate to true. Cancel closes the window with it left
            // false.
            DownloadUpdate = true;
            Close();
        }

        private void button_cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            // Clearing WS_SYSMENU removes the title-bar system menu and close button.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
            
            textBlockProductName.Text = "A new version of " + ProductName + " is available to download.";
            textBlockNewVersion.Text = "New Version Available: " + NewVersion;
            textBlockCurrentVersion.Text = "Current Version: " + CurrentVersion;
            checkbox_autocheck.IsChecked = StartUpdateCheckonAppStartup;
            checkbox_autocheck.Content = "Automatically check for new updates when starting " + ProductName;
            // DownloadUpdate is reset here, so any value set before loading is discarded, and
            // closing without the download button reports false.
            DownloadUpdate = false;
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            // Opens the link through the shell so the system's registered handler takes it.
            // Marking the event handled keeps the hyperlink from navigating on its own.
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
            e.Handled = true;
        }
    }
}
