/*
 * A modal choice dialog that records whether publishing should replace existing content or create
 * new content, and closes as soon as either button is clicked. The caller reads SelectionMode
 * after the window closes. The title-bar close button is removed, so the buttons are the intended
 * way out.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

namespace AlnoRa
{
    public partial class PublishingConfirmation : Window
    {
        private const int GWL_STYLE = -16;
        /// <summary>
        /// Clearing this style bit removes the system menu, and with it the close button in the
        /// title bar.
        /// </summary>
        private const int WS_SYSMENU = 0x80000;

        [DllImport("user32.dll", SetLastError = true)]
        private static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

        public PublishMode SelectionMode;

        public PublishingConfirmation()
        {
            // Set before the window shows, so REPLACE is the result unless the second button is
            // clicked.
            SelectionMode = PublishMode.REPLACE;

            InitializeComponent();

            //Hides close button
            this.Loaded += delegate(object sender, RoutedEventArgs e)
            {
                // The native handle exists only once the window has loaded, so the style change
                // waits for the Loaded event.
                var hwnd = new WindowInteropHelper(this).Handle;
                SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~WS_SYSMENU);
            };
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            this.SelectionMode = PublishMode.REPLACE;
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.SelectionMode = PublishMode.NEW;
            this.Close();
        }
    }
}
