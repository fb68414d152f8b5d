/*
 * Tells the user that a downloaded update is ready to install. The choice is recorded in
 * InstallNow, which DialogClose subscribers read before the window closes. ProductName and
 * ProductVersion must be set before loading, because they build the note text.
 */
using System;
using System.Runtime.InteropServices; // For P/Invoke
using System.Windows; // For Window, RoutedEventArgs
using System.Windows.Controls; // For TextBlock, Button
using System.Windows.Interop; // For WindowInteropHelper

namespace SolneTro.View
{
    public partial class DownloadCompleteNotification : Window
    {
        private const int GWL_STYLE = -16;
        private const int WS_SYSMENU = 524288;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        public delegate void DialogCloseHandler(DownloadCompleteNotification obj);
        public event DialogCloseHandler DialogClose;
        public string ProductName { get; set; }
        public string ProductVersion { get; set; }
        public bool InstallNow;

        public DownloadCompleteNotification()
        {
            InitializeComponent();
        }
        
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IntPtr hwnd = new WindowInteropHelper(this).Handle;
            // Clearing WS_SYSMENU drops the title-bar system menu and close button, leaving the
            // two buttons as the way to answer.
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
            
            string noteText = ProductName + " " + ProductVersion + " has been downloaded and is ready to install.\r\n";
            // One particular product name gets an extra line asking the user to save their work
            // first.
            if (ProductName.Equals("AlnoRa"))   
                noteText += "If you need to, please save your current creation before clicking Install Now.\r\n";
            noteText += "Clicking Install Now will close " + ProductName + " and start the Installation program.";
            
            textBlockNote.Text = noteText;
        }

        private void buttoninstalllater_Click(object sender, RoutedEventArgs e)
        {
            InstallNow = false;
            
            // With a subscriber, the window is hidden and taken off the taskbar before the event
            // is raised, so it is out of view while the handler runs. Without a subscriber it
            // simply closes.
            if (DialogClose != null)
            {
                this.ShowInTaskbar = false;
                this.Hide();
                DialogClose(this);
            }
            
            this.Close();
        }

        private void buttoninstallnow_Click(object sender, RoutedEventArgs e)
        {
            InstallNow = true;
            
            // Unlike Install Later, the window stays visible while subscribers handle the event
            // and closes afterwards.
            if (DialogClose != null)
            {
                DialogClose(this);
            }
            
            this.Close();
        }
    }
}
