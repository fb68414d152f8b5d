/*
 * Asks whether to set a default location, returns the answer through DialogResult, and remembers
 * whether to show the question again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace AlnoRa.View
{
    /// <summary>
    /// The notification of setting default file notification
    /// </summary>
    public partial class SetHomeNotificationWindow : Window
    {
        public SetHomeNotificationWindow() { InitializeComponent(); }
        private void YesBt_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e) 
        {
            // The notification stays enabled unless the box is checked; an unchecked or
            // indeterminate box keeps it on.
            AlnoRa.Properties.Settings.Default.ShowSetDefaulLocationNotification = DontShowMessage.IsChecked.HasValue ? 
                !DontShowMessage.IsChecked.Value : true;
            AlnoRa.Properties.Settings.Default.Save();
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// No returns false and leaves the stored setting unchanged.
        /// </summary>
        private void NoBt_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        { 
            DialogResult = false;
            Close(); 
        }

        private void Window_Loaded(object sender, RoutedEventArgs e) { YesBt.Focus(); }

        private void DontShowMessage_Checked(object sender, RoutedEventArgs e){}
    }
}
