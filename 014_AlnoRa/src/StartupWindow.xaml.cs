/*
 * Welcome window whose only lasting effect is a saved preference. On close, it unhooks its
 * handlers and stores whether the startup dialog should appear next time. The Finish button closes
 * the window, and hyperlinks open in the default browser.
 */
using AlnoRa.Properties;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Navigation;

namespace AlnoRa
{
    /// <summary>
    /// Interaction logic for StartupWindow.xaml
    /// </summary>
    public partial class StartupWindow : Window
    {
        public StartupWindow()
        {
            this.InitializeComponent();

            // Insert code required on object creation below this point.
            this.FinishBt.Click += FinishBt_Click;
            // The Closed handler is where the setting is saved, so every way of closing the window
            // persists the choice.
            this.Closed += StartupWindow_Closed;
            this.ShowUponStatup.IsChecked = false;
        }

        private void StartupWindow_Closed(object sender, EventArgs e)
        {
            ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives.ControlBase)this.FinishBt).Click -= FinishBt_Click;
            this.Closed -= StartupWindow_Closed;
            // The stored value is the inverse of the checkbox. It starts unchecked, so leaving it
            // alone saves true and checking it saves false.
            Settings.Default.ShowStartupDialog = (!this.ShowUponStatup.IsChecked.Value);
            Settings.Default.Save();
        }

        private void FinishBt_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            this.Close();
        }

        private void Hyperlink_RequestNavigate(object sender, RequestNavigateEventArgs e)
        {
            Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
        }
    }
}
