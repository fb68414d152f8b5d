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
    public partial class DownloadCompleteNotification : System.Windows.Window {
        
        [global::System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(global::System.IntPtr hWnd, int nIndex);

        [global::System.Runtime.InteropServices.DllImport("user32.dll")]
        private static extern int SetWindowLong(global::System.IntPtr hWnd, int nIndex, int dwNewLong);

        const int GWL_STYLE = -16;
        const int WS_SYSMENU = 0x80000;

        public string ProductName { get; set; }
        public string ProductVersion { get; set; }

        public delegate void DialogCloseHandler(DownloadCompleteNotification obj);
        public event DialogCloseHandler DialogClose;
        public bool InstallNow;

        public DownloadCompleteNotification()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            var hwnd = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
            string Note = ProductName + " " + ProductVersion + " has been downloaded and is ready to install.\r\n";
            if (ProductName.Equals("AlnoRa"))
                Note = Note + "If you need to, please save your current creation before clicking Install Now.\r\n";
            Note = Note + "Clicking Install Now will close " + ProductName  + " and start the Installation program.";
             
            textBlockNote.Text = Note;
        }

        private void buttoninstalllater_Click(object sender, RoutedEventArgs e)
        {
            InstallNow = false;
            if (DialogClose != null)
            {
                ShowInTaskbar = false;
                Hide();
                DialogClose(this);
            }
            Close();


        }

        private void buttoninstallnow_Click(object sender, RoutedEventArgs e)
        {
            InstallNow = true;
            if (DialogClose != null)
            {
                DialogClose(this);
            }
            Close();
        }
    }
}
