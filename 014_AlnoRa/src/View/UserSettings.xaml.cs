/*
 * Lets the user edit ten persisted application settings through check boxes and clear the cached
 * login. The constructor copies each setting into its check box, and btnOK_Click writes every box
 * back and saves. Closing any other way leaves the settings as they were, except for a cache
 * clear, which saves at once.
 */
using System.Windows;
using System.Windows.Controls;

namespace AlnoRa.View
{
    /// <summary>
    /// Interaction logic for UserSettings.xaml
    /// </summary>
    public partial class UserSettings : Window
    {
        public UserSettings()
        {
            InitializeComponent();
            // Each check box maps to one setting; this mapping must stay in step with the
            // write-back in btnOK_Click, or a box would show one setting and save to another.
            checkBoxShowLicenseErrors.IsChecked = Properties.Settings.Default.ShowMessage;
            checkBoxShowSetHome.IsChecked = Properties.Settings.Default.ShowSetDefaulLocationNotification;
            checkBoxShowProductUpdateNotificationStartUp.IsChecked = Properties.Settings.Default.CheckForUpdateStartUp;
            checkBoxShowScaling.IsChecked = Properties.Settings.Default.ShowScalingDialog;
            AutoFullScreenCkBox.IsChecked = Properties.Settings.Default.GoFullScreenWhenInRunMode;
            checkBoxSaveLicense.IsChecked = Properties.Settings.Default.SaveLicenseToCache;
            checkBoxShowNotificationDownloadNewContent.IsChecked = Properties.Settings.Default.MessageAddedContentToDownloadQueue;
            checkBoxShowNotificationifContentAlreadyinQueue.IsChecked = Properties.Settings.Default.MessageContentStillDownloading;
            checkBoxShowNotificationifContentinMyLibrary.IsChecked = Properties.Settings.Default.MessageContentAlreadyinMyLibrary;
            checkBoxShowStartupDialog.IsChecked = Properties.Settings.Default.ShowStartupDialog;
        }

        private void btnClearCache_Click(object sender, RoutedEventArgs e)
        {
            // Only a Yes answer clears the cached username and protected password; Save runs right
            // away, so the clear is kept even if the dialog is then closed without OK.
            MessageBoxResult res = MessageBox.Show("Proceed with clearing saved username/password?", "ALVAVEL Creator", MessageBoxButton.YesNo);
            if (res == MessageBoxResult.Yes)
            {
                Properties.Settings.Default.CacheUserName = string.Empty;
                Properties.Settings.Default.CacheProtectedPassword = string.Empty;
                Properties.Settings.Default.Save();
                MessageBox.Show("Success clearing username and password");
            }
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool that is null for an indeterminate box; in that case
            // every setting falls back to true except GoFullScreenWhenInRunMode, which falls back
            // to false.
            Properties.Settings.Default.ShowMessage = this.checkBoxShowLicenseErrors.IsChecked.HasValue ? this.checkBoxShowLicenseErrors.IsChecked.Value : true;
            Properties.Settings.Default.ShowSetDefaulLocationNotification = this.checkBoxShowSetHome.IsChecked.HasValue ? this.checkBoxShowSetHome.IsChecked.Value : true;
            Properties.Settings.Default.CheckForUpdateStartUp = this.checkBoxShowProductUpdateNotificationStartUp.IsChecked.HasValue ? this.checkBoxShowProductUpdateNotificationStartUp.IsChecked.Value : true;
            Properties.Settings.Default.ShowScalingDialog = this.checkBoxShowScaling.IsChecked.HasValue ? this.checkBoxShowScaling.IsChecked.Value : true;
            Properties.Settings.Default.GoFullScreenWhenInRunMode = this.AutoFullScreenCkBox.IsChecked.HasValue ? this.AutoFullScreenCkBox.IsChecked.Value : false;
            Properties.Settings.Default.SaveLicenseToCache = this.checkBoxSaveLicense.IsChecked.HasValue ? this.checkBoxSaveLicense.IsChecked.Value : true;
            Properties.Settings.Default.MessageAddedContentToDownloadQueue = this.checkBoxShowNotificationDownloadNewContent.IsChecked.HasValue ? this.checkBoxShowNotificationDownloadNewContent.IsChecked.Value : true;
            Properties.Settings.Default.MessageContentStillDownloading = this.checkBoxShowNotificationifContentAlreadyinQueue.IsChecked.HasValue ? this.checkBoxShowNotificationifContentAlreadyinQueue.IsChecked.Value : true;
            Properties.Settings.Default.MessageContentAlreadyinMyLibrary = this.checkBoxShowNotificationifContentinMyLibrary.IsChecked.HasValue ? this.checkBoxShowNotificationifContentinMyLibrary.IsChecked.Value : true;
            Properties.Settings.Default.ShowStartupDialog = this.checkBoxShowStartupDialog.IsChecked.HasValue ? this.checkBoxShowStartupDialog.IsChecked.Value : true;
            // One Save call persists all ten values together before the window closes.
            Properties.Settings.Default.Save();
            this.Close();
        }

        private void checkBoxShowProductUpdateNotificationStartUp_Checked(object sender, RoutedEventArgs e)
        {

        }
    }
}
