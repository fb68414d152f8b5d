using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;
using System.Windows.Shell;


namespace SolneTro.View {
    public partial class NewUpdateDetected : System.Windows.Window {
        
        [global::System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(global::System.IntPtr hWnd, int nIndex);

        [global::System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SetWindowLong(global::System.IntPtr hWnd, int nIndex, int dwNewLong);

        const int GWL_STYLE = -16;
        const int WS_SYSMENU = 0x80000;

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
            StartUpdateCheckonAppStartup = true;
        }

        private void checkbox_autocheck_Unchecked(object sender, RoutedEventArgs e)
        {
            StartUpdateCheckonAppStartup = false;
        }

        private void button_downloadstatus_Click(object sender, RoutedEventArgs e)
        {
            DownloadUpdate = true;
            Close();
        }

        private void button_cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
            textBlockProductName.Text = "A new version of " + ProductName + " is available to download.";
            textBlockNewVersion.Text = "New Version Available: " + NewVersion;
            textBlockCurrentVersion.Text = "Current Version: " + CurrentVersion;
            checkbox_autocheck.IsChecked = StartUpdateCheckonAppStartup;
            checkbox_autocheck.Content = "Automatically check for new updates when starting " + ProductName;
            DownloadUpdate = false;
        }
    }
}
